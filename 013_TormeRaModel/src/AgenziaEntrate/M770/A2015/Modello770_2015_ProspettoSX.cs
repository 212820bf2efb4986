/*
 * Stores the SX summary amounts for the 2015 770 form as an XPO entity. These are five SX1 values,
 * six values each for SX4 and SX5 numbered from 2 to 7, and a single SX33 credit. All are plain
 * decimals written through SetPropertyValue. TotaleCampiSX1 and Compilato are computed from them
 * on each read and hold no state. Compilato uses a truncating test, unlike the two-decimal
 * rounding in the SS summary, so the two classes judge amounts below one unit differently.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2015
{
    /// <summary>
    /// No rules are declared, so validation of an SX summary always succeeds.
    /// </summary>
    public class Modello770_2015_ProspettoSXValidator : AbstractValidator<Modello770_2015_ProspettoSX>
    {
        public Modello770_2015_ProspettoSXValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2015_ProspettoSXValidator))]
    public class Modello770_2015_ProspettoSX : TrackedEntity<Guid>
    {

        public Modello770_2015_ProspettoSX()
            : base()
        {

        }

        public Modello770_2015_ProspettoSX(Session session) : base(session)
        {

        }

        #region SX-1
        /// <summary>
        /// Each SX field defaults to 0 when unset, and 0 is exactly what Compilato treats as
        /// absent.
        /// </summary>
        [DisplayName("SX1_1")]
        public decimal SX1_1
        {
            get
            {
                return this.
                    _sX1_1;
            }
            set
            {
                SetPropertyValue(nameof(this.SX1_1), ref this.
                     _sX1_1, value);
            }
        }
        decimal _sX1_1;

        [DisplayName("SX1_2")]
        public decimal SX1_2
        {
            get
            {
                return this.
                    _sX1_2;
            }
            set
            {
                SetPropertyValue(nameof(this.SX1_2), ref this.
                     _sX1_2, value);
            }
        }
        decimal _sX1_2;

        [DisplayName("SX1_3")]
        public decimal SX1_3
        {
            get
            {
                return this.
                    _sX1_3;
            }
            set
            {
                SetPropertyValue(nameof(this.SX1_3), ref this.
                     _sX1_3, value);
            }
        }
        decimal _sX1_3;


        [DisplayName("SX1_4")]
        public decimal SX1_4
        {
            get
            {
                return this.
                    _sX1_4;
            }
            set
            {
                SetPropertyValue(nameof(this.SX1_4), ref this.
                     _sX1_4, value);
            }
        }
        decimal _sX1_4;

        [DisplayName("SX1_5")]
        public decimal SX1_5
        {
            get
            {
                return this.
                    _sX1_5;
            }
            set
            {
                SetPropertyValue(nameof(this.SX1_5), ref this.
                     _sX1_5, value);
            }
        }
        decimal _sX1_5;
        #endregion

        #region SX - 4
        /// <summary>
        /// Suffixes in this region run from 2 to 7, so any index-based mapping to these properties
        /// must start at 2.
        /// </summary>
        [DisplayName("SX4_2")]
        public decimal SX4_2
        {
            get
            {
                return this.
                    _sX4_2;
            }
            set
            {
                SetPropertyValue(nameof(this.SX4_2), ref this.
                     _sX4_2, value);
            }
        }
        decimal _sX4_2;

        [DisplayName("SX4_3")]
        public decimal SX4_3
        {
            get
            {
                return this.
                    _sX4_3;
            }
            set
            {
                SetPropertyValue(nameof(this.SX4_3), ref this.
                     _sX4_3, value);
            }
        }
        decimal _sX4_3;

        [DisplayName("SX4_4")]
        public decimal SX4_4
        {
            get
            {
                return this.
                    _sX4_4;
            }
            set
            {
                SetPropertyValue(nameof(this.SX4_4), ref this.
                     _sX4_4, value);
            }
        }
        decimal _sX4_4;

        [DisplayName("SX4_5")]
        public decimal SX4_5
        {
            get
            {
                return this.
                    _sX4_5;
            }
            set
            {
                SetPropertyValue(nameof(this.SX4_5), ref this.
                     _sX4_5, value);
            }
        }
        decimal _sX4_5;

        [DisplayName("SX4_6")]
        public decimal SX4_6
        {
            get
            {
                return this.
                    _sX4_6;
            }
            set
            {
                SetPropertyValue(nameof(this.SX4_6), ref this.
                     _sX4_6, value);
            }
        }
        decimal _sX4_6;

        [DisplayName("SX4_7")]
        public decimal SX4_7
        {
            get
            {
                return this.
                    _sX4_7;
            }
            set
            {
                SetPropertyValue(nameof(this.SX4_7), ref this.
                     _sX4_7, value);
            }
        }
        decimal _sX4_7;
        #endregion



        #region SX-5
        /// <summary>
        /// As in SX-4, suffixes here run from 2 to 7.
        /// </summary>
        [DisplayName("SX5_2")]
        public decimal SX5_2
        {
            get
            {
                return this.
                    _sX5_2;
            }
            set
            {
                SetPropertyValue(nameof(this.SX5_2), ref this.
                     _sX5_2, value);
            }
        }
        decimal _sX5_2;

        [DisplayName("SX5_3")]
        public decimal SX5_3
        {
            get
            {
                return this.
                    _sX5_3;
            }
            set
            {
                SetPropertyValue(nameof(this.SX5_3), ref this.
                     _sX5_3, value);
            }
        }
        decimal _sX5_3;

        [DisplayName("SX5_4")]
        public decimal SX5_4
        {
            get
            {
                return this.
                    _sX5_4;
            }
            set
            {
                SetPropertyValue(nameof(this.SX5_4), ref this.
                     _sX5_4, value);
            }
        }
        decimal _sX5_4;

        [DisplayName("SX5_5")]
        public decimal SX5_5
        {
            get
            {
                return this.
                    _sX5_5;
            }
            set
            {
                SetPropertyValue(nameof(this.SX5_5), ref this.
                     _sX5_5, value);
            }
        }
        decimal _sX5_5;

        [DisplayName("SX5_6")]
        public decimal SX5_6
        {
            get
            {
                return this.
                    _sX5_6;
            }
            set
            {
                SetPropertyValue(nameof(this.SX5_6), ref this.
                     _sX5_6, value);
            }
        }
        decimal _sX5_6;

        [DisplayName("SX5_7")]
        public decimal SX5_7
        {
            get
            {
                return this.
                    _sX5_7;
            }
            set
            {
                SetPropertyValue(nameof(this.SX5_7), ref this.
                     _sX5_7, value);
            }
        }
        decimal _sX5_7;
        #endregion



        #region SX-33

        /// <summary>
        /// A single credit amount that Compilato includes but that no total computed here adds in.
        /// </summary>
        [DisplayName("SX33_Credito")]
        public decimal SX33_Credito
        {
            get
            {
                return this.
                    _sX33_Credito;
            }
            set
            {
                SetPropertyValue(nameof(this.SX33_Credito), ref this.
                     _sX33_Credito, value);
            }
        }
        decimal _sX33_Credito;
        #endregion

        /// <summary>
        /// Sums the five SX1 amounts exactly, with no rounding. For example, 100.50 + 20.25 + 0 + 0
        /// + 4.00 gives 124.75.
        /// </summary>
        public decimal TotaleCampiSX1
        {
            get
            {
                return SX1_1 + SX1_2 + SX1_3 + SX1_4 + SX1_5;
            }
        }

        /// <summary>
        /// Checks all eighteen stored amounts, including SX33_Credito. A new field must be added to
        /// this call to count toward it.
        /// </summary>
        public bool Compilato
        {
            get
            {
                return CompilatoAny(SX1_1, SX1_2, SX1_3, SX1_4, SX1_5, SX33_Credito,
SX4_2, SX4_3, SX4_4, SX4_5, SX4_6, SX4_7,
SX5_2, SX5_3, SX5_4, SX5_5, SX5_6, SX5_7);
            }
        }


        /// <summary>
        /// Drops the fractional part toward zero before comparing. For example, 0.99 and -0.99 both
        /// become 0 and are ignored, while 1.50 becomes 1 and counts. A summary whose only non-zero
        /// amount is under one unit therefore reads as not filled. Returns false for an empty
        /// argument list.
        /// </summary>
        bool CompilatoAny(params decimal[] values)
        {
            return values.Any(x => Math.Truncate(x) != 0);
        }
    }


}
