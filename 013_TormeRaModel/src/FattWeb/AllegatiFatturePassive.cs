/*
 * XPO entity mapped to table CHA_AllegatiFatturePassive and keyed by the inherited Guid Id. It
 * holds a Documento string, a FatturaPassiva string and a DocumentoFattura flag, and each setter
 * routes through SetPropertyValue so XPO registers the change.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.FattWeb
{
    [Persistent("CHA_AllegatiFatturePassive")]
    public class AllegatiFatturePassive: TormeRa.Common.TrackedEntity<System.Guid>
    {
        [DbType("nvarchar(36)")]
        [DisplayName("GuidKey")]
        public string GuidKey => Id.ToString();

        /// <summary>
        /// Plain bool, so a stored row always reads true or false and there is no unset state.
        /// </summary>
        private bool _documentoFattura;
        [DisplayName("DocumentoFattura")]
        public bool DocumentoFattura
        {
            get { return _documentoFattura; }
            set { SetPropertyValue(nameof(DocumentoFattura), ref _documentoFattura, value); }
        }

        /// <summary>
        /// Unlike the attive entity, these strings have no DbType, so XPO applies its default
        /// string mapping.
        /// </summary>
        private string _documento;
        [DisplayName("Documento")]
        public string Documento
        {
            get { return _documento; }
            set { SetPropertyValue(nameof(Documento), ref _documento, value); }
        }

        private string _fatturaPassiva;
        [DisplayName("FatturaPassiva")]
        public string FatturaPassiva
        {
            get { return _fatturaPassiva; }
            set { SetPropertyValue(nameof(FatturaPassiva), ref _fatturaPassiva, value); }
        }

        #region COSTRUTTORI
        public AllegatiFatturePassive()
        {
        }
        public AllegatiFatturePassive(Session session)
            : base(session)
        {
        }
        #endregion
    }
}
