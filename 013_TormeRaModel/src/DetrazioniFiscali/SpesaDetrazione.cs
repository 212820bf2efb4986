/*
 * Persistent XPO record that ties a Spesa to an AnnoDetrazione and an InterventoDetrazione. It
 * holds ImportoUtilizzato, ImportoTotale and ImportoDeducibile, its aggregated Pagamenti, and the
 * Sconto and Cessione option fields. The non-persistent SuperbonusConfig reads the superbonus
 * choice of the invoice behind an invoice-type Spesa, and sets a default on that invoice first if
 * none is set. The static SetPercentualeDetrazione works on a SpesaGestione, not on this entity.
 * It walks the gestione's ripartizioni and gives each one a percentage taken from its type's
 * TipologiaInterventoDetrazioneConfig, from the invoice's percentage or from the invoice's
 * superbonus configuration, and throws with an Italian message when data is missing or
 * inconsistent.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Model.Spese;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using MoreLinq;
using System;
using System.ComponentModel;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.DetrazioniFiscali
{
    [Validator(typeof(SpesaDetrazioneValidator))]
    public class SpesaDetrazione : TormeRa.Common.TrackedEntity<Guid>
    {
		
		#region Properties	
		
		/// <summary>
		/// Not stored. The getter calls SetSuperbonusDefault on the invoice when its
		/// SuperbonusConfig has no value, so reading this property can modify the related Fattura.
		/// Returns null for a Spesa that is not a SpesaFattura or that has no Fattura.
		/// </summary>
		[NonPersistent]
		public DetrazioniFiscaliSuperbonusFattura? SuperbonusConfig
        {
            get {
                if (this.Spesa is SpesaFattura f) {
                    if (f?.Fattura != null) {
                        if (!f.Fattura.SuperbonusConfig.HasValue) {
				            f.Fattura.SetSuperbonusDefault();
			            }
				        return f.Fattura.SuperbonusConfig;
                    }
                }
                return default;
            }
        }

        public static void SetPercentualeDetrazione(SpesaGestione sg)
        {
            // Built before the Detrazione check, so sg.Gestione must be non-null even for gestioni
            // that return early. The text prefixes most error messages below.
            var dettaglioSpesa = $"{sg.Gestione.Tipo} dal {sg.Gestione.Inizio:dd/MM/yy} al {sg.Gestione.Fine:d/MM/yy}";
            var superbonusCount = 0;
            if (!sg.Detrazione) return;
            if (sg.Ripartizioni == null || !sg.Ripartizioni.Any()) throw new Exception($"{dettaglioSpesa} Indicare le ripartizioni");
            // Type names (enum ToString, e.g. "TIPO_1") of every ripartizione that has a type.
            // They are collected before the loop clears the discount rows, so types on sconto rows
            // still count when matching ParentList below.
            var stipo = sg.Ripartizioni.Where(x => x.TipologiaDetrazione != null).Select(x => x.TipologiaDetrazione.ToString()).ToList();
            // Rows are updated in place as the loop goes, so an exception on a later row leaves
            // the earlier rows already changed.
            foreach (var item in sg.Ripartizioni)
            {
                // Discount rows carry neither a type nor a percentage, and they do not count
                // toward superbonusCount.
                if (item.IsRipartizioneSconto == true)
                {
                    item.TipologiaDetrazione = null;
                    item.PercentualeDetrazione = null;
                    continue;
                }
                if (item.TipologiaDetrazione == null) throw new Exception($"{dettaglioSpesa} Indicare le tipologie di detrazione");
                // A type whose Config reports IsEnabled false is rejected with the same message as
                // a missing type.
                var attrib = item.TipologiaDetrazione?.GetAttribute<TipologiaInterventoDetrazioneConfigAttribute>();
                if (attrib?.Config?.IsEnabled == false) throw new Exception($"{dettaglioSpesa} Indicare le tipologie di detrazione");
                var tipo = attrib.Config;
                int percentualeFattura = 0;
                // For invoice expenses whose InfoTipologiaDetrazione is TIPO_C or TIPO_3, the
                // percentage typed on the invoice takes priority over every rule below. TryParse
                // yields 0 for text that is not an integer, so "65" gives 65 but "65%" gives 0,
                // and 0 falls through to the other rules.
                if (sg.IsSpesaFattura && (sg.Spesa.InfoTipologiaDetrazione == TipologiaInterventoDetrazione.TIPO_C || sg.Spesa.InfoTipologiaDetrazione == TipologiaInterventoDetrazione.TIPO_3))
                {
                    int.TryParse((sg.Spesa as SpesaFattura)?.Fattura.PercentualeDetrazione, out percentualeFattura);
                }
                DetrazioniFiscaliSuperbonusFatturaConfig confSuperbonus = null;
                // SetSuperbonusDefault runs for every row before the invoice's choice is read.
                // confSuperbonus stays null for non-invoice expenses and for invoices set to
                // NoSuperbonus.
                if (sg.IsSpesaFattura)
                {
                    var sf = sg.Spesa as SpesaFattura;
				    sf.Fattura.SetSuperbonusDefault();
                    if (sf == null || sf.Fattura.SuperbonusConfig != DetrazioniFiscaliSuperbonusFattura.NoSuperbonus)
                    {
                        confSuperbonus = sf.Fattura.SuperbonusConfig?.GetAttribute<DetrazioniFiscaliSuperbonusFatturaConfigAttribute>().Config;
                    }
                }
                // Priority order: the invoice percentage; then superbonus-eligible types on a
                // Superbonus gestione; then trainante superbonus types; then non-trainante
                // superbonus types whose ParentList shares a type with stipo; otherwise the type's
                // own PercentualeDetrazione.
                if(percentualeFattura > 0)
                {
                    item.PercentualeDetrazione = percentualeFattura;
                }
			    else if(sg.Superbonus && tipo.InterventoSuperbonus)
                {
                    // Superbonus rows need the invoice's superbonus configuration; if it is
                    // missing, the message names the invoice's ProtocolloFornitoreNumero.
                    if (confSuperbonus == null) throw new Exception($"Con l'introduzione della scelta della percentuale 110/90 per il superbonus.\nÈ necessario compilare nella fattura '{(sg.Spesa as SpesaFattura).Fattura.ProtocolloFornitoreNumero}' la percentuale da applicare.");
                    item.PercentualeDetrazione = confSuperbonus.PercentualeSuperbonus;
                }
                else if (tipo.InterventoSuperbonus)
                {
				    if(tipo.IsTrainante)
                    {
					    if (confSuperbonus == null) throw new Exception($"Con l'introduzione della scelta della percentuale 110/90 per il superbonus.\nÈ necessario compilare nella fattura '{(sg.Spesa as SpesaFattura).Fattura.ProtocolloFornitoreNumero}' la percentuale da applicare.");
                        item.PercentualeDetrazione = confSuperbonus.PercentualeSuperbonus;
				    } else
				    {
					    // A non-trainante superbonus type gets the invoice superbonus percentage
					    // only when one of its ParentList entries, compared as strings, appears in
					    // stipo. For example, with stipo ["TIPO_1", "TIPO_4"] and a ParentList
					    // entry whose ToString is "TIPO_1", it matches; otherwise the type's base
					    // percentage applies.
					    if(tipo.ParentList?.Any() == true && stipo != null && stipo.Any())
					    {
						    if (tipo.ParentList?.Select(x => x.ToString()).ToList().Intersect(stipo).Any() == true)
                            {
							    if (confSuperbonus == null) throw new Exception($"Con l'introduzione della scelta della percentuale 110/90 per il superbonus.\nÈ necessario compilare nella fattura '{(sg.Spesa as SpesaFattura).Fattura.ProtocolloFornitoreNumero}' la percentuale da applicare.");
					            item.PercentualeDetrazione = confSuperbonus.PercentualeSuperbonus;
                            }
                            else
                            {
                                item.PercentualeDetrazione = tipo.PercentualeDetrazione;
                            }
					    } else
                        {
                            item.PercentualeDetrazione = tipo.PercentualeDetrazione;
                        }
				    }
                }
                else
                {
                    item.PercentualeDetrazione = tipo.PercentualeDetrazione;
                }
				// Counts every superbonus-eligible row, whichever branch chose its percentage.
				if(tipo.InterventoSuperbonus) superbonusCount++;
            }

            // Checked after the loop, so all rows have already been updated when a Superbonus
            // gestione with no superbonus-eligible type throws.
            if (sg.Superbonus && superbonusCount <= 0) throw new Exception($"{dettaglioSpesa} Indicare almeno una tipologia con Superbonus");
        }

        public SpesaDetrazione() { }
        public SpesaDetrazione(Session session) : base(session) { }
        #endregion


        #region Proprietà

        private AnnoDetrazione _anno;
        [Association("AnnoDetrazione-SpesaDetrazione")]
        [DevExpress.Xpo.DisplayName("Anno")]
        public AnnoDetrazione Anno
        {
            get { return _anno; }
            set { SetPropertyValue<AnnoDetrazione>("Anno", ref _anno, value); }
        }

        private Spesa _spesa;
        [Association("Spesa-SpesaDetrazione")]
        [DevExpress.Xpo.DisplayName("Spesa")]
        public Spesa Spesa
        {
            get { return _spesa; }
            set { SetPropertyValue<Spesa>("Spesa", ref _spesa, value); }
        }

        private decimal _importoUtilizzato;
        [DisplayName("ImportoUtilizzato")]
        public decimal ImportoUtilizzato
        {
            get { return _importoUtilizzato; }
            set { SetPropertyValue("ImportoUtilizzato", ref _importoUtilizzato, value); }
        }

        private decimal? _importoTotale;
        [DisplayName("ImportoTotale")]
        public decimal? ImportoTotale
        {
            get { return _importoTotale; }
            set { SetPropertyValue("ImportoTotale", ref _importoTotale, value); }
        }

        private decimal _importoDeducibile;
        [DisplayName("ImportoDeducibile")]
        public decimal ImportoDeducibile
        {
            get { return _importoDeducibile; }
            set { SetPropertyValue("ImportoDeducibile", ref _importoDeducibile, value); }
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove, so payments are deleted together with this record, and
        /// also when removed from the collection rather than just unlinked.
        /// </summary>
        [Aggregated, Association("SpesaDetrazione-PagamentoSpesaDetrazione"), DeleteOnRemove]
        public XPCollection<PagamentoSpesaDetrazione> Pagamenti
        {
            get { return GetCollection<PagamentoSpesaDetrazione>("Pagamenti"); }
        }

        private DateTime? _ultimoPagamento;
        [DisplayName("UltimoPagamento")]
        public DateTime? UltimoPagamento
        {
            get { return _ultimoPagamento; }
            set { SetPropertyValue("UltimoPagamento", ref _ultimoPagamento, value); }
        }

        private decimal _pagamentiNonBonifico;
        public decimal PagamentiNonBonifico
        {
            get { return _pagamentiNonBonifico; }
            set { SetPropertyValue("PagamentiNonBonifico", ref _pagamentiNonBonifico, value); }
        }

        private TipologiaInterventoDetrazione? _tipoIntervento;
        public TipologiaInterventoDetrazione? TipoIntervento
        {
            get { return _tipoIntervento; }
            set { SetPropertyValue<TipologiaInterventoDetrazione?>("TipoIntervento", ref _tipoIntervento, value); }
        }

        private InterventoDetrazione _intervento;
        [Association("InterventoDetrazione-SpesaDetrazione")]
        public InterventoDetrazione Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue("Intervento", ref _intervento, value); }
        }

        
        #region Gestione opzioni di cessione del credito fornitore
        
        /// <summary>
        /// A bool here, whereas ProspettoDetrazioneImportiCir.Sconto is a decimal amount.
        /// </summary>
        private bool _sconto;
        public bool Sconto
        {
            get { return _sconto; }
            set { SetPropertyValue("Sconto", ref _sconto, value); }
        }

        private decimal? _contributoScontoImporto;
        public decimal? ContributoScontoImporto
        {
            get { return _contributoScontoImporto; }
            set { SetPropertyValue("ContributoScontoImporto", ref _contributoScontoImporto, value); }
        }

        private bool _cessione;
        public bool Cessione
        {
            get { return _cessione; }
            set { SetPropertyValue("Cessione", ref _cessione, value); }
        }

        private decimal? _contributoCessioneImporto;
        public decimal? ContributoCessioneImporto
        {
            get { return _contributoCessioneImporto; }
            set { SetPropertyValue("ContributoCessioneImporto", ref _contributoCessioneImporto, value); }
        }

        private string _codiceFiscaleCessionario;
		/// <summary>
		/// Size(16) sets the column length to the 16 characters of an Italian personal codice
		/// fiscale; longer values exceed the column.
		/// </summary>
		[Size(16)]
        public string CodiceFiscaleCessionario
        {
            get { return _codiceFiscaleCessionario; }
            set { SetPropertyValue("CodiceFiscaleCessionario", ref _codiceFiscaleCessionario, value); }
        }

        private string _denominazioneCessionario;
		[Size(255)]
        public string DenominazioneCessionario
        {
            get { return _denominazioneCessionario; }
            set { SetPropertyValue("DenominazioneCessionario", ref _denominazioneCessionario, value); }
        }

        private bool _creditoAccettato;
        public bool CreditoAccettato
        {
            get { return _creditoAccettato; }
            set { SetPropertyValue("CreditoAccettato", ref _creditoAccettato, value); }
        }

        private DateTime? _creditoAccettatoData;
        public DateTime? CreditoAccettatoData
        {
            get { return _creditoAccettatoData; }
            set { SetPropertyValue("CreditoAccettatoData", ref _creditoAccettatoData, value); }
        }

        private decimal? _importoNonCeduto;
        [DisplayName("ImportoNonCeduto")]
        public decimal? ImportoNonCeduto
        {
            get { return _importoNonCeduto; }
            set { SetPropertyValue("ImportoNonCeduto", ref _importoNonCeduto, value); }
        }
        private decimal? _contributoCessioneImportoOrigin;
        [DisplayName("ContributoCessioneImportoOrigin")]
        public decimal? ContributoCessioneImportoOrigin
        {
            get { return _contributoCessioneImportoOrigin; }
            set { SetPropertyValue("ContributoCessioneImportoOrigin", ref _contributoCessioneImportoOrigin, value); }
        }

        #endregion Gestione opzioni di cessione del credito fornitore
        #endregion Proprietà
    }

    /// <summary>
    /// Referenced by the Validator attribute on SpesaDetrazione; it adds no rules, so every
    /// instance passes.
    /// </summary>
    public class SpesaDetrazioneValidator : AbstractValidator<SpesaDetrazione>
    {
        public SpesaDetrazioneValidator() { }
    }
}
