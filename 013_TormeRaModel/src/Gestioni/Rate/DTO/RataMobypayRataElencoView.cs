/*
 * Builds the SQL that lists the rata links of one MobyPay bill, with amounts, usage counts and
 * descriptive data about the rata, its holder and its gestione. Each row maps to
 * RataMobypayRataElencoQueryView, and RataMobypayRataElencoDTOViewBL copies such a row into a
 * session-free view. RataMobyPayId reads the bill recorded on the rata itself, which the bill
 * listing checks to flag a bill as deleted.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Gestioni.Rate.DTO
{
    public class RataMobypayRataElencoViewUtils
    {
        /// <summary>
        /// The inner joins leave out link rows whose rata, holder or gestione row is missing.
        /// Unlike the bill listing, no scope filter is applied here.
        /// </summary>
        public static string SelectQuery(Guid mobypayId)
        {
            return string.Format(@"
                SELECT MPBR.Id
                      ,MPBR.Importo
                      ,MPBR.NumeroUtilizzi
                      ,MPBR.DataUltimoUtilizzo
                      ,R.Descrizione AS DescrizioneRata
                      ,R.Tipo
                      ,IUI.CodiceUnitaInGestione
                      ,IUI.Codice
                      ,G.Descrizione AS DescrizioneGestione
                      ,R.MobyPayBill AS RataMobyPayId
                FROM MobyPayBillRata MPBR                   WITH (NOLOCK)
                INNER JOIN Rata R                           WITH (NOLOCK) ON R.Id = MPBR.Rata
                INNER JOIN IntestatarioUnitaImmobiliare IUI WITH (NOLOCK) ON IUI.Id = R.Intestatario
                INNER JOIN Gestione G                       WITH (NOLOCK) ON G.Id = IUI.Gestione
                WHERE MPBR.MobypayBill = '{0}'", mobypayId);
        }
    }

    /// <summary>
    /// Non-persistent XPO shape whose property names match the aliases of SelectQuery.
    /// </summary>
    [NonPersistent]
    public class RataMobypayRataElencoQueryView : XPLiteObject
    {
        public RataMobypayRataElencoQueryView(Session session)
            : base(session)
        {
        }

        [Key]
        public Guid Id { get; set; }

        public decimal? Importo { get; set; }

        public int? NumeroUtilizzi { get; set; }

        public DateTime? DataUltimoUtilizzo { get; set; }

        public string DescrizioneRata { get; set; }

        public TipoRata Tipo { get; set; }

        public string CodiceUnitaInGestione { get; set; }

        public int? Codice { get; set; }

        public string DescrizioneGestione { get; set; }

        /// <summary>
        /// Filled from Rata.MobyPayBill, not from the link row, so it is null when the rata no
        /// longer points to any bill.
        /// </summary>
        public Guid? RataMobyPayId { get; set; }
    }

    public class RataMobypayRataElencoView
    {
        public RataMobypayRataElencoView()
        {
        }

        [Key]
        public Guid Id { get; set; }

        public decimal? Importo { get; set; }

        public int? NumeroUtilizzi { get; set; }

        public DateTime? DataUltimoUtilizzo { get; set; }

        public string DescrizioneRata { get; set; }

        public TipoRata Tipo { get; set; }

        public string CodiceUnitaInGestione { get; set; }

        public int? Codice { get; set; }

        public string DescrizioneGestione { get; set; }

        public Guid? RataMobyPayId { get; set; }
    }

    public class RataMobypayRataElencoDTOViewBL : RataMobypayRataElencoView
    {
        public RataMobypayRataElencoDTOViewBL()
        {
        }

        /// <summary>
        /// Copies every field of the query row one by one, so a field added to both classes must
        /// also be added here.
        /// </summary>
        public RataMobypayRataElencoDTOViewBL(RataMobypayRataElencoQueryView item)
        {
            Id = item.Id;
            Importo = item.Importo;
            NumeroUtilizzi = item.NumeroUtilizzi;
            DataUltimoUtilizzo = item.DataUltimoUtilizzo;
            DescrizioneRata = item.DescrizioneRata;
            Tipo = item.Tipo;
            CodiceUnitaInGestione = item.CodiceUnitaInGestione;
            Codice = item.Codice;
            DescrizioneGestione = item.DescrizioneGestione;
            RataMobyPayId = item.RataMobyPayId;
        }
    }
}
