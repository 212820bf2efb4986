/*
 * Builds the SQL that loads RipartizioneVersamento rows for a set of Versamento ids and defines
 * the shapes those rows pass through. RipartizioneVersamentoElencoQueryView receives each result
 * row, RipartizioneVersamentoElencoView is the same shape without XPO, and the DTO copies the row
 * field by field while adding a display label for the Gestione. Each column alias matches a
 * QueryView property name, so changing one means changing the other.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Versamenti;
using DevExpress.Xpo;
using System.ComponentModel.Design;
using System;

namespace TormeRa.Model.Versamenti.DTO
{
    public class RipartizioneVersamentoElencoViewUtils
    {
        /// <summary>
        /// queryIds is pasted as is into IN (...), so it must be a non-empty, comma-separated list
        /// of SQL literals such as quoted GUIDs. An empty string yields IN (), which SQL Server
        /// rejects.
        /// </summary>
        public static string SelectQuery(string queryIds)
        {
            // NOLOCK reads without waiting on locks and can see uncommitted data. The LEFT JOIN
            // chain Intestatario → UnitaImmobiliare → Corpo, plus Gestione and Rata, keeps each
            // RipartizioneVersamento row even when a linked row is missing.
            return $@"
                    SELECT	 RV.Id
                            ,V.Data
                            ,I.Codice as IntestatarioCodice
                            ,C.Codice as IntestatarioUnitaImmobiliareCorpoCodice
                            ,I.CodiceUnitaInGestione as IntestatarioCodiceUnitaInGestione
                            ,RV.TipoVersamento
                            ,G.DescrizioneBreve as GDescrizioneBreve
                            ,G.Inizio as GInizio
                            ,G.Fine as GFine
                            ,G.Tipo as GTipo
                            ,RV.Versamento
							,R.Descrizione as RataDescrizione
							,RV.Importo
                    FROM	[dbo].[RipartizioneVersamento]  RV		with (nolock)    
                    LEFT JOIN   [dbo].[Versamento] V				with (nolock) on V.Id = RV.Versamento         
                    LEFT JOIN   [dbo].[IntestatarioUnitaImmobiliare] I	with (nolock) on I.Id = RV.Intestatario         
                    LEFT JOIN   [dbo].[UnitaImmobiliare] U				with (nolock) on U.Id = I.UnitaImmobiliare  
                    LEFT JOIN   [dbo].[Corpo] C							with (nolock) on C.Id = U.Corpo              
                    LEFT JOIN   [dbo].[Gestione] G						with (nolock) on G.Id = I.Gestione 
                    LEFT JOIN   [dbo].[Rata] R							with (nolock) on R.Id = RV.Rata 
                    WHERE RV.Versamento in ({queryIds})";
        }
    }

    /// <summary>
    /// NonPersistent means XPO creates no table for this class; it serves only as the typed row
    /// shape for the query above.
    /// </summary>
    [NonPersistent]
    public class RipartizioneVersamentoElencoQueryView : XPLiteObject
    {
        public RipartizioneVersamentoElencoQueryView(Session session) : base(session) { }

        [Key]
        public Guid Id { get; set; }
        public DateTime Data { get; set; }
        public int IntestatarioCodice { get; set; }
        public string IntestatarioUnitaImmobiliareCorpoCodice { get; set; }
        public string IntestatarioCodiceUnitaInGestione { get; set; }
        public TipoVersamento TipoVersamento { get; set; }
        public string GDescrizioneBreve { get; set; }
        public DateTime GInizio { get; set; }
        public DateTime GFine { get; set; }
        public TipoGestione GTipo { get; set; }
        public Guid Versamento { get; set; }
        public string RataDescrizione { get; set; }
        public decimal? Importo { get; set; }
    }
    /// <summary>
    /// Same columns as the QueryView but with no XPO base, so it can be built without a Session.
    /// </summary>
    public class RipartizioneVersamentoElencoView
    {
        [Key]
        public Guid Id { get; set; }
        public DateTime Data { get; set; }
        public int IntestatarioCodice { get; set; }
        public string IntestatarioUnitaImmobiliareCorpoCodice { get; set; }
        public string IntestatarioCodiceUnitaInGestione { get; set; }
        public TipoVersamento TipoVersamento { get; set; }
        public string GDescrizioneBreve { get; set; }
        public DateTime GInizio { get; set; }
        public DateTime GFine { get; set; }
        public TipoGestione GTipo { get; set; }
        public Guid Versamento { get; set; }
        public string RataDescrizione { get; set; }
        public decimal? Importo { get; set; }
    }
    public class RipartizioneVersamentoElencoDTOViewBL : RipartizioneVersamentoElencoView
    {
        public RipartizioneVersamentoElencoDTOViewBL() { }
        /// <summary>
        /// Copies every column one by one, so a new column has to be added here as well as in the
        /// query and in both classes.
        /// </summary>
        public RipartizioneVersamentoElencoDTOViewBL(RipartizioneVersamentoElencoQueryView item)
        {
            Id = item.Id;
            IntestatarioCodice = item.IntestatarioCodice;
            IntestatarioUnitaImmobiliareCorpoCodice = item.IntestatarioUnitaImmobiliareCorpoCodice;
            IntestatarioCodiceUnitaInGestione = item.IntestatarioCodiceUnitaInGestione;
            TipoVersamento = item.TipoVersamento;
            GDescrizioneBreve = item.GDescrizioneBreve;
            GInizio = item.GInizio;
            GFine = item.GFine;
            GTipo = item.GTipo;
            Versamento = item.Versamento;
            Data = item.Data;
            RataDescrizione = item.RataDescrizione;
            Importo = item.Importo;
        }

        /// <summary>
        /// Uses GDescrizioneBreve when set. Otherwise it builds the GTipo description in upper case
        /// followed by the start year, adding "/end year" when the years differ. For example,
        /// 2022-10-01 to 2023-09-30 gives "&lt;TIPO&gt; 2022/2023", and a calendar-year 2023 gives
        /// "&lt;TIPO&gt; 2023". The 0000 format pads each year to four digits.
        /// </summary>
        public string IntestatarioGestioneDescrizioneLookup
        {
            get
            {
                if (string.IsNullOrEmpty(GDescrizioneBreve))
                    if (GInizio.Year == GFine.Year)
                        return $"{GTipo.GetDescrizione().ToUpper()} {GInizio.Year:0000}";
                    else
                        return $"{GTipo.GetDescrizione().ToUpper()} {GInizio.Year:0000}/{GFine.Year:0000}";
                else
                    return GDescrizioneBreve;
            }
        }
    }
}
