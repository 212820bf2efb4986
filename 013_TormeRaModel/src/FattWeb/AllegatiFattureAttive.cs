/*
 * XPO entity mapped to table CHA_AllegatiFattureAttive with two string columns, Documento and
 * FatturaAttiva. Setters go through SetPropertyValue, so XPO sees each change instead of a bare
 * field write.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.FattWeb
{
    [Persistent("CHA_AllegatiFattureAttive")]
    public class AllegatiFattureAttive: TormeRa.Common.TrackedEntity<System.Guid>
    {
        /// <summary>
        /// Id.ToString() gives the hyphenated Guid form of 32 hex digits plus 4 hyphens, which is
        /// why this column and the other two are 36 wide.
        /// </summary>
        [DbType("nvarchar(36)")]
        [DisplayName("GuidKey")]
        public string GuidKey => Id.ToString();

        private string _documento;
        [DbType("nvarchar(36)")]
        [DisplayName("Documento")]
        public string Documento
        {
            get { return _documento; }
            set { SetPropertyValue(nameof(Documento), ref _documento, value); }
        }

        private string _fatturaAttiva;
        [DbType("nvarchar(36)")]
        [DisplayName("FatturaAttiva")]
        public string FatturaAttiva
        {
            get { return _fatturaAttiva; }
            set { SetPropertyValue(nameof(FatturaAttiva), ref _fatturaAttiva, value); }
        }

        #region COSTRUTTORI
        public AllegatiFattureAttive()
        {
        }
        public AllegatiFattureAttive(Session session)
            : base(session)
        {
        }
        #endregion
    }
}
