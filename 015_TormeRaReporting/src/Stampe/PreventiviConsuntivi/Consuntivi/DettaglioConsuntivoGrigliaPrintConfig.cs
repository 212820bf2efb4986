/*
 * Holds the user-editable options of a printed grid report in a settings object derived from
 * GenericPrintConfig. Each of the eight properties keeps its value in a private backing field and
 * is written only through the inherited SetProperty method, so whatever that method adds applies
 * the same way to every option. The System.ComponentModel attributes give each property a
 * category, a display name and a description, which property-grid style editors use to group and
 * label them. The class itself holds no logic beyond storing these values.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Reporting.PrintConfig;
using System.ComponentModel;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    public class DettaglioConsuntivoGrigliaPrintConfig : GenericPrintConfig
    {
        #region Field
        /// <summary>
        /// Backing fields are read directly by the getters but assigned only through SetProperty in
        /// the setters, so writing them directly would bypass whatever that method does on change.
        /// </summary>
        private OrdinamentoSpeseConsuntivo _ordinamentoSpese;
        private OrdinamentoIndividualiConsuntrivo _ordinamentoIndividuali;
        private bool _omettiDataPagamento;
        /// <summary>
        /// This field has no initializer, so the value stays null until the property is set.
        /// </summary>
        private string _testoAlternativoDataPagamento;
        private bool _evidenziaMastri;
        private bool _ignoraRaggruppamenti;
        private bool _mostraPagamentoRitenuta;
        private DettaglioCaseOptions _dettaglioCaseOptions;
        #endregion

        #region Properties
        /// <summary>
        /// The two sort criteria share the "Ordinamento Spese" category and, unlike the "Opzioni"
        /// properties, carry no PropertyOrder attribute.
        /// </summary>
        [Category("Ordinamento Spese")]
        [DisplayName("Spese comuni"), Description("Criterio di ordinamento delle spese comuni")]
        public OrdinamentoSpeseConsuntivo OrdinamentoSpese
        { get => _ordinamentoSpese; set => SetProperty(ref _ordinamentoSpese, value); }

        [Category("Ordinamento Spese")]
        [DisplayName("Spese individuali"), Description("Criterio di ordinamento delle spese individuali")]
        public OrdinamentoIndividualiConsuntrivo OrdinamentoIndividuali
        { get => _ordinamentoIndividuali; set => SetProperty(ref _ordinamentoIndividuali, value); }

        /// <summary>
        /// PropertyOrder values run from 2 to 7 across the "Opzioni" properties, and no property in
        /// this class uses 1.
        /// </summary>
        [Category("Opzioni")]
        [PropertyOrder(2)]
        [DisplayName("Ometti data Pagamento"), Description("Rimuove la data pagamento")]
        public bool OmettiDataPagamento
        { get => _omettiDataPagamento; set => SetProperty(ref _omettiDataPagamento, value); }

        [Category("Opzioni")]
        [PropertyOrder(3)]
        [DisplayName("Testo alternativo data pagamento"), Description("Testo alternativo da indicare quando data pagamento non è compilata")]
        public string TestoAlternativoDataPagamento
        { get => _testoAlternativoDataPagamento; set => SetProperty(ref _testoAlternativoDataPagamento, value); }

        [Category("Opzioni")]
        [PropertyOrder(4)]
        [DisplayName("Evidenzia mastri"), Description("Aggiunge sfondo a sezione mastro")]
        public bool EvidenziaMastri
        { get => _evidenziaMastri; set => SetProperty(ref _evidenziaMastri, value); }

        [Category("Opzioni")]
        [PropertyOrder(5)]
        [DisplayName("Ignora Raggruppamenti"), Description("Ignora i raggruppamenti e ordina i conti secondo il loro naturale ordine senza inserire il totale per raggruppamento")]
        public bool IgnoraRaggruppamenti
        { get => _ignoraRaggruppamenti; set => SetProperty(ref _ignoraRaggruppamenti, value); }

        [Category("Opzioni")]
        [PropertyOrder(6)]
        [DisplayName("Mostra pagamenti ritenuta"), Description("Mostra la data del pagamento della ritenuta se pagata interamente")]
        public bool MostraPagamentoRitenuta
        { get => _mostraPagamentoRitenuta; set => SetProperty(ref _mostraPagamentoRitenuta, value); }

        [Category("Opzioni")]
        [PropertyOrder(7)]
        [DisplayName("Font descrizione"), Description("Font da applicare al campo descrizione")]
        public DettaglioCaseOptions DettaglioCaseOptions
        { get => _dettaglioCaseOptions; set => SetProperty(ref _dettaglioCaseOptions, value); }
        #endregion
    }
}
