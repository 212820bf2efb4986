/*
 * Text-valued cost breakdown for one recipient, with a computed total.
 */
using TormeRa.Common.Utils;

namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public class MdCosto
    {
        public string stampa { get; set; }
        public string affrancatura_pt { get; set; }
        public string affrancatura_tnt { get; set; }
        public string inserti { get; set; }
        public string pinzatura { get; set; }
        public string realtime { get; set; }
        public string affrancatura { get; set; }
        public string stampa_iva { get; set; }
        public string affrancatura_pt_iva { get; set; }
        public string affrancatura_tnt_iva { get; set; }
        public string inserti_iva { get; set; }
        public string pinzatura_iva { get; set; }
        public string realtime_iva { get; set; }

        /// <summary>
        /// Sums affrancatura, inserti, pinzatura, realtime and stampa through GetImporto, where
        /// unreadable text counts as 0, then passes the sum to MathUtils.TruncateDecimal with 2
        /// places. The _pt, _tnt and _iva fields stay out of the total. Example: "1,20" and "0,85"
        /// with the rest blank give 2.05.
        /// </summary>
        public decimal totale => MathUtils.TruncateDecimal(this.GetImporto(x => x.affrancatura) + this.GetImporto(x => x.inserti) + this.GetImporto(x => x.pinzatura) + this.GetImporto(x => x.realtime) + this.GetImporto(x => x.stampa), 2);
    }
}
