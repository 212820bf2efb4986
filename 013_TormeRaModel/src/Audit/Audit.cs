/*
 * Stores one audit header row for each audited update or delete. AuditedEntity.UpdateAudit fills
 * in the object key, user, local time, operation and table name. It then attaches one
 * AuditModifica per changed field through Modifiche. Being an XPLiteObject, it carries no
 * optimistic-lock column.
 */
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using System.Drawing;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Audit
{
public  class Audit
			:XPLiteObject
	{
		public Audit(Session session)
			: base(session)
		{
		}

		private int _id;
		/// <summary>
		/// ID
		/// </summary>
		[Key(true), DisplayName("Id")]
		 public  int Id
		{
			get { return _id; }
			set { SetPropertyValue("Id", ref _id, value); }
		}

		private string _objectId;
		/// <summary>
		/// Held as text because AuditedEntity is generic over its key type and writes Id.ToString()
		/// here.
		/// </summary>
		[Size(400), DisplayName("ObjectId")]
		public  string ObjectId
		{
			get { return _objectId; }
			set { SetPropertyValue("ObjectId", ref _objectId, value); }
		}

		private string _username;
		[Size(400), DisplayName("Username")]
		public  string Username
		{
			get { return _username; }
			set { SetPropertyValue("Username", ref _username, value); }
		}

		private DateTime _data;
		[DisplayName("Data")]
		public  DateTime Data
		{
			get { return _data; }
			set { SetPropertyValue("Data", ref _data, value); }
		}

		private AuditOperazione _operazione;
		[DisplayName("Operazione")]
		public  AuditOperazione Operazione
		{
			get { return _operazione; }
			set { SetPropertyValue("Operazione", ref _operazione, value); }
		}

		private string _tabella;
		[Size(400), DisplayName("Tabella")]
		public  string Tabella
		{
			get { return _tabella; }
			set { SetPropertyValue("Tabella", ref _tabella, value); }
		}

		[Aggregated, Association(@"Audit-AuditModifica")]
		public XPCollection<AuditModifica> Modifiche
		{
			get { return GetCollection<AuditModifica>("Modifiche"); }
		}
	}
}
