/*
 * Extends AuditedEntity with an int OldId and a string SOldId. Both go through SetPropertyValue,
 * so their changes reach OnChanged and are audited like any other property not on a skip list.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.Audit
{
	public abstract class ConvertedAuditedEntity<TKeyType>
	:AuditedEntity<TKeyType>
	{
		#region .ctor
		protected ConvertedAuditedEntity()
		{
		}
		protected ConvertedAuditedEntity(Session session) : base(session)
		{
		}
		#endregion

		private int _oldId;
		[DisplayName("OldId")]
		public int OldId
		{
			get => (_oldId);
			set => SetPropertyValue<int>(
				nameof(OldId),
				ref _oldId,
				value);
		}

		private string _sOldId;
		[DisplayName("SOldId")]
		public string SOldId
		{
			get => (_sOldId);
			set => SetPropertyValue<string>(
				nameof(SOldId),
				ref _sOldId,
				value);
		}
	}
}
