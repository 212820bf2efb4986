/*
 * Persistent XPO row that ties one Spesa to one Pagamento with the amount paid against it, and
 * owns a collection of RipartizionePagamentoSpesa rows; PagamentoSpesaValidator is attached
 * through the Validator attribute.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Spese
{
    [Validator(typeof(PagamentoSpesaValidator))]
    public class PagamentoSpesa : ConvertedEntity<Guid>
    {
        private Spesa _spesa;
        private decimal _importo;
        private TormeRa.Model.Pagamenti.Pagamento _pagamento;

        public PagamentoSpesa() : base() { }

        public PagamentoSpesa(Session session) : base(session) { }


        [Association("Spesa-PagamentoSpesa"), DisplayName("Spesa")]
        public Spesa Spesa
        {
            get { return _spesa; }
            set { SetPropertyValue(nameof(Spesa), ref _spesa, value); }
        }

        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }

        [Association("Pagamento-PagamentoSpesa"), DisplayName("Pagamento")]
        public TormeRa.Model.Pagamenti.Pagamento Pagamento
        {
            get { return _pagamento; }
            set { SetPropertyValue(nameof(Pagamento), ref _pagamento, value); }
        }

        /// <summary>
        /// Aggregated together with DeleteOnRemove makes the Ripartizioni owned by this row: an
        /// item removed from the collection is deleted, not just unlinked.
        /// </summary>
        [Aggregated, 
         Association("PagamentoSpesa-RipartizionePagamentoSpesa"),
         DeleteOnRemove]
        public XPCollection<RipartizionePagamentoSpesa> Ripartizioni
        {
            // The string passed to GetCollection must equal the property name, so renaming the
            // property means changing this string too.
            get { return GetCollection<RipartizionePagamentoSpesa>("Ripartizioni"); }
        }

    }
}
