/*
 * Fattura is an XPO persistent entity for a supplier invoice. It holds the invoice amounts, the
 * protocol number and year, and links to the condominio, the supplier, the payment condition and
 * related records. It also owns collections of installments (Scadenze), registered expenses
 * (Spese) and attachments. The grid columns are PersistentAlias expressions that XPO can use in
 * queries, and their getters evaluate the same expression in memory through EvaluateAlias.
 * CreaScadenze and CreaScadenzaSingola fill Scadenze from NettoAPagare and Ritenute, and both
 * require that Scadenze be empty first. Export folders and file names follow the studio's
 * FatturaFilenameExport setting, and the XmlContent setter keeps a one-to-one back-reference in
 * step.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Model.Documenti;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Spese;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation.Attributes;
using Itenso.TimePeriod;
using TormeRa.Model.Web;
using TormeRa.Model.Pagamenti;
using TormeRa.Common.Enums;

namespace TormeRa.Model.Fatture
{
	[ValidatorAttribute(typeof(FatturaValidator))]
	public partial class Fattura : ConvertedEntity<Guid>, IDocumentoArchivioConCondominio, IDocumentoArchivioTemporaneo, IDocumentoArchivio, IDocumentoEsportabile,IDocumentoConAllegati, IDocumentoArchivioXMLConCondominio
	{
		/// <summary>
		/// Backing fields for the persistent properties below. Setters write them through
		/// SetPropertyValue so XPO sees the change, except _xmlContent, which the XmlContent setter
		/// assigns by hand.
		/// </summary>
		private Condominio _condominio;
		private Fornitore _fornitore;
		private CondizionePagamento _condizionePagamento;
		private int _numeroProtocollo;
		private int _annoProtocollo;
		private bool _protocollazioneVirtuale;
		private string _serieFattura;
		private string _numeroFattura;
		private DateTime _dataFattura;
		private decimal _imponibile;
		private decimal _ritenute;
		private decimal _cassaPrevidenziale;
		private decimal _speseConIva;
		private decimal _speseSenzaIva;
		private decimal _rimborsiConIva;
		private decimal _rimborsiSenzaIva;
		private decimal _rimborsiRitenuteConIva;
		private decimal _rimborsiRitenuteSenzaIva;
		private decimal _totaleIva;
		private decimal _totaleImportoLordo;
		private decimal _nettoAPagare;
		private int _percentualeRitenute;
		private int _aliquotaIva;
		private string _codiceTributo;
		private bool _escludiVersamentoRitenute;
		private GestioneFattura _gestioneAc;
		private GestioneFattura _gestioneCertificazione;
		private bool _sospendiRegistrazioneSpesa;
		private bool _detrazione;
		/// <summary>
		/// Nullable legacy flag; in this file it is read only by SetSuperbonusDefault and
		/// SuperbonusNotNull.
		/// </summary>
		private bool? _superbonus;
		/// <summary>
		/// Stays null until a caller assigns it or SetSuperbonusDefault derives it from
		/// _superbonus.
		/// </summary>
		private DetrazioniFiscaliSuperbonusFattura? _SuperbonusConfig;
		private TipologiaInterventoDetrazione? _tipologiaDetrazione;
		private string _percentualeDetrazione;
		private bool _regimeMinimi;
		private bool? _soggettoRegimeMinimiOLDART27;
		private bool _esisteDocumento;
		private bool _contestata;
		private bool _inAttesaNotadiCredito;
		private string _note;
		private string _noteScambioFatture;
		private FatturaXmlDataType _xmlDataType;
		private string _xmlDescription;
		private string _xmlData;
		private string _estensioneFile;
		private SedeFornitore _sedeFornitore;
		private PubblicazioneWeb? _pubblicazioneWeb;
		private bool _escudiStudiSettore;
		private bool _verificata;
		private bool _sconto;
		private decimal? _contributoScontoImporto;
		private bool _cessione;
		private TipoFattura? _tipoFattura;
		private bool _fuoriPreventivo;
		private PolizzaAssicurativa _polizzaAssicurativa;
		private Sinistro _sinistro;
		private Pratica _pratica;
		private Contratto _contratto;
		private CheckFattura _checkPerUfficioTecnico;
		private string _incaricato;
		private int _percentualeINPS;
		private Boolean _fatturaPagabile;
		private DateTime _fatturaPagabileUpdatedDate;
		private String _fatturaPagabileUpdatedBy;
		/// <summary>
		/// The attached XML record; kept paired with FatturaXml.Fattura by the XmlContent setter.
		/// </summary>
		private FatturaXml _xmlContent;
		/// <summary>
		/// Exposes the entity key for the document interfaces; NomeFileBlobXml builds on it.
		/// </summary>
		public Guid IdDoc => Id;

		/// <summary>
		/// Returns a relative folder path with backslash separators. Without a condominio it falls
		/// back to the year alone, e.g. AnnoProtocollo 2023 gives Fatture\2023. Otherwise the
		/// condominio's Denominazione, passed through SafeRemoveFileNameInvalidChars, sits between
		/// Fatture and the year.
		/// </summary>
		public string GetCartellaEsportazione()
        {
            var condominio = Condominio;

            if (condominio == null)
                return $"Fatture\\{AnnoProtocollo}";

            return $"Fatture\\{condominio.Denominazione.SafeRemoveFileNameInvalidChars()}\\{AnnoProtocollo}";
        }

        /// <summary>
        /// Always gives the year-only path, even when a condominio is set.
        /// </summary>
        public string GetCartellaEsportazioneSenzaCondominio()
        {
            return $"Fatture\\{AnnoProtocollo}";
        }

        public string XmlAdditionalName => "-xml";

        /// <summary>
        /// The XML blob name is IdDoc followed by XmlAdditionalName, i.e. the Guid plus "-xml".
        /// </summary>
        public string NomeFileBlobXml =>
			$"{IdDoc}{XmlAdditionalName}";
        /// <summary>
        /// The naming scheme comes from the studio reached through the condominio. If either is
        /// null, the switch value is null and falls to the default branch, the year-plus-protocol
        /// scheme.
        /// </summary>
        public string NomeFileUtenteXml 
        {
            get
            {

				switch (Condominio?.Studio?.FatturaFilenameExport)
				{
					default:
					case ExportFilenameFattura.AnnoNumeroProtocollo:
                        // The protocol number is zero-padded to five digits, so year 2023 and
                        // protocol 42 give 2023-00042.xml before invalid characters are stripped.
                        return($"{AnnoProtocollo}-{NumeroProtocollo:00000}.xml").SafeRemoveFileNameInvalidChars();

					// This branch dereferences Fornitore, so it needs a supplier. The date uses
					// spaces as separators, so 5 March 2023 becomes 2023 03 05.
					case ExportFilenameFattura.DataNumeroFatturaNomeFornitore:
                        return $"{NumeroFattura}-{DataFattura:yyyy MM dd}-{Fornitore.Denominazione}.xml".SafeRemoveFileNameInvalidChars();
				}

            }
		}
        /// <summary>
        /// Follows the same scheme choice as NomeFileUtenteXml but appends EstensioneFile directly.
        /// The extension must therefore carry its own leading dot, e.g. ".pdf" gives
        /// 2023-00042.pdf.
        /// </summary>
        public string NomeFileConEstensione {
            get {
				switch (Condominio?.Studio?.FatturaFilenameExport)
				{
					default:
					case ExportFilenameFattura.AnnoNumeroProtocollo:
						return $"{AnnoProtocollo}-{NumeroProtocollo:00000}{EstensioneFile}".SafeRemoveFileNameInvalidChars();

					case ExportFilenameFattura.DataNumeroFatturaNomeFornitore:
						return $"{NumeroFattura}-{DataFattura:yyyy MM dd}-{Fornitore.Denominazione}{EstensioneFile}".SafeRemoveFileNameInvalidChars();
				}
			}
        }

        /// <summary>
        /// Lives only on this in-memory instance and is never saved.
        /// </summary>
        [NonPersistent]
		public String NomeFileTemporaneo { get; set; }

		

		/// <summary>
		/// Only once every installment has TotalePagato equal to Importo does this return the
		/// latest of their DataSaldo values; otherwise it returns null. Paid ritenute are not part
		/// of this check.
		/// </summary>
		public DateTime? DataSaldo
		{
			get
			{
				if (Scadenze.All(s => s.TotalePagato == s.Importo))
				{
					return Scadenze.Max(s => s.DataSaldo);
				}

				return null;
			}
		}

		/// <summary>
		/// Both values are the maximum over the installments' own dates, so they depend on what
		/// each ScadenzaFattura reports.
		/// </summary>
		public DateTime? UltimaDataPagamento => Scadenze.Max(s => s.UltimaDataPagamento);
		public DateTime? UltimaDataRitenute => Scadenze.Max(s => s.UltimaDataPagamentoRitenute);

		#region Colonne dinamiche per griglie
		/// <summary>
		/// Aliases can also be used in criteria and sorting. For example, Imponibile 1000,
		/// RimborsiRitenuteConIva 50 and RimborsiRitenuteSenzaIva 20 give ImponibileIrpef 1070.
		/// </summary>
		[PersistentAlias("Imponibile + RimborsiRitenuteConIva + RimborsiRitenuteSenzaIva")]
		public decimal ImponibileIrpef => Convert.ToDecimal(EvaluateAlias(nameof(ImponibileIrpef)));

		/// <summary>
		/// Adds CassaPrevidenziale and the VAT-bearing spese and rimborsi to Imponibile; the items
		/// without VAT are left out.
		/// </summary>
		[PersistentAlias("Imponibile + RimborsiConIva + SpeseConIva + RimborsiRitenuteConIva + CassaPrevidenziale")]
		public decimal ImponibileIva => Convert.ToDecimal(EvaluateAlias(nameof(ImponibileIva)));

		[PersistentAlias("RimborsiConIva + RimborsiSenzaIva")]
		public decimal TotaleRimborsiSenzaRitenute => Convert.ToDecimal(EvaluateAlias(nameof(TotaleRimborsiSenzaRitenute)));

		[PersistentAlias("RimborsiRitenuteConIva + RimborsiRitenuteSenzaIva")]
		public decimal TotaleRimborsiConRitenute => Convert.ToDecimal(EvaluateAlias(nameof(TotaleRimborsiConRitenute)));

		/// <summary>
		/// Aliases may build on other aliases, so this is the sum of all four rimborsi fields.
		/// </summary>
		[PersistentAlias("TotaleRimborsiSenzaRitenute + TotaleRimborsiConRitenute")]
		public decimal TotaleRimborsi => Convert.ToDecimal(EvaluateAlias(nameof(TotaleRimborsi)));

		/// <summary>
		/// CassaPrevidenziale is counted here, so every total built on TotaleSpese includes it
		/// once.
		/// </summary>
		[PersistentAlias("SpeseConIva + SpeseSenzaIva + CassaPrevidenziale")]
		public decimal TotaleSpese => Convert.ToDecimal(EvaluateAlias(nameof(TotaleSpese)));

		[PersistentAlias("TotaleRimborsiSenzaRitenute + TotaleSpese")]
		public decimal TotaleSpeseRimborsiSenzaRitenute => Convert.ToDecimal(EvaluateAlias(nameof(TotaleSpeseRimborsiSenzaRitenute)));

		[PersistentAlias("TotaleRimborsi + TotaleSpese")]
		public decimal TotaleSpeseRimborsi => Convert.ToDecimal(EvaluateAlias(nameof(TotaleSpeseRimborsi)));

		/// <summary>
		/// IsNull turns the sum over an invoice with no expenses into 0 instead of null, so
		/// Convert.ToDecimal always gets a number.
		/// </summary>
		[PersistentAlias("IsNull(Spese.Sum(Importo), 0m)")]
		public decimal SpeseRegistrateImporto => Convert.ToDecimal(EvaluateAlias(nameof(SpeseRegistrateImporto)));

		[PersistentAlias("IsNull(Spese.Sum(ImportoRitenute), 0m)")]
		public decimal SpeseRegistrateRitenute => Convert.ToDecimal(EvaluateAlias(nameof(SpeseRegistrateRitenute)));

		[PersistentAlias("IsNull(Spese.Sum(SommaImportoRipartizioni), 0m)")]
		public decimal SpeseSommaImportoRipartizioni => Convert.ToDecimal(EvaluateAlias(nameof(SpeseSommaImportoRipartizioni)));

		/// <summary>
		/// The value is chosen in order. It is 4 when registration is suspended and 0 with no
		/// expenses. It is 1 when the gross total and the ritenute both match the registered sums.
		/// It is 3 when either registered sum exceeds its invoice value in absolute terms, and 2
		/// otherwise. With lordo 1000 and ritenute 200, registered 600/100 gives 2 and registered
		/// 1100/100 gives 3.
		/// </summary>
		[PersistentAlias("Iif(SospendiRegistrazioneSpesa, 4, Iif(Spese.Count() == 0,0,Iif(TotaleImportoLordo == SpeseRegistrateImporto AND Ritenute == SpeseRegistrateRitenute, 1, Iif(Abs(SpeseRegistrateImporto) > Abs(TotaleImportoLordo) OR Abs(SpeseRegistrateRitenute) > Abs(Ritenute), 3, 2))))")]
		public StatoGenerico StatoSpese => (StatoGenerico)(EvaluateAlias(nameof(StatoSpese)));

		/// <summary>
		/// With netto 800, ritenute 200, 500 paid and no ritenute paid, Residuo is 800 + 200 - 500
		/// - 0 = 500.
		/// </summary>
		[PersistentAlias("NettoAPagare + Ritenute - TotalePagato - RitenutePagate")]
		public decimal Residuo => Convert.ToDecimal(EvaluateAlias(nameof(Residuo)));

		[PersistentAlias("IsNull(Scadenze.Sum(TotalePagato), 0m)")]
		public decimal TotalePagato => Convert.ToDecimal(EvaluateAlias(nameof(TotalePagato)));

		[PersistentAlias("IsNull(Scadenze.Sum(RitenutePagate), 0m)")]
		public decimal RitenutePagate => Convert.ToDecimal(EvaluateAlias(nameof(RitenutePagate)));

		[PersistentAlias("IsNull(Allegati.Count(), 0)")]
		public int NumeroAllegati => Convert.ToInt32(EvaluateAlias(nameof(NumeroAllegati)));

		#endregion

		#region Funzioni di calcolo

		/// <summary>
		/// Without a payment condition this does nothing. If installments already exist it throws,
		/// so callers must delete them first. The installment dates come from the payment condition
		/// applied to DataFattura, sorted ascending, with one installment per date.
		/// </summary>
		public void CreaScadenze()
		{
			if (CondizionePagamento == null)
			{
				return;
			}

			if (Scadenze.Count != 0)
			{
				throw new Exception("Impossibile rigenerare le scadenze della fattura prima di averle eliminate");
			}

			// estraggo le scadenze e le ordino
			var scadenze = CondizionePagamento.GetScadenze(DataFattura).OrderBy(x => x).ToList();


			// calcolo gli importi
			decimal sommaImportoNormale = 0;
			decimal sommaImportoRitenute = 0;

			// The regular installment is rounded to cents; 100 over three dates gives 33.33 and
			// ritenute 30 gives 10.00.
			var importoNormaleRata = Math.Round(NettoAPagare / scadenze.Count, 2);
			var importoRitenuteRata = Math.Round(Ritenute / scadenze.Count, 2);

			ScadenzaFattura scadenza = null;
			// NumeroRata starts at 1, and only the last installment is a Saldo. An installment
			// takes the regular amount while more than 0.01 would still be left after it;
			// otherwise it takes the whole remainder. Math.Sign keeps the test working for
			// negative totals. Tracing 100 over three dates gives 33.33, 33.33 and then 100 -
			// 66.66 = 33.34.
			for (int i = 1; i <= scadenze.Count; i++)
			{
				scadenza = new ScadenzaFattura(Session)
				{
					Fattura = this,
					NumeroRata = i,
					DataScadenza = scadenze[i - 1],
					TipoScadenza = i == scadenze.Count ? TipoScadenzaFattura.Saldo : TipoScadenzaFattura.Acconto,
					Importo = (Math.Sign(NettoAPagare) * (NettoAPagare - (sommaImportoNormale + importoNormaleRata)) > 0.01M ?
								importoNormaleRata
								: NettoAPagare - sommaImportoNormale).Round(),
					ImportoRitenute = (Math.Sign(Ritenute) * (Ritenute - (sommaImportoRitenute + importoRitenuteRata)) > 0.01M ?
								importoRitenuteRata
								: Ritenute - sommaImportoRitenute).Round(),
				};
				// Running sums are updated from the stored, rounded amounts, so the remainder
				// logic and the final correction work on what was actually assigned.
				Scadenze.Add(scadenza);

				sommaImportoRitenute += scadenza.ImportoRitenute;
				sommaImportoNormale += scadenza.Importo;
			}

			// Correggo eventuali errori arrotondando l'ultima scadenza
			if (scadenza != null)
			{
				if (sommaImportoNormale != NettoAPagare)
				{
					scadenza.Importo = (scadenza.Importo + NettoAPagare - sommaImportoNormale).Round();
				}
				if (sommaImportoRitenute != Ritenute)
				{
					scadenza.ImportoRitenute += (Ritenute - sommaImportoRitenute).Round();
				}
			}
		}

		/// <summary>
		/// Genera una condizione di pagamento fissa, in cui tutto l'importo avverà al saldo
		/// </summary>
		public ScadenzaFattura CreaScadenzaSingola(DateTime data)
		{
			// Has the same empty-Scadenze precondition as CreaScadenze but needs no payment
			// condition. It puts the whole rounded netto and ritenute into one Saldo installment
			// on the given date and returns it.
			if (Scadenze.Count != 0)
			{
				throw new Exception("Impossibile rigenerare le scadenze della fattura prima di averle eliminate");
			}

			ScadenzaFattura scadenza = new ScadenzaFattura(Session)
			{
				Fattura = this,
				NumeroRata = 1,
				DataScadenza = data,
				TipoScadenza = TipoScadenzaFattura.Saldo,
				Importo = NettoAPagare.Round(),
				ImportoRitenute = Ritenute.Round()
			};
			Scadenze.Add(scadenza);

			return scadenza;
		}		


		/// <summary>
		/// Restituisce il conto secondo la priorità di scelta
		/// 1. Sede Fornitore
		/// 2. Fornitore
		/// </summary>
		public ContoCorrenteFornitore GetContoPagamento()
		{
			// The branch's account wins only when the branch is set and has one. Otherwise the
			// supplier's default account is returned, which requires Fornitore to be non-null.
			if (SedeFornitore != null && SedeFornitore.ContoCorrente != null)
				return SedeFornitore.ContoCorrente;

			return Fornitore.ContoCorrentePredefinito;
		}

		/// <summary>
		/// Unpadded, unlike the file names: protocol 42 of 2023 gives 42/2023.
		/// </summary>
		public string NumeroAnnoProtocollo => $"{NumeroProtocollo}/{AnnoProtocollo}";

		public string ProtocolloFornitore => $"{NumeroAnnoProtocollo} {Fornitore.Denominazione}";

		/// <summary>
		/// The date segment renders as, e.g., 05/03/23. In a .NET custom format the slash is the
		/// current culture's date separator.
		/// </summary>
		public string ProtocolloFornitoreNumero => $"{NumeroAnnoProtocollo} {Fornitore.Denominazione} (Ft. nr. {NumeroFattura} del {DataFattura:dd/MM/yy})";

		#endregion
		#region Calcoli di XPO utili per la gestione escutiva

		/// <summary>
		/// Summed in memory over the loaded installments, unlike the alias columns. After
		/// CreaScadenze these equal NettoAPagare and Ritenute.
		/// </summary>
		public decimal TotaleScadenzeNormali => Scadenze.Sum(x => x.Importo);
		public decimal TotaleScadenzeRitenute => Scadenze.Sum(x => x.ImportoRitenute);

		

		/// <summary>
		/// Indica se nella fattura ci sono una o più note riportate
		/// </summary>
		public bool NoteCompilate => !String.IsNullOrWhiteSpace(Note);

		/// <summary>
		/// Fatto per il grafico scadenze, indica se la fattura ha almeno una scadenza sospesa
		/// </summary>
		public bool ScadenzeSospese => Scadenze.Any(x => x.DataSospensione != null);

        #endregion

        /// <summary>
        /// An interpolated null renders as empty text, so a missing supplier leaves that part blank
        /// instead of throwing.
        /// </summary>
        public override string ToString()
        {
            return $"{Fornitore} Nr. {NumeroFattura} Prot. {NumeroAnnoProtocollo}";
        }

        /// <summary>
        /// Builds a new list on each read, so changes to the returned list do not touch Allegati.
        /// </summary>
        public List<IDocumentoArchivio> AllegatiDocumento => Allegati.Cast<IDocumentoArchivio>().ToList();

        //resituisce gli allegati della fattura che sono visibili, nulli e true sono pubblicati
        public List<IDocumentoArchivio> AllegatiDocumentoVisibili => Allegati.Where(x => x.Pubblicato == null || x.Pubblicato == true).Cast<IDocumentoArchivio>().ToList();

        /// <summary>
        /// Sums the payment links, across all installments, whose ImportoRitenute is zero and whose
        /// payment falls in the given year. A link carrying any ritenute amount is left out
        /// entirely. A 300 payment in 2023 and a 200 payment in 2024 give 300 for 2023.
        /// </summary>
        public decimal GetPagatoNormaleAnno(int annoRiferimento)
		{
			return Scadenze
				.SelectMany(x => x.Pagamenti.Where(p => p.ImportoRitenute == 0 && p.Pagamento.DataPagamento.Year == annoRiferimento))
				.Sum(x => x.Importo);
		}

		/// <summary>
		/// Same filter as GetPagatoNormaleAnno, but takes every year strictly before the reference
		/// year; a reference of 2024 counts 2023 and earlier.
		/// </summary>
		public decimal GetPagatoNormalePrecedenteAdAnno(int annoRiferimento)
		{
			return Scadenze
				.SelectMany(x => x.Pagamenti.Where(p => p.ImportoRitenute == 0 && p.Pagamento.DataPagamento.Year < annoRiferimento))
				.Sum(x => x.Importo);
		}

		#region Detrazioni Fiscali

		/// <summary>
		/// The first tax-deduction year that locks one of the invoice's expenses, or null.
		/// </summary>
		public AnnoDetrazione AnnoDetrazioneLocking => Spese.Select(x => x.AnnoDetrazioneLocking).FirstOrDefault(x => x != null);

		/// <summary>
		/// True as soon as any expense reports a locking deduction year; the scan stops at the
		/// first match.
		/// </summary>
		public bool IsLockedByAnnoDetrazione
		{
			get
			{
				if (AnnoDetrazioneLocking != null) return true;
				return false;
			}
		}

		#endregion

		/// <summary>
		/// In-memory XML bytes for this instance; not saved by XPO.
		/// </summary>
		[NonPersistent]
		public byte[] XmlStream { get; set; }

		/// <summary>
		/// Fills SuperbonusConfig first when it is null, which also marks the object as changed. It
		/// then returns the Config carried by the attribute on that enum member.
		/// </summary>
		public DetrazioniFiscaliSuperbonusFatturaConfig DetrazioniFiscaliSuperbonus()
		{
			if (SuperbonusConfig == null) SetSuperbonusDefault();
			return SuperbonusConfig.GetAttribute<DetrazioniFiscaliSuperbonusFatturaConfigAttribute>().Config;
		}

		/// <summary>
		/// Migrates the obsolete flag only when no config is set. True becomes Superbonus110, while
		/// false or null becomes NoSuperbonus.
		/// </summary>
		public void SetSuperbonusDefault()
		{
			if (SuperbonusConfig != null) return;

			if (Superbonus == true) SuperbonusConfig = DetrazioniFiscaliSuperbonusFattura.Superbonus110;
			else SuperbonusConfig = DetrazioniFiscaliSuperbonusFattura.NoSuperbonus;
		}

		/// <summary>
		/// The parameterless constructor creates no session; the second one binds the object to the
		/// given XPO session.
		/// </summary>
		public Fattura() { }
		public Fattura(Session session) : base(session) { }

		/// <summary>
		/// Association names pair these references with collections on the other class. Condominio
		/// also drives the export folder and the file-name scheme.
		/// </summary>
		[Association("Condominio-Fattura"), DisplayName("Condominio")]
		public Condominio Condominio
		{
			get { return _condominio; }
			set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
		}
		[Association("Fornitore-Fattura"), DisplayName("Fornitore")]
		public Fornitore Fornitore
		{
			get { return _fornitore; }
			set { SetPropertyValue(nameof(Fornitore), ref _fornitore, value); }
		}
		/// <summary>
		/// CreaScadenze reads this to obtain the installment dates.
		/// </summary>
		[Association("CondizionePagamento-Fattura"), DisplayName("CondizionePagamento")]
		public CondizionePagamento CondizionePagamento
		{
			get { return _condizionePagamento; }
			set { SetPropertyValue(nameof(CondizionePagamento), ref _condizionePagamento, value); }
		}
		[DisplayName("NumeroProtocollo")]
		public int NumeroProtocollo
		{
			get { return _numeroProtocollo; }
			set { SetPropertyValue(nameof(NumeroProtocollo), ref _numeroProtocollo, value); }
		}
		[DisplayName("AnnoProtocollo")]
		public int AnnoProtocollo
		{
			get { return _annoProtocollo; }
			set { SetPropertyValue(nameof(AnnoProtocollo), ref _annoProtocollo, value); }
		}
		[System.ComponentModel.DisplayName(nameof(ProtocollazioneVirtuale))]
		public bool ProtocollazioneVirtuale
		{
			get => _protocollazioneVirtuale;
			set => SetPropertyValue(nameof(ProtocollazioneVirtuale), ref _protocollazioneVirtuale, value);
		}
		[DisplayName(nameof(SerieFattura))]
		public string SerieFattura
		{
			get { return _serieFattura; }
			set { SetPropertyValue(nameof(SerieFattura), ref _serieFattura, value); }
		}
		[DisplayName("NumeroFattura"), Size(50)]
		public string NumeroFattura
		{
			get { return _numeroFattura; }
			set { SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value); }
		}
		/// <summary>
		/// Besides the invoice date itself, this is the base date passed to GetScadenze and appears
		/// in the supplier-style file names.
		/// </summary>
		[DisplayName("DataFattura")]
		[ValueConverter(typeof(StripTimeConverter))]
		public DateTime DataFattura
		{
			get { return _dataFattura; }
			set { SetPropertyValue(nameof(DataFattura), ref _dataFattura, value); }
		}
		[DisplayName("Imponibile")]
		public decimal Imponibile
		{
			get { return _imponibile; }
			set { SetPropertyValue(nameof(Imponibile), ref _imponibile, value); }
		}
		/// <summary>
		/// Split across installments by CreaScadenze and added back in Residuo.
		/// </summary>
		[DisplayName("Ritenute")]
		public decimal Ritenute
		{
			get { return _ritenute; }
			set { SetPropertyValue(nameof(Ritenute), ref _ritenute, value); }
		}
		[DisplayName("CassaPrevidenziale")]
		public decimal CassaPrevidenziale
		{
			get { return _cassaPrevidenziale; }
			set { SetPropertyValue(nameof(CassaPrevidenziale), ref _cassaPrevidenziale, value); }
		}
		[DisplayName("SpeseConIva")]
		public decimal SpeseConIva
		{
			get { return _speseConIva; }
			set { SetPropertyValue(nameof(SpeseConIva), ref _speseConIva, value); }
		}
		[DisplayName("SpeseSenzaIva")]
		public decimal SpeseSenzaIva
		{
			get { return _speseSenzaIva; }
			set { SetPropertyValue(nameof(SpeseSenzaIva), ref _speseSenzaIva, value); }
		}
		[DisplayName("RimborsiConIva")]
		public decimal RimborsiConIva
		{
			get { return _rimborsiConIva; }
			set { SetPropertyValue(nameof(RimborsiConIva), ref _rimborsiConIva, value); }
		}
		[DisplayName("RimborsiSenzaIva")]
		public decimal RimborsiSenzaIva
		{
			get { return _rimborsiSenzaIva; }
			set { SetPropertyValue(nameof(RimborsiSenzaIva), ref _rimborsiSenzaIva, value); }
		}
		[DisplayName("RimborsiRitenuteConIva")]
		public decimal RimborsiRitenuteConIva
		{
			get { return _rimborsiRitenuteConIva; }
			set { SetPropertyValue(nameof(RimborsiRitenuteConIva), ref _rimborsiRitenuteConIva, value); }
		}
		[DisplayName("RimborsiRitenuteSenzaIva")]
		public decimal RimborsiRitenuteSenzaIva
		{
			get { return _rimborsiRitenuteSenzaIva; }
			set { SetPropertyValue(nameof(RimborsiRitenuteSenzaIva), ref _rimborsiRitenuteSenzaIva, value); }
		}
		[DisplayName("TotaleIva")]
		public decimal TotaleIva
		{
			get { return _totaleIva; }
			set { SetPropertyValue(nameof(TotaleIva), ref _totaleIva, value); }
		}
		[DisplayName("TotaleImportoLordo")]
		public decimal TotaleImportoLordo
		{
			get { return _totaleImportoLordo; }
			set { SetPropertyValue(nameof(TotaleImportoLordo), ref _totaleImportoLordo, value); }
		}
		/// <summary>
		/// Stored as entered, not computed from the other amounts. It is divided into the
		/// installments and is the base of Residuo.
		/// </summary>
		[DisplayName("NettoAPagare")]
		public decimal NettoAPagare
		{
			get { return _nettoAPagare; }
			set { SetPropertyValue(nameof(NettoAPagare), ref _nettoAPagare, value); }
		}
		[DisplayName("PercentualeRitenute")]
		public int PercentualeRitenute
		{
			get { return _percentualeRitenute; }
			set { SetPropertyValue(nameof(PercentualeRitenute), ref _percentualeRitenute, value); }
		}
		[DisplayName("AliquotaIva")]
		public int AliquotaIva
		{
			get { return _aliquotaIva; }
			set { SetPropertyValue(nameof(AliquotaIva), ref _aliquotaIva, value); }
		}
		[DisplayName("CodiceTributo"), Size(20)]
		public string CodiceTributo
		{
			get { return _codiceTributo; }
			set { SetPropertyValue(nameof(CodiceTributo), ref _codiceTributo, value); }
		}
		[DisplayName("EscludiVersamentoRitenute")]
		public bool EscludiVersamentoRitenute
		{
			get { return _escludiVersamentoRitenute; }
			set { SetPropertyValue(nameof(EscludiVersamentoRitenute), ref _escludiVersamentoRitenute, value); }
		}
		[DisplayName("GestioneAc")]
		public GestioneFattura GestioneAc
		{
			get { return _gestioneAc; }
			set { SetPropertyValue(nameof(GestioneAc), ref _gestioneAc, value); }
		}
		[DisplayName("GestioneCertificazione")]
		public GestioneFattura GestioneCertificazione
		{
			get { return _gestioneCertificazione; }
			set { SetPropertyValue(nameof(GestioneCertificazione), ref _gestioneCertificazione, value); }
		}
		[DisplayName(nameof(SospendiRegistrazioneSpesa))]
		public bool SospendiRegistrazioneSpesa
		{
			get => _sospendiRegistrazioneSpesa;
			set => SetPropertyValue(nameof(SospendiRegistrazioneSpesa), ref _sospendiRegistrazioneSpesa, value);
		}
		[DisplayName("Detrazione")]
		public bool Detrazione
		{
			get { return _detrazione; }
			set { SetPropertyValue(nameof(Detrazione), ref _detrazione, value); }
		}
		[DisplayName("Superbonus"), Nullable(true), Obsolete("Dismesso per utilizzare SuperbonusConfig")]
		public bool? Superbonus
		{
			get { return _superbonus; }
			set { SetPropertyValue<bool?>(nameof(Superbonus), ref _superbonus, value); }
		}
		/// <summary>
		/// Maps an unset legacy flag to false.
		/// </summary>
		public bool SuperbonusNotNull => _superbonus ?? false;		
		/// <summary>
		/// A null SuperbonusConfig also differs from NoSuperbonus, so this reads true until the
		/// config has been set, e.g. by SetSuperbonusDefault.
		/// </summary>
		public bool IsSuperbonus => SuperbonusConfig != DetrazioniFiscaliSuperbonusFattura.NoSuperbonus;
		[DisplayName(nameof(SuperbonusConfig)), Nullable(true)]
		public DetrazioniFiscaliSuperbonusFattura? SuperbonusConfig
		{
			get { return _SuperbonusConfig; }
			set { SetPropertyValue<DetrazioniFiscaliSuperbonusFattura?>(nameof(SuperbonusConfig), ref _SuperbonusConfig, value); }
		}
		public TipologiaInterventoDetrazione? TipologiaDetrazione
		{
			get { return _tipologiaDetrazione; }
			set { SetPropertyValue<TipologiaInterventoDetrazione?>(nameof(TipologiaDetrazione), ref _tipologiaDetrazione, value); }
		}
		public string PercentualeDetrazione
		{
			get { return _percentualeDetrazione; }
			set { SetPropertyValue(nameof(PercentualeDetrazione), ref _percentualeDetrazione, value); }
		}
		[System.ComponentModel.DisplayName(nameof(RegimeMinimi))]
		public bool RegimeMinimi
		{
			get => _regimeMinimi;
			set => SetPropertyValue(nameof(RegimeMinimi), ref _regimeMinimi, value);
		}
		/// <summary>
		/// Same value as RegimeMinimi under another name.
		/// </summary>
		public bool SoggettoForfettario => RegimeMinimi;
		[System.ComponentModel.DisplayName("SoggettoRegimeMinimiOLDART27")]
		public bool? SoggettoRegimeMinimiOLDART27
		{
			get { return _soggettoRegimeMinimiOLDART27; }
			set { SetPropertyValue<bool?>(nameof(SoggettoRegimeMinimiOLDART27), ref _soggettoRegimeMinimiOLDART27, value); }
		}
		/// <summary>
		/// Maps an unset value to false.
		/// </summary>
		public bool SoggettoRegimeMinimiOLDART27NotNull => _soggettoRegimeMinimiOLDART27 ?? false;
		[System.ComponentModel.DisplayName("EsisteDocumento")]
		public bool EsisteDocumento
		{
			get { return _esisteDocumento; }
			set { SetPropertyValue(nameof(EsisteDocumento), ref _esisteDocumento, value); }
		}
		[System.ComponentModel.DisplayName("Contestata")]
		public bool Contestata
		{
			get { return _contestata; }
			set { SetPropertyValue(nameof(Contestata), ref _contestata, value); }
		}
		[System.ComponentModel.DisplayName("In attesa di nota di credito")]
		public bool InAttesaNotadiCredito
		{
			get { return _inAttesaNotadiCredito; }
			set { SetPropertyValue(nameof(InAttesaNotadiCredito), ref _inAttesaNotadiCredito, value); }
		}
		[DisplayName("Note"), Size(SizeAttribute.Unlimited)]
		public string Note
		{
			get { return _note; }
			set { SetPropertyValue(nameof(Note), ref _note, value); }
		}
		[DisplayName("Note Scambio Fatture"), Size(SizeAttribute.Unlimited)]
		public string NoteScambioFatture
		{
			get { return _noteScambioFatture; }
			set { SetPropertyValue(nameof(NoteScambioFatture), ref _noteScambioFatture, value); }
		}
		[System.ComponentModel.DisplayName("XmlDataType")]
		public FatturaXmlDataType XmlDataType
		{
			get => _xmlDataType;
			// The property name is passed as a literal here, so renaming the property requires
			// updating this string for change tracking to keep working.
			set => SetPropertyValue("XmlDataType", ref _xmlDataType, value);
		}
		[System.ComponentModel.DisplayName("XmlDescription"), Size(SizeAttribute.Unlimited)]
		public string XmlDescription
		{
			get { return _xmlDescription; }
			set { SetPropertyValue(nameof(XmlDescription), ref _xmlDescription, value); }
		}
		[System.ComponentModel.DisplayName("XmlData"), Size(SizeAttribute.Unlimited)]
		public string XmlData
		{
			get { return _xmlData; }
			set { SetPropertyValue(nameof(XmlData), ref _xmlData, value); }
		}
		[DisplayName(nameof(EstensioneFile))]
		public string EstensioneFile
		{
			get { return _estensioneFile; }
			set { SetPropertyValue(nameof(EstensioneFile), ref _estensioneFile, value); }
		}

		//join con la sede del fornitore
		[Association("SedeFornitore-Fattura")]
		[DisplayName("SedeFornitore")]
		public SedeFornitore SedeFornitore
		{
			get { return _sedeFornitore; }
			set { SetPropertyValue(nameof(SedeFornitore), ref _sedeFornitore, value); }
		}
		[System.ComponentModel.DisplayName(nameof(PubblicazioneWeb))]
		public PubblicazioneWeb? PubblicazioneWeb
		{
			get { return _pubblicazioneWeb; }
			set { SetPropertyValue<PubblicazioneWeb?>(nameof(PubblicazioneWeb), ref _pubblicazioneWeb, value); }
		}
		[Obsolete("Utilizzare direttamente la configurazione sulla relativa spesa")]
		public Boolean EscludiStudiSettore
		{
			get { return _escudiStudiSettore; }
			set { SetPropertyValue(nameof(EscludiStudiSettore), ref _escudiStudiSettore, value); }
		}
		[DisplayName("Verificata")]
		public bool Verificata
		{
			get => _verificata;
			set => SetPropertyValue(nameof(Verificata), ref _verificata, value);
		}
		public bool Sconto
		{
			get { return _sconto; }
			set { SetPropertyValue(nameof(Sconto), ref _sconto, value); }
		}
		[DisplayName("ContributoScontoImporto")]
		public decimal? ContributoScontoImporto
		{
			get { return _contributoScontoImporto; }
			set { SetPropertyValue(nameof(ContributoScontoImporto), ref _contributoScontoImporto, value); }
		}
		public Boolean Cessione
		{
			get { return _cessione; }
			set { SetPropertyValue(nameof(Cessione), ref _cessione, value); }
		}
		public TipoFattura? TipoFattura
		{
			get { return _tipoFattura; }
			set { SetPropertyValue<TipoFattura?>(nameof(TipoFattura), ref _tipoFattura, value); }
		}
		[DisplayName(nameof(FuoriPreventivo))]
		public bool FuoriPreventivo
		{
			get => _fuoriPreventivo;
			set => SetPropertyValue(nameof(FuoriPreventivo), ref _fuoriPreventivo, value);
		}
		[Association("PolizzaAssicurativa-Fattura")]
		public PolizzaAssicurativa PolizzaAssicurativa
		{
			get { return _polizzaAssicurativa; }
			set { SetPropertyValue<PolizzaAssicurativa>(nameof(PolizzaAssicurativa), ref _polizzaAssicurativa, value); }
		}
		[Association("Sinistro-Fattura")]
		public Sinistro Sinistro
		{
			get { return _sinistro; }
			set { SetPropertyValue<Sinistro>(nameof(Sinistro), ref _sinistro, value); }
		}
		[Association("Pratica-Fattura")]
		public Pratica Pratica
		{
			get { return _pratica; }
			set { SetPropertyValue<Pratica>(nameof(Pratica), ref _pratica, value); }
		}
		[Association("Contratto-Fattura")]
		public Contratto Contratto
		{
			get { return _contratto; }
			set { SetPropertyValue<Contratto>(nameof(Contratto), ref _contratto, value); }
		}
		[System.ComponentModel.DisplayName("checkPerUfficioTecnico")]
		public CheckFattura checkPerUfficioTecnico
		{
			get { return _checkPerUfficioTecnico; }
			set { SetPropertyValue<CheckFattura>(nameof(checkPerUfficioTecnico), ref _checkPerUfficioTecnico, value); }
		}
		[System.ComponentModel.DisplayName(nameof(Incaricato))]
		public string Incaricato
		{
			get => _incaricato;
			set => SetPropertyValue(nameof(Incaricato), ref _incaricato, value);
		}
		[DisplayName("PercentualeINPS")]
		public int PercentualeINPS
		{
			get { return _percentualeINPS; }
			set { SetPropertyValue(nameof(PercentualeINPS), ref _percentualeINPS, value); }
		}
		[DisplayName(nameof(FatturaPagabile))]
		public Boolean FatturaPagabile
		{
			get => _fatturaPagabile;
			set => SetPropertyValue(nameof(FatturaPagabile), ref _fatturaPagabile, value);
		}
		[DisplayName("FatturaPagabileUpdatedDate")]
		public DateTime FatturaPagabileUpdatedDate
		{
			get => _fatturaPagabileUpdatedDate;
			set => SetPropertyValue(nameof(FatturaPagabileUpdatedDate), ref _fatturaPagabileUpdatedDate, value);
		}
		[DisplayName("FatturaPagabileUpdatedBy")]
		public String FatturaPagabileUpdatedBy
		{
			
			get => _fatturaPagabileUpdatedBy;
			set => SetPropertyValue(nameof(FatturaPagabileUpdatedBy), ref _fatturaPagabileUpdatedBy, value);
		}

		/// <summary>
		/// Aggregated with DeleteOnRemove, so the installments are deleted with the invoice or when
		/// removed from the collection. This is why the generators require it empty first.
		/// </summary>
		[DeleteOnRemove, Aggregated, Association("Fattura-ScadenzaFattura")]
		public XPCollection<ScadenzaFattura> Scadenze
		{
			get { return GetCollection<ScadenzaFattura>(nameof(Scadenze)); }
		}
		/// <summary>
		/// Not aggregated, so deleting the invoice does not delete its expenses this way.
		/// </summary>
		[Association("Fattura-SpesaFattura")]
		public XPCollection<SpesaFattura> Spese
		{
			get { return GetCollection<SpesaFattura>(nameof(Spese)); }
		}

		/// <summary>
		/// Attachments share the installments' lifetime rules and feed NumeroAllegati and the
		/// attachment lists.
		/// </summary>
		[DeleteOnRemove, Aggregated, Association("Fattura-AllegatoFattura")]
		public XPCollection<AllegatoFattura> Allegati
		{
			get { return GetCollection<AllegatoFattura>(nameof(Allegati)); }
		}

		/// <summary>
		/// Keeps the one-to-one link in step by hand. An unchanged value returns early. While XPO
		/// is loading, only the field is set, so no other object is touched. A previous XML record
		/// is detached only if it still points here. The new one gets this invoice as its Fattura,
		/// and OnChanged raises the notification that SetPropertyValue would otherwise send.
		/// </summary>
		[Aggregated, DisplayName(nameof(XmlContent))]
		public FatturaXml XmlContent
		{
			get { return _xmlContent; }
			set
			{
				if (_xmlContent == value) { return; }
				FatturaXml prev = _xmlContent;
				_xmlContent = value;
				if (IsLoading) { return; }
				if (prev != null && prev.Fattura == this) { prev.Fattura = null; }
				if (_xmlContent != null) { _xmlContent.Fattura = this; }
				OnChanged(nameof(XmlContent));
			}
		}
	}	
}
