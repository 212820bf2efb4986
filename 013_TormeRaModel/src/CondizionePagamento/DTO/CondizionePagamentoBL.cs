/*
 * Builds a SQL query that lists payment conditions by id, loads each result row into a
 * non-persistent XPO object, and copies that object into a plain view model. SelectQuery supplies
 * the text. CondizionePagamentoElencoQueryView has property names that match the query's column
 * aliases, so rows can be loaded onto it. The CondizionePagamentoElencoDTOViewBL constructor then
 * copies the fields across and tidies the due-day summary.
 */
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.CondizionePagamento.DTO
{
    #region Utils

    public class CondizionePagamentoViewUtils
    {
        /// <summary>
        /// queryIds is pasted verbatim between the IN parentheses, so the caller must pass an
        /// already formatted comma-separated list of id literals.
        /// </summary>
        public static string SelectQuery(string queryIds)
        {
            // FOR XML PATH('') joins every GiorniScadenza, ordered by NumeroScadenza, each with a
            // trailing comma, for example "30,60,". STUFF with length 0 removes nothing. With no
            // schedule rows the value is NULL, which isnull turns into '-'. OUTER APPLY with count
            // keeps every condition and yields 0 when it has no suppliers or invoices.
            return @"
                   SELECT	 
                        CP.Id
                        ,CP.Descrizione
                        ,CP.RichiedeAssegno
                        ,CP.ScadenzeDaFineMese
                        ,CP.ScadenzePagate
						,isnull((SELECT Stuff((select convert(VARCHAR, scp.GiorniScadenza) + ','
															FROM  [dbo].ScadenzaCondizionePagamento scp	with (nolock)
															WHERE scp.CondizionePagamento = CP.Id
															order by scp.NumeroScadenza
															FOR XML PATH(''),TYPE).value('text()[1]','nvarchar(max)'),1,0,N'')), '-') AS RiassuntoScadenze
                        ,NFornitori.colNumeroFornitori
                        ,NFatture.colNumeroFatture
                        ,CP.ExStudio
                    FROM	[dbo].[CondizionePagamento] CP                         with (nolock)  
                    OUTER APPLY	(
		                SELECT	count(Id) as colNumeroFornitori 
		                FROM	Fornitore forn   with (nolock)                   
		                WHERE	forn.CondizionePagamento = CP.Id
	                ) NFornitori
                    OUTER APPLY	(
		                SELECT	count(Id) as colNumeroFatture 
		                FROM	Fattura fatt   with (nolock)                   
		                WHERE	fatt.CondizionePagamento = CP.Id
	                ) NFatture
                    WHERE CP.Id in (" + queryIds + ")";
        }
    }

    #endregion

    #region QueryView
     
    /// <summary>
    /// NonPersistent keeps XPO from mapping this class to a table, so it serves only as a target
    /// for the query rows above.
    /// </summary>
    [NonPersistent]
    public class CondizionePagamentoElencoQueryView : XPLiteObject
    {
        public CondizionePagamentoElencoQueryView(Session session) : base(session)
        {

        }

        [Key]
        public Guid Id { get; set; }
        public string Descrizione { get; set; }
        public bool? RichiedeAssegno { get; set; }
        public bool? ScadenzeDaFineMese { get; set; }
        public bool? ScadenzePagate { get; set; }
        public string RiassuntoScadenze { get; set; }

        public int? colNumeroFornitori { get; set; }
        public int? colNumeroFatture { get; set; }
        public string ExStudio { get; set; }
    }

    #endregion

    #region ViewModel

    public class CondizionePagamentoElencoView 
    {
        [Key]
        public Guid Id { get; set; }
        public string Descrizione { get; set; }
        public bool? RichiedeAssegno { get; set; }
        public bool? ScadenzeDaFineMese { get; set; }
        public bool? ScadenzePagate { get; set; }
        public string RiassuntoScadenze { get; set; }

        public int? colNumeroFornitori { get; set; }
        public int? colNumeroFatture { get; set; }
        public string ExStudio { get; set; }
    }

    #endregion

    #region Converters

    public class CondizionePagamentoElencoDTOViewBL : CondizionePagamentoElencoView
    {
        public CondizionePagamentoElencoDTOViewBL()
        {

        }

        public CondizionePagamentoElencoDTOViewBL(CondizionePagamentoElencoQueryView item)
        {
            Id = item.Id;
            Descrizione = item.Descrizione;
            RichiedeAssegno = item.RichiedeAssegno;
            ScadenzeDaFineMese = item.ScadenzeDaFineMese;
            ScadenzePagate = item.ScadenzePagate;
            // Removes the trailing comma that the query leaves, so "30,60," becomes "30,60". The
            // '-' placeholder is kept as is, and a null summary also becomes "-".
            RiassuntoScadenze = item.RiassuntoScadenze == "-" ? item.RiassuntoScadenze : item.RiassuntoScadenze?.Substring(0, item.RiassuntoScadenze.Length-1) ?? "-";

            colNumeroFornitori = item.colNumeroFornitori;
            colNumeroFatture = item.colNumeroFatture;
            ExStudio = item.ExStudio;
        }
    }


    #endregion
}
