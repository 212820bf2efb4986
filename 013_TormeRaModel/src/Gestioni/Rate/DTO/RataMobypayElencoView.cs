/*
 * Builds the SQL that lists MobyPay bills, together with how many of their linked rate fall in a
 * chosen studio, condominio or gestione, optionally limited to a creation-date range. Each result
 * row has the columns of RataMobypayElencoQueryView. RataMobypayElencoDTOViewBL copies such a row
 * and attaches the bill's linked rata rows, which StatusCompleto inspects. RataMobypayElencoView
 * has the same shape without an XPO session and adds a parsed creation date.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace TormeRa.Model.Gestioni.Rate.DTO
{
    public class RataMobypayElencoViewUtils
    {
        public static string SelectQuery(Guid studioId, Guid condominioId, Guid gestioneId, DateTime? dataDa, DateTime? dataA)
        {
            // CreatedDate is text, so STUFF inserts a colon at character 27 and REPLACE turns '@'
            // into a space before the value is converted to DATETIMEOFFSET. Both bounds are
            // inclusive and independent, and a bill with null or empty CreatedDate passes either
            // bound.
            string whereClauseData = "";
            if (dataDa.HasValue || dataA.HasValue)
            {
                if (dataDa.HasValue)
                {
                    whereClauseData += $" AND (ISNULL(MPB.CreatedDate, '') = '' OR CONVERT(DATETIMEOFFSET, REPLACE(STUFF(MPB.CreatedDate, 27, 0, ':'), '@', ' ')) >= {(dataDa.Value).ToSqlDate()})";
                }
                if (dataA.HasValue)
                {
                    whereClauseData += $" AND (ISNULL(MPB.CreatedDate, '') = '' OR CONVERT(DATETIMEOFFSET, REPLACE(STUFF(MPB.CreatedDate, 27, 0, ':'), '@', ' ')) <= {(dataA.Value).ToSqlDate()})";
                }
            }

            string whereClauseGestione = "";
            // Only the narrowest non-empty scope is applied: a gestione id wins over a condominio
            // id, which wins over a studio id. With all three empty, no scope filter is added.
            if (gestioneId != Guid.Empty)
            {
                whereClauseGestione += $" AND G.Id = '{gestioneId}'";
            }
            else if (condominioId != Guid.Empty)
            {
                whereClauseGestione += $" AND G.Condominio = '{condominioId}'";
            }
            else if (studioId != Guid.Empty)
            {
                whereClauseGestione += $" AND C.Studio = '{studioId}'";
            }

            // The scope filter sits inside OUTER APPLY, so NumeroRate counts only in-scope rate
            // and the outer WHERE drops bills that have none of them. The LEFT JOIN keeps bills
            // whose payer has no Soggetto row, with a null name.
            return $@"
                SELECT MPB.Id
                      ,MPB.BillNumber
                      ,S.Denominazione AS DenominazioneSoggetto
                      ,MPB.CreatedDate
                      ,MPB.Importo AS Totale
                      ,MPB.MobyPayPaymentResult AS Status
                      ,Rate.NumeroRate AS NumeroRate
                      ,MPB.ModalitaAccorpamento
                      ,MPB.DataScadenzaUnica
                FROM MobyPayBill MPB WITH (NOLOCK)
                OUTER APPLY	(
			        SELECT	Count(MPBR.Id) NumeroRate
			        FROM	MobyPayBillRata MPBR WITH (NOLOCK)
                    INNER JOIN Rata R                           WITH (NOLOCK) ON R.Id = MPBR.Rata
                    INNER JOIN IntestatarioUnitaImmobiliare IUI WITH (NOLOCK) ON IUI.Id = R.Intestatario
                    INNER JOIN Gestione G                       WITH (NOLOCK) ON G.Id = IUI.Gestione
                    INNER JOIN Condominio C                     WITH (NOLOCK) ON C.Id = G.Condominio
			        WHERE MPBR.MobypayBill = MPB.Id{whereClauseGestione}
		        ) Rate
                LEFT  JOIN Soggetto S            WITH (NOLOCK) ON S.Id = MPB.PayerId
                WHERE Rate.NumeroRate > 0 {whereClauseData}";
        }
    }

    /// <summary>
    /// Column names and aliases returned by SelectQuery must match these property names for rows to
    /// map.
    /// </summary>
    [NonPersistent]
    public class RataMobypayElencoQueryView : XPLiteObject
    {
        public RataMobypayElencoQueryView(Session session)
            : base(session)
        {
        }

        [Key]
        public Guid Id { get; set; }

        public string BillNumber { get; set; }

        public string DenominazioneSoggetto { get; set; }

        public string CreatedDate { get; set; }

        public decimal Totale { get; set; }

        public string Status { get; set; }

        public int NumeroRate { get; set; }

        public ModalitaAccorpamentoRataMobypay? ModalitaAccorpamento { get; set; }

        public DateTime? DataScadenzaUnica { get; set; }
    }

    public class RataMobypayElencoView
    {
        public RataMobypayElencoView()
        {
        }

        [Key]
        public Guid Id { get; set; }

        public string BillNumber { get; set; }

        public string DenominazioneSoggetto { get; set; }

        public string CreatedDate { get; set; }
        /// <summary>
        /// Null or whitespace gives null, and any other text that does not match the pattern throws
        /// FormatException. Because of the zzz offset, the parsed value is converted to local time.
        /// </summary>
        public DateTime? DataCreazione
        {
            //2024-01-31@17:28:08.007+01:00
            get { return !string.IsNullOrWhiteSpace(CreatedDate) ? DateTime.ParseExact(CreatedDate, "yyyy-MM-dd@HH:mm:ss.fffzzz", CultureInfo.InvariantCulture) : (DateTime?)null; }
        }

        public decimal Totale { get; set; }

        public string Status { get; set; }

        public int NumeroRate { get; set; }
        public ModalitaAccorpamentoRataMobypay? ModalitaAccorpamento { get; set; }

        public DateTime? DataScadenzaUnica { get; set; }
    }

    public class RataMobypayElencoDTOViewBL : RataMobypayElencoView
    {
        public List<RataMobypayRataElencoQueryView> RateCollegate { get; set; }

        public RataMobypayElencoDTOViewBL()
        {
        }

        public RataMobypayElencoDTOViewBL(RataMobypayElencoQueryView item, List<RataMobypayRataElencoQueryView> rateCollegate)
        {
            Id = item.Id;
            BillNumber = item.BillNumber;
            DenominazioneSoggetto = item.DenominazioneSoggetto;
            CreatedDate = item.CreatedDate;
            Totale = item.Totale;
            Status = item.Status;
            NumeroRate = item.NumeroRate;
            ModalitaAccorpamento = item.ModalitaAccorpamento;
            DataScadenzaUnica = item.DataScadenzaUnica;
            RateCollegate = rateCollegate;
        }

        /// <summary>
        /// Reports deleted when any linked rata row has no RataMobyPayId, and Status otherwise. An
        /// empty list gives Status, while a null RateCollegate, as left by the parameterless
        /// constructor, makes Any throw.
        /// </summary>
        public string StatusCompleto
        {
            get
            {
                if (RateCollegate.Any(r => r.RataMobyPayId == null || r.RataMobyPayId == Guid.Empty))
                {
                    return "deleted";
                }

                return Status;
            }
        }
    }
}
