/*
 * Base for tracked entities that adds two persisted fields, the integer OldId and the string
 * SOldId. Both are set through SetPropertyValue, so each assignment raises XPO's change
 * notification and passes through Entity's change tracking like any other property.
 */
using DevExpress.Xpo;

namespace TormeRa.Common
{
    public abstract class ConvertedEntity<TKeyType> : TrackedEntity<TKeyType>
    {
        private int _oldId;
        private string _sOldId;

        protected ConvertedEntity()
            : base()
        {
        }

        protected ConvertedEntity(Session session)
            : base(session)
        {
        }

        [DisplayName("OldId")]
        public int OldId
        {
            get
            {
                return _oldId;
            }
            set
            {
                SetPropertyValue<int>("OldId", ref _oldId, value);
            }
        }

        [DisplayName("SOldId")]
        public string SOldId
        {
            get
            {
                return _sOldId;
            }
            set
            {
                SetPropertyValue<string>("SOldId", ref _sOldId, value);
            }
        }
    }
}
