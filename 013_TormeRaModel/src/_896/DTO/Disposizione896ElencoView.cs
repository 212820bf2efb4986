/*
 * Loads a flat list of disposizioni for a set of Invio896 ids. SelectQuery produces the SQL, its
 * result rows map onto the non-persistent Disposizione896ElencoQueryView, and
 * Disposizione896ElencoDTOViewBL copies each row into a plain view object free of any XPO session.
 */
using System;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using TormeRa.Common;
using TormeRa.Common.Utils;
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Documenti;
using System.Diagnostics.Eventing.Reader;
using TormeRa.Model.TD896;

namespace TormeRa.Model._896.DTO
{
    public class Disposizione896ElencoViewUtils
    {
        /// <summary>
        /// queryIds is inserted as given inside IN ( ... ), so it must already be a SQL list of one
        /// or more ids; an empty string yields "IN ()", which SQL Server rejects. The LEFT JOIN
        /// keeps disposizioni that have no Soggetto, giving them a NULL SoggettoDenominazione, and
        /// the nolock hints read without waiting on other transactions' locks.
        /// </summary>
        public static string SelectQuery(string queryIds)
        {
            return "\r\n        SELECT\tD.Id\r\n\t\t        ,S.Denominazione as SoggettoDenominazione\r\n\t\t        ,D.DescrizioneDelDebito                    \r\n\t\t        ,D.DataScadenza     \r\n\t\t        ,D.Importo\r\n\t\t        ,D.Stato        \r\n                ,D.Invio896\r\n        FROM\t[dbo].[Disposizione896] D           with (nolock)          \r\n\t\tLEFT JOIN [dbo].[Soggetto] S with (nolock) ON S.Id = D.Soggetto\r\n        WHERE D.Invio896 in (" + queryIds + ")";
        }
    }

    /// <summary>
    /// NonPersistent, so XPO creates no table for it; its property names match the query's column
    /// aliases.
    /// </summary>
    [NonPersistent]
    public class Disposizione896ElencoQueryView : XPLiteObject
    {
        public Disposizione896ElencoQueryView(Session session) : base(session) { }
        [Key]
        public Guid Id { get; set; }
        public string SoggettoDenominazione { get; set; }
        public string DescrizioneDelDebito { get; set; }
        public DateTime DataScadenza { get; set; }
        public decimal Importo { get; set; }
        public Stato896 Stato { get; set; }
        public Guid Invio896 { get; set; }
    }

    public class Disposizione896ElencoView
    {
        [Key]
        public Guid Id { get; set; }
        public string SoggettoDenominazione { get; set; }
        public string DescrizioneDelDebito { get; set; }
        public DateTime DataScadenza { get; set; }
        public decimal Importo { get; set; }
        public Stato896 Stato { get; set; }
        public Guid Invio896 { get; set; }
    }

    public class Disposizione896ElencoDTOViewBL : Disposizione896ElencoView
    {
        public Disposizione896ElencoDTOViewBL()
        {

        }

        /// <summary>
        /// Copies every column field by field, so the result holds no reference to the XPO object
        /// or its session.
        /// </summary>
        public Disposizione896ElencoDTOViewBL(Disposizione896ElencoQueryView item)
        {
            this.Id = item.Id;
            this.SoggettoDenominazione = item.SoggettoDenominazione;
            this.DescrizioneDelDebito = item.DescrizioneDelDebito;
            this.DataScadenza = item.DataScadenza;
            this.Importo = item.Importo;
            this.Stato = item.Stato;
            this.Invio896 = item.Invio896;
        }
    }
}
