/*
 * Holds the options a user sets for this print: four yes/no switches in the Opzioni category and a
 * role setting in the Ruoli category. Each property reads a private backing field and sends every
 * write through the inherited SetProperty, passing a name string. The System.ComponentModel
 * attributes supply the category, label and help text that a property grid shows for each option.
 */
using System.ComponentModel;
using TormeRa.Common.Attributes;
using TormeRa.Reporting.PrintConfig;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    public class PreventivoContiPrintConfig : GenericPrintConfig
    {
        /// <summary>
        /// Printing accounts and detailing personal expenses start enabled. The two zero-amount
        /// options start off because an uninitialised bool field defaults to false.
        /// </summary>
        private bool _stampaConti = true;
        private bool _dettaglioPersonali = true;
        private bool _mastriAZero;
        private bool _contiAZero;
        /// <summary>
        /// Has no initializer, so it holds its type's default value until a setter assigns it.
        /// </summary>
        private AccorpamentoPerRuoloPropInq _accorpamentoPerRuolo;

        [Category("Opzioni")]
        [DisplayName("Stampa MASTRI a ZERO")]
        [Description("Stampare i MASTRI senza importi caricati")]
        [PropertyOrder(1)]
        public bool MastriAZero
        {
            get => _mastriAZero;
            set => SetProperty(ref _mastriAZero, value, "MastriAZero");
        }

        [Category("Opzioni")]
        [DisplayName("Stampa CONTI a ZERO")]
        [Description("Stampare i conti senza importi caricati")]
        [PropertyOrder(2)]
        public bool ContiAZero
        {
            get => _contiAZero;
            set => SetProperty(ref _contiAZero, value, "ContiAZero");
        }

        [Category("Opzioni")]
        [DisplayName("Stampa CONTI")]
        [Description("Stampare i conti")]
        [PropertyOrder(3)]
        public bool StampaConti
        {
            get => _stampaConti;
            set => SetProperty(ref _stampaConti, value, "StampaConti");
        }

        [Category("Opzioni")]
        [DisplayName("Dettaglio spese personali")]
        [Description("Stampare il dettaglio delle spese personali")]
        [PropertyOrder(4)]
        public bool DettaglioPersonali
        {
            get => _dettaglioPersonali;
            set => SetProperty(ref _dettaglioPersonali, value, "DettaglioPersonali");
        }

        [Category("Ruoli")]
        [DisplayName("Filtro per ruolo")]
        [PropertyOrder(3)]
        [Description("Visualizza solo i ruoli selezionati")]
        public AccorpamentoPerRuoloPropInq AccorpamentoPerRuolo
        {
            get => _accorpamentoPerRuolo;
            // The change name passed here is FiltroRuolo, not the property's own name, unlike the
            // other four setters.
            set => SetProperty(ref _accorpamentoPerRuolo, value, "FiltroRuolo");
        }
    }
}
