/*
 * Stores a building's fund and its flags, and reaches every record that moves money through it:
 * movements, deposits, payments, F24 forms and collection lists. CalcolaSaldo is the only logic
 * here. It filters the loaded movement, deposit and payment collections by date and totals them
 * into the two sides of a Saldo. Nothing is written back, so a balance is always computed fresh
 * from the related rows and never stored on the fund. The boolean flags are plain stored values,
 * and no code here acts on them.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Pagamenti.F24;

namespace TormeRa.Model.Condomini.Fondi
{
    /// <summary>
    /// A fund of a building: a bank account's fund, the tax-credit and excess-F24 funds, reserve
    /// funds and other treasuries. Deposits and movements in Avere raise its balance, payments and
    /// movements in Dare lower it.
    /// </summary>
    public class Fondo : ConvertedEntity<Guid>
    {
        public Fondo() : base() { }
        public Fondo(Session session) : base(session) { }

        private Condominio _condominio;
        [Association("Condominio-Fondo")]
        public Condominio Condominio
        {
            get => _condominio;
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }

        private ContoCorrenteCondominio _contoCorrente;
        /// <summary>The bank account this fund stands for; null for funds with no account.</summary>
        [Association("ContoCorrenteCondominio-Fondo")]
        public ContoCorrenteCondominio ContoCorrente
        {
            get => _contoCorrente;
            set => SetPropertyValue(nameof(ContoCorrente), ref _contoCorrente, value);
        }

        private string _descrizione;
        [Size(400)]
        public string Descrizione
        {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }

        private string _tipologia;
        /// <summary>Free text kind, e.g. "Conto Corrente", "Erario", "FONDI DIVERSI".</summary>
        [Size(100)]
        public string Tipologia
        {
            get => _tipologia;
            set => SetPropertyValue(nameof(Tipologia), ref _tipologia, value);
        }

        /// <summary>
        /// Plain integer with a default of 0; nothing in this class reads it.
        /// </summary>
        private int _ordinamento;
        public int Ordinamento
        {
            get => _ordinamento;
            set => SetPropertyValue(nameof(Ordinamento), ref _ordinamento, value);
        }

        private bool _dettaglioPagamentiPatrimoniale;
        public bool DettaglioPagamentiPatrimoniale
        {
            get => _dettaglioPagamentiPatrimoniale;
            set => SetPropertyValue(nameof(DettaglioPagamentiPatrimoniale), ref _dettaglioPagamentiPatrimoniale, value);
        }

        private bool _dettaglioVersamentiPatrimoniale;
        public bool DettaglioVersamentiPatrimoniale
        {
            get => _dettaglioVersamentiPatrimoniale;
            set => SetPropertyValue(nameof(DettaglioVersamentiPatrimoniale), ref _dettaglioVersamentiPatrimoniale, value);
        }

        private bool _versamentiEccessoF24;
        /// <summary>Fund of the F24 payments made in excess for CodiceTributoF24.</summary>
        public bool VersamentiEccessoF24
        {
            get => _versamentiEccessoF24;
            set => SetPropertyValue(nameof(VersamentiEccessoF24), ref _versamentiEccessoF24, value);
        }

        private string _codiceTributoF24;
        /// <summary>
        /// Holds at most 10 characters.
        /// </summary>
        [Size(10)]
        public string CodiceTributoF24
        {
            get => _codiceTributoF24;
            set => SetPropertyValue(nameof(CodiceTributoF24), ref _codiceTributoF24, value);
        }

        private bool _creditoImposta;
        public bool CreditoImposta
        {
            get => _creditoImposta;
            set => SetPropertyValue(nameof(CreditoImposta), ref _creditoImposta, value);
        }

        private bool _fondoDiRiserva;
        public bool FondoDiRiserva
        {
            get => _fondoDiRiserva;
            set => SetPropertyValue(nameof(FondoDiRiserva), ref _fondoDiRiserva, value);
        }

        private bool _sospeso;
        public bool Sospeso
        {
            get => _sospeso;
            set => SetPropertyValue(nameof(Sospeso), ref _sospeso, value);
        }

        private bool _gestioneIncassi;
        /// <summary>Receipts on this fund go through the collection lists (DistintaGestioneIncassi).</summary>
        public bool GestioneIncassi
        {
            get => _gestioneIncassi;
            set => SetPropertyValue(nameof(GestioneIncassi), ref _gestioneIncassi, value);
        }

        private bool _webEnabled;
        public bool WebEnabled
        {
            get => _webEnabled;
            set => SetPropertyValue(nameof(WebEnabled), ref _webEnabled, value);
        }

        /// <summary>
        /// Each movement adds its Avere amount to one side of the balance and its Dare amount to
        /// the other, so a single movement can count on both sides.
        /// </summary>
        [Association("Fondo-Movimento")]
        public XPCollection<Movimento> Movimenti => GetCollection<Movimento>(nameof(Movimenti));

        /// <summary>
        /// In CalcolaSaldo, deposits are filtered by DataContabile and count at ImportoComplessivo.
        /// </summary>
        [Association("Fondo-Versamento")]
        public XPCollection<Versamento> Versamenti => GetCollection<Versamento>(nameof(Versamenti));

        /// <summary>
        /// In CalcolaSaldo, payments are filtered by DataPagamento and count at Importo.
        /// </summary>
        [Association("Fondo-Pagamento")]
        public XPCollection<Pagamento> Pagamenti => GetCollection<Pagamento>(nameof(Pagamenti));

        /// <summary>
        /// F24 forms and collection lists are linked to the fund but do not enter CalcolaSaldo.
        /// </summary>
        [Association("Fondo-ModelloF24")]
        public XPCollection<ModelloF24> ModelliF24 => GetCollection<ModelloF24>(nameof(ModelliF24));

        [Association("Fondo-DistintaGestioneIncassi")]
        public XPCollection<DistintaGestioneIncassi> DistinteGestioneIncassi => GetCollection<DistintaGestioneIncassi>(nameof(DistinteGestioneIncassi));

        /// <summary>
        /// Totals up to and including the given day: deposits and movements in Avere on one side,
        /// payments and movements in Dare on the other.
        /// </summary>
        public Saldo CalcolaSaldo(DateTime data)
        {
            // Any time of day is dropped and one day is added, and every filter below uses a
            // strict less-than against this limit. This keeps the whole requested day: a call at
            // 14:30 gives a limit of midnight at the start of the next day, so a movement at 23:59
            // of that day counts and one at 00:00 of the next day does not.
            var limite = data.Date.AddDays(1);
            // The two sides are returned separately, and the net figure is left to Saldo. An empty
            // collection adds 0 to its side. Movimenti is filtered twice, once for each side.
            return new Saldo
            {
                SaldoAvere = Movimenti.Where(m => m.Data < limite).Sum(m => m.Avere)
                             + Versamenti.Where(v => v.DataContabile < limite).Sum(v => v.ImportoComplessivo),
                SaldoDare = Movimenti.Where(m => m.Data < limite).Sum(m => m.Dare)
                            + Pagamenti.Where(p => p.DataPagamento < limite).Sum(p => p.Importo),
            };
        }
    }
}
