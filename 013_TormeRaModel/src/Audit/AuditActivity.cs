/*
 * Persists a flat activity row: object key as text, user, timestamp, an AuditActivityOperation
 * value and table name. It mirrors Audit column for column except for the operation type. It has
 * no child collection, so no per-field old and new values can be attached to it.
 */
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using System.Drawing;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Audit
{
public  class AuditActivity
			:XPLiteObject
	{
		public AuditActivity(Session session)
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
		/// Size(400) sets the column length for this and the other string columns.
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

		private AuditActivityOperation _operazione;
		[DisplayName("Operazione")]
		public  AuditActivityOperation Operazione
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
	}
}
