/*
 * Persists, in table CHA_ScadenzaPagamento, a payment line. It can point at a
 * ScadenzaPagamentoPassiva, a CHAModelloF24, a CHADistintaBonifico and a CHAPagamento. It also
 * carries a tax code, an F24 payment type, four decimal amounts, a year, three flags and a textual
 * due value. No property is derived from another, and every setter goes through SetPropertyValue
 * so the owning session tracks changes. Validation rules come from CHAScadenzePagamentoValidator,
 * which the Validator attribute attaches.
 */
#region

using System;
using TormeRa.Common;
using TormeRa.Model.Pagamenti;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;

#endregion

namespace TormeRa.Model.FattWeb
{
    [Validator(typeof(CHAScadenzePagamentoValidator))]
    [Persistent("CHA_ScadenzaPagamento")]
    public class CHAScadenzaPagamento : TrackedEntity<Guid>
    {
        /// <summary>
        /// All four references start null and nothing here forces any of them to be set, so callers
        /// must handle any combination of them being absent.
        /// </summary>
        private ScadenzaPagamentoPassiva _scadenzapagamentopassiva;
        [DisplayName("ScadenzaPagamentoPassiva")]
        public ScadenzaPagamentoPassiva ScadenzaPagamentoPassiva { get => _scadenzapagamentopassiva; set => SetPropertyValue("ScadenzaPagamentoPassiva", ref _scadenzapagamentopassiva, value); }

        private CHAModelloF24 _modelloF24;
        [DisplayName("ModelloF24")]
        public CHAModelloF24 ModelloF24 { get => _modelloF24; set => SetPropertyValue("ModelloF24", ref _modelloF24, value); }

        private CHADistintaBonifico _distintabonifico;
        [DisplayName("Distintabonifico")]
        public CHADistintaBonifico DistintaBonifico { get => _distintabonifico; set => SetPropertyValue("DistintaBonifico", ref _distintabonifico, value); }

        private CHAPagamento _pagamento;
        [DisplayName("Pagamento")]
        public CHAPagamento Pagamento { get => _pagamento; set => SetPropertyValue("Pagamento", ref _pagamento, value); }

        private string _codiceTributo;
        [DisplayName("CodiceTributo")]
        public string CodiceTributo { get => _codiceTributo; set => SetPropertyValue("CodiceTributo", ref _codiceTributo, value); }
        
        private TipoVersamentoF24 _tipoversamento;
        [DisplayName("TipoVersamento")]
        public TipoVersamentoF24 TipoVersamento { get => _tipoversamento; set => SetPropertyValue("TipoVersamento", ref _tipoversamento, value); }

        /// <summary>
        /// The four decimal amounts start at 0 and are independent: nothing here keeps any of them
        /// in step with another or requires them to be non-negative.
        /// </summary>
        private decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo { get => _importo; set => SetPropertyValue("Importo", ref _importo, value); }

        private decimal _importoRitenute;
        [DisplayName("ImportoRitenute")]
        public decimal ImportoRitenute { get => _importoRitenute; set => SetPropertyValue("ImportoRitenute", ref _importoRitenute, value); }

        private decimal _pagamentoScadenza;
        [DisplayName("PagamentoScadenza")]
        public decimal PagamentoScadenza { get => _pagamentoScadenza; set => SetPropertyValue("PagamentoScadenza", ref _pagamentoScadenza, value); }

        private decimal _pagamentoRitenute;
        [DisplayName("PagamentoRitenute")]
        public decimal PagamentoRitenuta { get => _pagamentoRitenute; set => SetPropertyValue("PagamentoRitenute", ref _pagamentoRitenute, value); }


        /// <summary>
        /// Anno is 0 until it is assigned, so a record that was never given a year reads as year 0.
        /// </summary>
        private int _anno;
        [DisplayName("Anno")]
        public int Anno { get => _anno; set => SetPropertyValue("Anno", ref _anno, value); }

        /// <summary>
        /// The three flags default to false and are stored independently; no combination of them is
        /// rejected here.
        /// </summary>
        private bool _inritardo;
        [DisplayName("InRitardo")]
        public bool InRitardo { get => _inritardo; set => SetPropertyValue("InRitardo", ref _inritardo, value); }

        private bool _utilizzacredito;
        [DisplayName("UtilizzaCredito")]
        public bool UtilizzaCredito { get => _utilizzacredito; set => SetPropertyValue("UtilizzaCredito", ref _utilizzacredito, value); }

        private bool _eccesso;
        [DisplayName("Eccesso")]
        public bool Eccesso { get => _eccesso; set => SetPropertyValue("Eccesso", ref _eccesso, value); }

        /// <summary>
        /// Scadenza is free text, not a DateTime, so sorting or comparing it follows string order;
        /// for example, "10" sorts before "9".
        /// </summary>
        private string _scadenza;
        [DisplayName("Scadenza")]
        public string Scadenza { get => _scadenza; set => SetPropertyValue("Scadenza", ref _scadenza, value); }

        /// <summary>
        /// Returns the inherited Id in the Guid's default string form: 32 hex digits in five groups
        /// separated by hyphens.
        /// </summary>
        public string GuidKey => Id.ToString();
        public CHAScadenzaPagamento()
        { }
        public CHAScadenzaPagamento(Session session)
            : base(session)
        { }
    }
}
