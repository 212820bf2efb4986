/*
 * Finds, for each supplier, the date of the latest payment made against any of its invoices. It
 * uses the same three steps as the invoice and expense views: SQL text, a session-bound row class,
 * and a plain copy built from a row.
 */
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Fornitori.DTO
{
    public class DataScadenzaPagamentoFornitoreViewUtils
    {
        public static string SelectQuery()
        {
            // The joins go from Fattura to ScadenzaFattura to PagamentoScadenzaFattura to
            // Pagamento, and all are inner joins, so only suppliers with at least one linked
            // payment appear. The maximum DataPagamento is aliased MaxDataFattura so that it fills
            // the same-named property of the row class. A payment linked to several due dates is
            // counted more than once, but the maximum does not change.
            return "" +
                    @"
                  	SELECT 
                            fat.Fornitore
                            , max(pag.DataPagamento) as MaxDataFattura 
	                FROM [dbo].[Fattura] fat						with (nolock)
	                INNER JOIN [dbo].[ScadenzaFattura] scadFat		with (nolock) 	on fat.Id = scadFat.Fattura
	                INNER JOIN [dbo].[PagamentoScadenzaFattura] psf	with (nolock)	on psf.Scadenza = scadFat.Id
	                INNER JOIN [dbo].[Pagamento] pag				with (nolock)	on pag.Id = psf.Pagamento
	                group by fat.Fornitore";
        }
    }
    [NonPersistent]
    public class DataScadenzaPagamentoFornitoreQueryView  : XPLiteObject
    {
        public DataScadenzaPagamentoFornitoreQueryView(Session session) : base(session) { }

        [Key]
        public Guid Fornitore { get; set; }
        public DateTime MaxDataFattura { get; set; }
    }

    public class DataScadenzaPagamentoFornitoreView  
    {
        #region Costruttori
        public DataScadenzaPagamentoFornitoreView() { } 
#endregion

        [Key]
        public Guid Fornitore { get; set; }
        public DateTime MaxDataFattura { get; set; }
    }
    public class DataScadenzaPagamentoFornitoreDTOViewBL : DataScadenzaPagamentoFornitoreView  
    {
        #region Costruttori
        public DataScadenzaPagamentoFornitoreDTOViewBL() : base() { }
        
        //DAL
        public DataScadenzaPagamentoFornitoreDTOViewBL(DataScadenzaPagamentoFornitoreQueryView item)
        {
            this.Fornitore = item.Fornitore;
            this.MaxDataFattura = item.MaxDataFattura;
        }
        #endregion

    }


}
