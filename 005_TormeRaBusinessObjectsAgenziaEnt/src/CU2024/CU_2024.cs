using System;
using System.Collections.Generic;
using System.Linq;
using YAXLib;
using ReactiveUI;
using TormeRa.Core;
using TormeRa.Common;

using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024
{
    /// <summary>
    /// Validatore della classe CU_2024
    /// </summary>
    public class CU_2024Validator: AbstractValidator<CU_2024>
	{
		public CU_2024Validator()
		{
		    RuleFor(x => x.Sostituto)
				.SetValidator(new CU_2024_SostitutoValidator());
			RuleFor(x => x.Firmatario)
				.SetValidator(new CU_2024_FirmatarioValidator());
			RuleForEach(x => x.Certificazioni)
				.SetValidator(new CU_2024_CertificazioneValidator());

			// When either flag is set, every certification must carry IdentificativoInvio,
			// ProgressivoCertificazione and TipoOperazione; one incomplete row fails the whole
			// list.
			RuleFor(x => x.Certificazioni)
				.Must(x =>
				{
				    return x.All(c =>
				    {
				        return !string.IsNullOrWhiteSpace(c.IdentificativoInvio) &&
				               !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione) &&
				               c.TipoOperazione != null;
				    });
				})
				.WithMessage("ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, " +
				"Tipo Operazione devono essere valorizzati per tutte le certificazioni")
				.When(x => x.Annullamento || x.Sostituzione);

			// The next four rules keep the header flags and the row operations consistent in both
			// directions: a row may declare Annullamento only when the flag is on, and the flag
			// may stay on only if at least one row declares it. The same pairing applies to
			// Sostituzione.
			RuleFor(x => x.Certificazioni)
				.Must(x =>
				{
				    return x.All(c =>
				    {
				        return c.TipoOperazione == null ||
				               c.TipoOperazione.Value != TipoOperazione.Annullamento;
				    });
				})
				.WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il " +
				"corrispondente flag attivo").When(x => !x.Annullamento);

			RuleFor(x => x.Certificazioni)
				.Must(x =>
				{
				    return x.All(c => c.TipoOperazione == null ||
				                      c.TipoOperazione.Value != TipoOperazione.Sostituzione);
				})
				.WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il " +
				"corrispondente flag attivo").When(x => !x.Sostituzione);

			// All() on an empty list is true, so with no certifications at all a set Annullamento
			// or Sostituzione flag is always rejected.
			RuleFor(x => x.Annullamento)
				.Must(x => x == false)
				.WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento")
				.When(x => x.Certificazioni.All(c => c.TipoOperazione == null ||
				                                        c.TipoOperazione.Value != TipoOperazione.Annullamento));

			RuleFor(x => x.Sostituzione)
				.Must(x => x == false)
				.WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione")
				.When(x => x.Certificazioni.All(c => c.TipoOperazione == null ||
				                                        c.TipoOperazione.Value != TipoOperazione.Sostituzione));
		}
	} // Fine della classe CU_2024Validator

	/// <summary>
	/// Rappresenta la Certificazione Unica 2024. La Certificazione Unica è una comunicazione obbligatoria che i
	/// datori di lavoro, o gli enti che erogano pensioni, devono inviare in via telematica all'Agenzia delle Entrate per
	/// ogni dipendente o pensionato.
	/// <para>
	/// La Certificazione Unica 2024 fornisce dettagli come redditi da lavoro dipendente e assimilati, reddito derivante
	/// dai contratti di solidarietà, somme corrisposte a titolo di premio di risultato e welfare aziendale, ritenute
	/// d’acconto applicate, assegni periodici erogati dai fondi Sanarti e Cometa, erogazioni liberali a favore dell’Istituto
	/// per il sostentamento del clero, redditi per approvvigionamenti di energia elettrica, gas e acqua, redditi
	/// soggetti a tassazione separata, imposta sostitutiva, addizionali regionali e comunali, reddito assoggettato
	/// all’imposta sostitutiva per prestazioni sportive, informazioni sulle detrazioni e deduzioni ecc.
	/// </para>
	/// </summary>
	[Validator(typeof(CU_2024Validator))]
	public class CU_2024: CUBaseObject
	{
		private int _annoRiferimento;
		private bool _annullamento;
		private bool _sostituzione;
		private DateTime _dataCertificazione;
		private CU_2024_Sostituto _sostituto;
		private CU_2024_Firmatario _firmatario;
		private CU_2024_PresentazioneTelematica _presentazioneTelematica;
		private List<CU_2024_Certificazione> _certificazioni;

		/// <summary>
		/// Child objects are created up front so that SetDataImpegno, GetDataImpegno,
		/// CambiaDatiFirmatario and the validators can dereference them without null checks;
		/// assigning null to any of them later reintroduces that risk.
		/// </summary>
		public CU_2024() : base()
		{
		    Sostituto = new CU_2024_Sostituto();
			Firmatario = new CU_2024_Firmatario();
			PresentazioneTelematica = new CU_2024_PresentazioneTelematica();
			Certificazioni = new List<CU_2024_Certificazione>();
		}
		#region Proprietà

		/// <summary>
		/// ANNO DI RIFERIMENTO (attributo <AnnoRiferimento> dell’elemento CertificazioneUnica)
		/// </summary>
		[YAXSerializableField()]
		public int AnnoRiferimento
		{
            get { return _annoRiferimento; }
            set { this.RaiseAndSetIfChanged(ref _annoRiferimento, value); }
		}

		/// <summary>
		/// ANNULLAMENTO (attributo <Annullamento> dell’elemento CertificazioneUnica)
		/// </summary>
		[YAXSerializableField()]
		public bool Annullamento
		{
            get { return _annullamento; }
            set { this.RaiseAndSetIfChanged(ref _annullamento, value); }
		}

		/// <summary>
		/// SOSTITUZIONE (attributo <Sostituzione> dell’elemento CertificazioneUnica)
		/// </summary>
		[YAXSerializableField()]
		public bool Sostituzione
		{
            get { return _sostituzione; }
            set { this.RaiseAndSetIfChanged(ref _sostituzione, value); }
		}

		/// <summary>
		/// DATA CERTIFICAZIONE (attributo <DataCertificazione> dell’elemento CertificazioneUnica)
		/// </summary>
		[YAXSerializableField()]
		[YAXFormat("o")]
		public DateTime DataCertificazione
		{
            get { return _dataCertificazione; }
            set { this.RaiseAndSetIfChanged(ref _dataCertificazione, value); }
		}

		/// <summary>
		/// Contiene i dati del Sostituto
		/// </summary>
		[YAXSerializableField()]
		public CU_2024_Sostituto Sostituto
		{
            get { return _sostituto; }
            set { this.RaiseAndSetIfChanged(ref _sostituto, value); }
		}

		/// <summary>
		/// Contiene i dati del Firmatario
		/// </summary>
		[YAXSerializableField()]
		public CU_2024_Firmatario Firmatario
		{
            get { return _firmatario; }
            set { this.RaiseAndSetIfChanged(ref _firmatario, value); }
		}

		/// <summary>
		/// Contiene i dati dell’Intermediario.
		/// </summary>
		[YAXSerializableField()]
		public CU_2024_PresentazioneTelematica PresentazioneTelematica
		{
            get { return _presentazioneTelematica; }
            set { this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value); }
		}

		/// <summary>
		/// Contiene i dati del Percipiente
		/// </summary>
		[YAXSerializableField()]
		public List<CU_2024_Certificazione> Certificazioni
		{
            get { return _certificazioni; }
            set { this.RaiseAndSetIfChanged(ref _certificazioni, value); }
		}

		#endregion

		/// <summary>
		/// Imposta il valore della proprietà DataCertificazione.
		/// </summary>
		/// <param name="data">Data della certificazione</param>
		public override void SetDataCertificazione(DateTime data)
		{
			DataCertificazione = data;
		} // Fine del metodo

		public bool IsCasiParticolariEnabled()
		{
		    return Annullamento || Sostituzione;
		} // Fine del metodo

		public override void SetDataImpegno(DateTime data)
		{
		    PresentazioneTelematica.DataImpegno = data;
		}

		public override DateTime GetDataImpegno()
		{
		    return PresentazioneTelematica.DataImpegno;
		}

		/// <summary>
		/// Sums RitenuteAcconto across all rows; with no certifications the total is 0, e.g. rows
		/// of 100.00 and 250.50 give 350.50.
		/// </summary>
		public override decimal GetTotaleRitenute()
		{
		    return Certificazioni.Sum(x => x.RitenuteAcconto);
		} // Fine del metodo

		/// <summary>
		/// Serializza in una stringa XML.
		/// </summary>
		public override string SaveToXml()
		{
			// DoNotThrow makes serialization errors silent, so a partially serialized string can
			// be returned instead of an exception.
			YAXSerializer serializer = new YAXSerializer(typeof(CU_2024), YAXExceptionHandlingPolicies.DoNotThrow);
			string xmlString = serializer.Serialize(this);
			return xmlString;
		} // Fine del metodo SaveToXml

		/// <summary>
		/// Each block is gated by its own flag, so a batch item updates only the sections it
		/// selects and leaves the others untouched.
		/// </summary>
		public override void CambiaDatiFirmatario(AggiornamentoBatchCU item)
		{
		    if (item.AggiornaDatiCondominio)
		    {
		        // A blank CodiceAttivita in the batch keeps the existing value instead of clearing
		        // it, unlike signer and intermediary fields, which are copied as given, including
		        // null or empty.
		        if (!string.IsNullOrWhiteSpace(item.CodiceAttivita))
		        {
		            this.Sostituto.CodiceAttivita = item.CodiceAttivita;
		        }
		    }
		    if (item.AggiornaDatiFirmatario)
		    {
		        this.Firmatario.CodiceFiscale = item.CodiceFiscale;
		        this.Firmatario.CodiceCarica = item.CodiceCarica;
		        this.Firmatario.CodiceFiscaleSocieta = item.CodiceFiscaleSocieta;
		        this.Firmatario.Cognome = item.Cognome;
		        this.Firmatario.Nome = item.Nome;
		    }

		    if (item.AggiornaDatiIntermediario)
		    {
		        this.PresentazioneTelematica.CodiceFiscaleIntermediario = item.CodiceFiscaleIntermediario;
		        this.PresentazioneTelematica.Impegno = item.Impegno;
		        this.PresentazioneTelematica.FirmaIntermediario = item.FirmaIntermediario;
		    }
		}

		/// <summary>
		/// Estrae i fornitori dalla certificazione unica, quelli che devono saldare !
		/// </summary>
		public override List<ICUFornitore> Fornitori
		{
			get
			{
			    // Cast succeeds only because each CU_2024_Certificazione implements ICUFornitore;
			    // the result is a new list, so adding to or removing from it does not change
			    // Certificazioni.
			    return this.Certificazioni.Cast<ICUFornitore>().ToList();
			}
		}
	} // Fine della classe CU_2024
} // Fine del namespace
