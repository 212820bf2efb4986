/*
 * Holds the SX summary figures of a form as persisted decimals and derives two values from them.
 * Modello770_2019.AggiornaSX writes SX1_2, SX4_4, SX4_5 and SX33_Credito, reading TotaleCampiSX1
 * along the way, and CreditiDaUtilizzare returns SX33_Credito. The remaining fields keep whatever
 * callers set. Compilato reports whether any listed field holds at least a whole-unit amount.
 */
using TormeRa.BusinessObjects;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2019
{
    public class Modello770_2019_ProspettoSXValidator : AbstractValidator<Modello770_2019_ProspettoSX>
    {
        public Modello770_2019_ProspettoSXValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2019_ProspettoSXValidator))]
    public class Modello770_2019_ProspettoSX : TrackedEntity<Guid>
    {
        public Modello770_2019_ProspettoSX()
            : base()
        {
        }

        public Modello770_2019_ProspettoSX(Session session)
            : base(session)
        {
        }

        #region Persistent
        /// <summary>
        /// Every field defaults to 0, which Compilato treats as empty.
        /// </summary>
        [DisplayName("SX1_1")]
        public decimal SX1_1
        {
            get => _sX1_1;
            set => SetPropertyValue(nameof(SX1_1), ref _sX1_1, value);
        }

        [DisplayName("SX1_2")]
        public decimal SX1_2
        {
            get => _sX1_2;
            set => SetPropertyValue(nameof(SX1_2), ref _sX1_2, value);
        }

        [DisplayName("SX1_3")]
        public decimal SX1_3
        {
            get => _sX1_3;
            set => SetPropertyValue(nameof(SX1_3), ref _sX1_3, value);
        }

        [DisplayName("SX1_5")]
        public decimal SX1_5
        {
            get => _sX1_5;
            set => SetPropertyValue(nameof(SX1_5), ref _sX1_5, value);
        }

        /// <summary>
        /// AggiornaSX adds SX4_1 and subtracts SX4_2 when it computes SX4_4.
        /// </summary>
        [DisplayName("SX4_1")]
        public decimal SX4_1
        {
            get => _sX4_1;
            set => SetPropertyValue(nameof(SX4_1), ref _sX4_1, value);
        }

        [DisplayName("SX4_2")]
        public decimal SX4_2
        {
            get => _sX4_2;
            set => SetPropertyValue(nameof(SX4_2), ref _sX4_2, value);
        }

        [DisplayName("SX4_3")]
        public decimal SX4_3
        {
            get => _sX4_3;
            set => SetPropertyValue(nameof(SX4_3), ref _sX4_3, value);
        }

        [DisplayName("SX4_4")]
        public decimal SX4_4
        {
            get => _sX4_4;
            set => SetPropertyValue(nameof(SX4_4), ref _sX4_4, value);
        }

        [DisplayName("SX4_5")]
        public decimal SX4_5
        {
            get => _sX4_5;
            set => SetPropertyValue(nameof(SX4_5), ref _sX4_5, value);
        }

        [DisplayName("SX4_6")]
        public decimal SX4_6
        {
            get => _sX4_6;
            set => SetPropertyValue(nameof(SX4_6), ref _sX4_6, value);
        }

        [DisplayName("SX4_7")]
        public decimal SX4_7
        {
            get => _sX4_7;
            set => SetPropertyValue(nameof(SX4_7), ref _sX4_7, value);
        }

        /// <summary>
        /// Final value of the chain SX4_4 to SX4_5 to SX33_Credito built by AggiornaSX. It is
        /// stored, not derived, so it keeps its last computed value until the next recalculation.
        /// </summary>
        [DisplayName("SX33_Credito")]
        public decimal SX33_Credito
        {
            get => _sX33_Credito;
            set => SetPropertyValue(nameof(SX33_Credito), ref _sX33_Credito, value);
        }
        #endregion

        #region Derivata
        /// <summary>
        /// Any listed field holding a value counts the section as filled.
        /// </summary>
        public bool Compilato => CompilatoAny(SX1_1, SX1_2, SX1_3, SX1_5, SX33_Credito, SX4_1, SX4_2, SX4_3, SX4_4, SX4_5, SX4_6, SX4_7);
        /// <summary>
        /// SX1_5 is subtracted and the other three are added; for example SX1_1 10, SX1_2 15, SX1_3
        /// 0 and SX1_5 5 give 20. AggiornaSX reads this right after writing SX1_2, so the new SX1_2
        /// is included.
        /// </summary>
        public decimal TotaleCampiSX1 => SX1_1 + SX1_2 + SX1_3 - SX1_5;
        #endregion

        /// <summary>
        /// Truncation drops the fractional part before the zero test, so 0.75 counts as empty while
        /// -1.5 becomes -1 and counts as filled; a list of all zeros gives false.
        /// </summary>
        bool CompilatoAny(params decimal[] values) => values.Any(x => Math.Truncate(x) != decimal.Zero);

        #region Private Fields
        private decimal _sX1_1;
        private decimal _sX1_2;
        private decimal _sX1_3;
        private decimal _sX1_5;
        private decimal _sX4_1;
        private decimal _sX4_2;
        private decimal _sX4_3;
        private decimal _sX4_4;
        private decimal _sX4_5;
        private decimal _sX4_6;
        private decimal _sX4_7;
        private decimal _sX33_Credito;
        #endregion
    }
}
