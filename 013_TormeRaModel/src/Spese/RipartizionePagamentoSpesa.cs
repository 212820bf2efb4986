/*
 * Persists one share of a spesa payment assigned to a Gestione: an Importo linked through XPO
 * associations to its parent PagamentoSpesa and to a Gestione. The Validator attribute ties the
 * class to RipartizionePagamentoSpesaValidator, and every setter goes through SetPropertyValue so
 * XPO sees the change.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Spese
{
    #region DevExpress.Xpo.v17.1
    [Validator(typeof(RipartizionePagamentoSpesaValidator))]
    public class RipartizionePagamentoSpesa : ConvertedEntity<Guid>
    {
        private PagamentoSpesa _pagamento;
        private Gestione _gestione;
        private decimal _importo;

        public RipartizionePagamentoSpesa() : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or move it to the Initialize method.
        }
        /// <summary>
        /// Creates a new share bound to the given XPO Session.
        /// </summary>
        public RipartizionePagamentoSpesa(Session session) : base(session)
        {
        }

        /// <summary>
        /// The association name must match the one on the PagamentoSpesa collection side so XPO
        /// pairs both ends of the relation.
        /// </summary>
        [Association("PagamentoSpesa-RipartizionePagamentoSpesa")]
        [DisplayName("Pagamento")]
        public PagamentoSpesa Pagamento
        {
            get { return _pagamento; }
            set { SetPropertyValue(nameof(Pagamento), ref _pagamento, value); }
        }

        [Association("Gestione-RipartizionePagamentoSpesa")]
        [DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
        }

        /// <summary>
        /// PagamentoSpesaValidator sums this value over all shares and compares it with the
        /// payment's Importo.
        /// </summary>
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }
    }
    #endregion
}
