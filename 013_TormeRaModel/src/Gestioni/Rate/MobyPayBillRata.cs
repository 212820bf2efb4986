/*
 * Records one installment's share of a MobyPay bill: the amount for a Rata, the Guids of that Rata
 * and of the bill, a use counter and the time of last use. Both links are plain Guid columns, not
 * XPO associations, so neither side has a navigation property or collection and lookups must query
 * by these keys.
 */
using System;
using System.ComponentModel.DataAnnotations;
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Gestioni.Rate
{
    public class MobyPayBillRata : TrackedEntity<Guid>
    {
        public MobyPayBillRata() { }

        public MobyPayBillRata(Session session) : base(session) { }

        private decimal _Importo;

        [DisplayName("Importo")]
        [Nullable(false)]
        public decimal Importo
        {
            get { return _Importo; }
            set { SetPropertyValue("Importo", ref _Importo, value); }
        }

        private Guid _Rata;

        [DisplayName("Rata")]
        [Nullable(false)]
        public Guid Rata
        {
            get { return _Rata; }
            set { SetPropertyValue("Rata", ref _Rata, value); }
        }

        private Guid _MobypayBill;

        [DisplayName("MobypayBill")]
        [Nullable(false)]
        public Guid MobypayBill
        {
            get { return _MobypayBill; }
            set { SetPropertyValue("MobypayBill", ref _MobypayBill, value); }
        }

        /// <summary>
        /// A non-nullable int, so a new record starts at 0 until a caller raises it;
        /// DataUltimoUtilizzo stays null until it is set.
        /// </summary>
        private int _NumeroUtilizzi;

        [DisplayName("NumeroUtilizzi")]
        [Nullable(false)]
        public int NumeroUtilizzi
        {
            get { return _NumeroUtilizzi; }
            set { SetPropertyValue("NumeroUtilizzi", ref _NumeroUtilizzi, value); }
        }

        private DateTime? _DataUltimoUtilizzo;

        [DisplayName("DataUltimoUtilizzo")]
        public DateTime? DataUltimoUtilizzo
        {
            get { return _DataUltimoUtilizzo; }
            set { SetPropertyValue("DataUltimoUtilizzo", ref _DataUltimoUtilizzo, value); }
        }
    }
}
