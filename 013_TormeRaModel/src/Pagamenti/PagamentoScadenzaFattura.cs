/*
 * Persists one link between a Pagamento and a ScadenzaFattura as an XPO entity with a Guid key,
 * recording the amount, a withholding amount and the F24 reference month and year. Each property
 * writes through SetPropertyValue, so XPO tracks the change, and the validator is attached to the
 * class through an attribute.
 */
using TormeRa.Common;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Pagamenti
{
    /// <summary>
    /// Declares no rules, so any instance it checks passes.
    /// </summary>
    public class PagamentoScadenzaFatturaValidator : AbstractValidator<PagamentoScadenzaFattura>
    {
        public PagamentoScadenzaFatturaValidator()
        {
        }
    }

    /// <summary>
    /// Binds the validator to this type for FluentValidation's attribute-based lookup.
    /// </summary>
    [Validator(typeof(PagamentoScadenzaFatturaValidator))]
    public class PagamentoScadenzaFattura : ConvertedEntity<Guid>
    {
        private Pagamento _pagamento;
        private ScadenzaFattura _scadenza;
        private decimal _importo;
        private decimal _importoRitenute;
        private int _meseRiferimentoF24;
        private int _annoRiferimentoF24;

        public PagamentoScadenzaFattura() : base() { }
        /// <summary>
        /// XPO uses this Session overload to create instances inside a given session.
        /// </summary>
        public PagamentoScadenzaFattura(Session session) : base(session) { }

        /// <summary>
        /// Associazione a Pagamento
        /// </summary>
        [Association("Pagamento-PagamentoScadenzaFattura"), DisplayName("Pagamento")]
        public Pagamento Pagamento
        {
            get { return _pagamento; }
            // The string passed must equal the property name, or change notification reports the
            // wrong property.
            set { SetPropertyValue("Pagamento", ref _pagamento, value); }
        }

        /// <summary>
        /// Associazione a ScadenzaFattura
        /// </summary>
        [Association("ScadenzaFattura-PagamentoScadenzaFattura"), DisplayName("Scadenza")]
        public ScadenzaFattura Scadenza
        {
            get { return _scadenza; }
            // The association name has to match the one declared on the ScadenzaFattura side for
            // XPO to pair both ends.
            set { SetPropertyValue("Scadenza", ref _scadenza, value); }
        }

        /// <summary>
        /// Importo | Decimal
        /// </summary>
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        /// <summary>
        /// ImportoRitenute | Decimal
        /// </summary>
        [DisplayName("ImportoRitenute")]
        public decimal ImportoRitenute
        {
            get { return _importoRitenute; }
            // Kept apart from Importo; nothing here relates or limits the two amounts.
            set { SetPropertyValue("ImportoRitenute", ref _importoRitenute, value); }
        }

        /// <summary>
        /// MeseRiferimentoF24 | int
        /// </summary>
        [System.ComponentModel.DisplayName("MeseRiferimentoF24")]
        public int MeseRiferimentoF24
        {
            get { return _meseRiferimentoF24; }
            // Stored as a plain int with no range check, so any month value is accepted.
            set { SetPropertyValue("MeseRiferimentoF24", ref _meseRiferimentoF24, value); }
        }

        /// <summary>
        /// AnnoRiferimentoF24 | int
        /// </summary>
        [System.ComponentModel.DisplayName("AnnoRiferimentoF24")]
        public int AnnoRiferimentoF24
        {
            get { return _annoRiferimentoF24; }
            set { SetPropertyValue("AnnoRiferimentoF24", ref _annoRiferimentoF24, value); }
        }
    }
}
