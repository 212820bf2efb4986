/*
 * Finds, for each supplier, the latest invoice date recorded on its manual expenses in
 * SpesaManualeFornitore. It returns SQL text, a session-bound row class for the result, and a
 * plain copy made from a row.
 */
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Fornitori.DTO
{
    public class DataScadenzaSpesaFornitoreViewUtils
    {
        public static string SelectQuery()
        {
            // Grouping by Fornitore gives one row per supplier that has manual expenses, which
            // matches the [Key] on Fornitore; suppliers without any are not returned.
            return   @"
                  	SELECT 
                            SMF.Fornitore
                            , max(SMF.DataFattura) as MaxDataFattura 
		            FROM	SpesaManualeFornitore SMF   with (nolock)                   
	                group by SMF.Fornitore";
        }
        
    }

    [NonPersistent]
    public class DataScadenzaSpesaFornitoreQueryView  : XPLiteObject
    {
        public DataScadenzaSpesaFornitoreQueryView(Session session) : base(session) { }

        [Key]
        public Guid Fornitore { get; set; }
        public DateTime MaxDataFattura { get; set; }
    }

    public class DataScadenzaSpesaFornitoreView  
    {
        #region Costruttori
        public DataScadenzaSpesaFornitoreView() { } 
#endregion

        [Key]
        public Guid Fornitore { get; set; }
        public DateTime MaxDataFattura { get; set; }
    }
    public class DataScadenzaSpesaFornitoreDTOViewBL : DataScadenzaSpesaFornitoreView  
    {
        #region Costruttori
        public DataScadenzaSpesaFornitoreDTOViewBL() : base() { }
        
        //DAL
        public DataScadenzaSpesaFornitoreDTOViewBL(DataScadenzaSpesaFornitoreQueryView item)
        {
            // Both values are value types copied into this object, so it keeps no reference to the
            // row or its session.
            this.Fornitore = item.Fornitore;
            this.MaxDataFattura = item.MaxDataFattura;
        }
        #endregion

    }


}
