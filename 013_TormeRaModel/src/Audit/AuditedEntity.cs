/*
 * Records field-level history for persistent entities. OnChanged buffers each changed property as
 * a Change in _changes. OnSaving turns the buffer into one Update Audit with an AuditModifica per
 * entry when an existing object is saved, and OnDeleting does the same with Delete. Saving a new
 * object discards the buffer, so inserts produce no audit row.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Audit
{
	public abstract class AuditedEntity<TKeyType>
	:TrackedEntity<TKeyType>
	{
		private readonly List<Change> _changes = new List<Change>();
		/// <summary>
		/// Compared ignoring case, so a property named "Id" or "Updated" is skipped as well.
		/// </summary>
		private readonly string[] _commonPropertiesToSkip = new string[] { "ID", "OPTIMISTICLOCKFIELD", "CREATED", "CREATEDBY", "UPDATED", "UPDATEDBY", "OPTIMISTICLOCKFIELDINDATALAYER" };

		protected AuditedEntity()
		{
		}

		protected AuditedEntity(Session session) : base(session)
		{
		}

		private void UpdateAudit(AuditOperazione act)
		{
			var log = new Audit(Session)
			{
				ObjectId = this.Id.ToString(),
				Operazione = act,
				Data = System.DateTime.Now,
				Tabella = this.ClassInfo.TableName,
				Username = TrackingSettings.CurrentUser,
			};

			foreach (var ch in _changes)
			{
				var auditMod = new AuditModifica(Session)
				{
					Audit = log,
					Campo = ch.Campo,
					ValorePrecedente = ch.ValorePrecedente,
					Valore = ch.Valore
				};

				auditMod.Save();
			}

			log.Save();
			// Clearing keeps changes already written from being logged again at the next save.
			_changes.Clear();
		}

		protected override void OnSaving()
		{
			base.OnSaving();

			var isNewObject = this.Session.IsNewObject(this);
			if (!isNewObject)
			{
				UpdateAudit(AuditOperazione.Update);
			}
			else
			{
				// Values set while building a new object are dropped, so they do not show up in
				// the object's first Update audit.
				_changes.Clear();
			}
		}

		protected override void OnDeleting()
		{
			base.OnDeleting();
			UpdateAudit(AuditOperazione.Delete);
		}

		/// <summary>
		/// Override to add property names that OnChanged must not record; they are matched ignoring
		/// case, like the common list.
		/// </summary>
		protected virtual string[] CustomPropertiesToSkip()
		{
			return new string[] { };
		}


		protected override void OnChanged(string propertyName, object oldValue, object newValue)
		{
			base.OnChanged(propertyName, oldValue, newValue);

			// evita di salvare le modifiche per le proprietà avanzate
			if (_commonPropertiesToSkip.Any(p => p.Equals(propertyName, System.StringComparison.InvariantCultureIgnoreCase)))
			{
				return;
			}

			// evita di salvare le modifiche per le proprietà avanzate
			if (CustomPropertiesToSkip().Any(p => p.Equals(propertyName, System.StringComparison.InvariantCultureIgnoreCase)))
			{
				return;
			}

			// For example, a property going from null to "abc" yields Campo with the property
			// name, ValorePrecedente "<NULL>" and Valore "abc", each passed through SafeLeft(400)
			// to match the Size(400) columns.
			var change = new Change
			{
				Campo = propertyName.SafeLeft(400),
				ValorePrecedente = oldValue == null ? "<NULL>" : oldValue.ToString().SafeLeft(400),
				Valore = newValue == null ? "<NULL>" : newValue.ToString().SafeLeft(400)
			};

			_changes.Add(change);
		}

		struct Change
		{
			public string Campo;
			public string ValorePrecedente;
			public string Valore;
		}
	}
}
