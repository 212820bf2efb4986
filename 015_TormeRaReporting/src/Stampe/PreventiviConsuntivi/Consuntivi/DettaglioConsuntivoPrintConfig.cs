/*
 * Holds the user-selectable options for the detailed consuntivo printout: flags that drop or add
 * details, sort criteria for common and individual expenses, alternative text for a missing
 * payment date, and options for the description font. Each option is a backing field behind a
 * public property. The attributes set how each option is shown in an options editor: its category,
 * label, description text and, for the "Opzioni" group, its position. Every setter hands the new
 * value to the inherited SetProperty, so the base class handles all of them the same way.
 */
using TormeRa.Common.Attributes;
using TormeRa.Reporting.PrintConfig;
using System.ComponentModel;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi
{
    public class DettaglioConsuntivoPrintConfig : GenericPrintConfig
    {
        private bool _omettiFornitore;
        [Category("Opzioni")]
        [PropertyOrder(1)]
        [DisplayName(@"Ometti Fornitore")]
        [Description(@"Rimuove il fornitore dal dettaglio della spesa")]
        public bool OmettiFornitore
        {
            get { return _omettiFornitore; }
            // Changes should go through the property rather than the field, so that whatever the
            // inherited SetProperty does with a new value also happens.
            set { SetProperty(ref _omettiFornitore, value); }
        }

        /// <summary>
        /// The two sort criteria form their own "Ordinamento Spese" category and, unlike the
        /// "Opzioni" entries, have no PropertyOrder attribute.
        /// </summary>
        private OrdinamentoSpeseConsuntivo _ordinamentoSpese;
        [Category("Ordinamento Spese")]
        [DisplayName(@"Spese comuni")]
        [Description(@"Criterio di ordinamento delle spese comuni")]
        public OrdinamentoSpeseConsuntivo OrdinamentoSpese
        {
            get { return _ordinamentoSpese; }
            set { SetProperty(ref _ordinamentoSpese, value); }
        }

        private OrdinamentoIndividualiConsuntrivo _ordinamentoIndividuali;
        [Category("Ordinamento Spese")]
        [DisplayName(@"Spese individuali")]
        [Description(@"Criterio di ordinamento delle spese individuali")]
        public OrdinamentoIndividualiConsuntrivo OrdinamentoIndividuali
        {
            get { return _ordinamentoIndividuali; }
            set { SetProperty(ref _ordinamentoIndividuali, value); }
        }

        /// <summary>
        /// PropertyOrder numbers run 1 to 7 across the "Opzioni" entries, so the attribute order in
        /// source does not decide their position; a new option there would need its own number,
        /// such as 8.
        /// </summary>
        private bool _omettiDataPagamento;
        [Category("Opzioni")]
        [DisplayName(@"Ometti data Pagamento")]
        [Description(@"Rimuove la data pagamento")]
        [PropertyOrder(2)]
        public bool OmettiDataPagamento
        {
            get { return _omettiDataPagamento; }
            set { SetProperty(ref _omettiDataPagamento, value); }
        }

        /// <summary>
        /// The description ties this text to payment rows with no date filled in. Here it is only
        /// stored, and it stays null until something sets it.
        /// </summary>
        private string _testoAlternativoDataPagamento;
        [Category("Opzioni")]
        [DisplayName(@"Testo alternativo data pagamento")]
        [Description(@"Testo alternativo da indicare quando data pagamento non è compilata")]
        [PropertyOrder(3)]
        public string TestoAlternativoDataPagamento
        {
            get { return _testoAlternativoDataPagamento; }
            set { SetProperty(ref _testoAlternativoDataPagamento, value); }
        }

        private bool _evidenziaMastri;

        [Category("Opzioni")]
        [DisplayName(@"Evidenzia mastri")]
        [Description(@"Aggiunge sfondo a sezione mastro")]
        [PropertyOrder(4)]
        public bool EvidenziaMastri
        {
            get { return _evidenziaMastri; }
            set { SetProperty(ref _evidenziaMastri, value); }
        }

        private bool _ignoraRaggruppamenti;

        [Category("Opzioni")]
        [DisplayName(@"Ignora Raggruppamenti")]
        [Description(@"Ignora i raggruppamenti e ordina i conti secondo il loro naturale ordine senza inserire il totale per raggruppamento")]
        [PropertyOrder(5)]
        public bool IgnoraRaggruppamenti
        {
            get { return _ignoraRaggruppamenti; }
            set { SetProperty(ref _ignoraRaggruppamenti, value); }
        }

        private bool _mostraPagamentoRitenuta;
        [Category("Opzioni")]
        [DisplayName(@"Mostra pagamenti ritenuta")]
        [Description(@"Mostra la data del pagamento della ritenuta se pagata interamente")]
        [PropertyOrder(6)]
        public bool MostraPagamentoRitenuta
        {
            get { return _mostraPagamentoRitenuta; }
            set { SetProperty(ref _mostraPagamentoRitenuta, value); }
        }

        /// <summary>
        /// The label "Font descrizione" refers to the description field, while the property shares
        /// its name with its type, DettaglioCaseOptions, which C# allows.
        /// </summary>
        private DettaglioCaseOptions _dettaglioCaseOptions;

        [Category("Opzioni")]
        [DisplayName(@"Font descrizione")]
        [Description(@"Font da applicare al campo descrizione")]
        [PropertyOrder(7)]
        public DettaglioCaseOptions DettaglioCaseOptions { 
            get { return _dettaglioCaseOptions; }
            set { SetProperty(ref _dettaglioCaseOptions, value); }
        }

    }
}
