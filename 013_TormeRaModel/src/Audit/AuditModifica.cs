/*
 * Holds one changed field of an audited save or delete: its name and its previous and new values,
 * all as text. When AuditedEntity writes a row, "<NULL>" stands for a null value. Each row points
 * back to its Audit header.
 */
using DevExpress.Xpo;
using System.ComponentModel;
using System.Drawing;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Audit
{
public class AuditModifica
			:XPLiteObject
	{
		public AuditModifica(Session session)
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

		private string _campo;
		[Size(400), DisplayName("Campo")]
		public  string Campo
		{
			get { return _campo; }
			set { SetPropertyValue("Campo", ref _campo, value); }
		}

		private string _valorePrecedente;
		[Size(400), DisplayName("ValorePrecedente")]
		public  string ValorePrecedente
		{
			get { return _valorePrecedente; }
			set { SetPropertyValue("ValorePrecedente", ref _valorePrecedente, value); }
		}

		private string _valore;
		[Size(400), DisplayName("Valore")]
		public  string Valore
		{
			get { return _valore; }
			set { SetPropertyValue("Valore", ref _valore, value); }
		}

		private Audit _Audit;
		/// <summary>
		/// The association name must equal the one on Audit.Modifiche so XPO pairs this reference
		/// with that collection, and setting it puts the row into the header's Modifiche.
		/// </summary>
		[Association(@"Audit-AuditModifica"), DevExpress.Xpo.DisplayName("Audit")]
		public Audit Audit
		{
			get { return _Audit; }
			set { SetPropertyValue("Audit", ref _Audit, value); }
		}
	}
}
