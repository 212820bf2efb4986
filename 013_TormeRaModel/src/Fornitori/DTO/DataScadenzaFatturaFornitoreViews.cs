/*
 * Finds, for each supplier, the date of its most recent invoice. SelectQuery supplies SQL that
 * groups Fattura rows by Fornitore. DataScadenzaFatturaFornitoreQueryView receives each result
 * row, and the DTOViewBL constructor copies that row into a plain object that holds no session.
 */
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Fornitori.DTO
{
    public class DataScadenzaFatturaFornitoreViewUtils
    {
        public static string SelectQuery()
        {
            // The query yields one row per supplier that has at least one invoice, which is why
            // Fornitore can act as the key, and suppliers without invoices are absent. NOLOCK
            // reads without waiting on locks, so uncommitted rows may be counted.
            return "" +
                    @"
                  	SELECT 
                            Fatt.Fornitore
                            , max(Fatt.DataFattura) as MaxDataFattura 
		            FROM	Fattura Fatt   with (nolock)                   
	                group by Fatt.Fornitore";
        }
    }
    [NonPersistent]
    public class DataScadenzaFatturaFornitoreQueryView  : XPLiteObject
    {
        public DataScadenzaFatturaFornitoreQueryView(Session session) : base(session) { }

        [Key]
        public Guid Fornitore { get; set; }
        public DateTime MaxDataFattura { get; set; }
    }

    public class DataScadenzaFatturaFornitoreView  
    {
        #region Costruttori
        public DataScadenzaFatturaFornitoreView() { } 
#endregion

        [Key]
        public Guid Fornitore { get; set; }
        public DateTime MaxDataFattura { get; set; }
    }
    public class DataScadenzaFatturaFornitoreDTOViewBL : DataScadenzaFatturaFornitoreView  
    {
        #region Costruttori
        public DataScadenzaFatturaFornitoreDTOViewBL() : base() { }
        
        //DAL
        public DataScadenzaFatturaFornitoreDTOViewBL(DataScadenzaFatturaFornitoreQueryView item)
        {
            this.Fornitore = item.Fornitore;
            this.MaxDataFattura = item.MaxDataFattura;
        }
        #endregion

    }


}
