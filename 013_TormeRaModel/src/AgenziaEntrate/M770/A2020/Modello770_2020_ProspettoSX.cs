/*
 * Holds one set of decimal summary amounts for the SX section, persisted through XPO, and derives
 * two read-only values from them. Compilato reports whether any of the twelve stored amounts has a
 * nonzero whole part, and TotaleCampiSX1 combines the SX1 fields into a net total. Both are
 * recomputed from the current field values on every read, so they always reflect the latest edits
 * without being stored.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Common;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using FluentValidation;
using FluentValidation.Attributes;
using MoreLinq;

namespace TormeRa.Model.AgenziaEntrate.M770.A2020
{
    public class Modello770_2020_ProspettoSXValidator : AbstractValidator<Modello770_2020_ProspettoSX>
    {
        public Modello770_2020_ProspettoSXValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2020_ProspettoSXValidator))]
    public class Modello770_2020_ProspettoSX : TrackedEntity<Guid>
    {
        public Modello770_2020_ProspettoSX()
            : base()
        {
        }

        public Modello770_2020_ProspettoSX(Session session) : base(session) { }

        /// <summary>
        /// Decimal fields default to 0, and 0 is treated as not filled in by Compilato.
        /// </summary>
        decimal _sX1_1;
        [DisplayName("SX1_1")]
        public decimal SX1_1
        {
            get
            {
                return _sX1_1;
            }
            set
            {
                SetPropertyValue("SX1_1", ref _sX1_1, value);
            }
        }

        decimal _sX1_2;
        [DisplayName("SX1_2")]
        public decimal SX1_2
        {
            get
            {
                return _sX1_2;
            }
            set
            {
                SetPropertyValue("SX1_2", ref _sX1_2, value);
            }
        }

        decimal _sX1_3;
        [DisplayName("SX1_3")]
        public decimal SX1_3
        {
            get
            {
                return _sX1_3;
            }
            set
            {
                SetPropertyValue("SX1_3", ref _sX1_3, value);
            }
        }

        decimal _sX1_5;
        [DisplayName("SX1_5")]
        public decimal SX1_5
        {
            get
            {
                return _sX1_5;
            }
            set
            {
                SetPropertyValue("SX1_5", ref _sX1_5, value);
            }
        }

        decimal _sX4_1;
        [DisplayName("SX4_1")]
        public decimal SX4_1
        {
            get
            {
                return _sX4_1;
            }
            set
            {
                SetPropertyValue("SX4_1", ref _sX4_1, value);
            }
        }

        decimal _sX4_2;
        [DisplayName("SX4_2")]
        public decimal SX4_2
        {
            get
            {
                return _sX4_2;
            }
            set
            {
                SetPropertyValue("SX4_2", ref _sX4_2, value);
            }
        }

        decimal _sX4_3;
        [DisplayName("SX4_3")]
        public decimal SX4_3
        {
            get
            {
                return _sX4_3;
            }
            set
            {
                SetPropertyValue("SX4_3", ref _sX4_3, value);
            }
        }

        decimal _sX4_4;
        [DisplayName("SX4_4")]
        public decimal SX4_4
        {
            get
            {
                return _sX4_4;
            }
            set
            {
                SetPropertyValue("SX4_4", ref _sX4_4, value);
            }
        }

        decimal _sX4_5;
        [DisplayName("SX4_5")]
        public decimal SX4_5
        {
            get
            {
                return _sX4_5;
            }
            set
            {
                SetPropertyValue("SX4_5", ref _sX4_5, value);
            }
        }

        decimal _sX4_6;
        [DisplayName("SX4_6")]
        public decimal SX4_6
        {
            get
            {
                return _sX4_6;
            }
            set
            {
                SetPropertyValue("SX4_6", ref _sX4_6, value);
            }
        }

        decimal _sX4_7;
        [DisplayName("SX4_7")]
        public decimal SX4_7
        {
            get
            {
                return _sX4_7;
            }
            set
            {
                SetPropertyValue("SX4_7", ref _sX4_7, value);
            }
        }

        /// <summary>
        /// SX33_Credito is included in Compilato but left out of TotaleCampiSX1.
        /// </summary>
        decimal _sX33_Credito;
        [DisplayName("SX33_Credito")]
        public decimal SX33_Credito
        { 
            get
            {
                return _sX33_Credito;
            }
            set
            {
                SetPropertyValue("SX33_Credito", ref _sX33_Credito, value);
            } 
        }

        /// <summary>
        /// Passes all twelve stored amounts; a new amount field only counts towards this flag if it
        /// is added to the argument list.
        /// </summary>
        public Boolean Compilato
        {
            get
            {
                return CompilatoAny(this.SX1_1, this.SX1_2, this.SX1_3, this.SX1_5, this.SX33_Credito, this.SX4_1, this.SX4_2, this.SX4_3, this.SX4_4, this.SX4_5, this.SX4_6, this.SX4_7);
            }
        }

        /// <summary>
        /// Net of the first three SX1 fields minus SX1_5, for example 100 + 50 + 20 − 30 = 140; the
        /// SX4 fields and SX33_Credito do not take part.
        /// </summary>
        public Decimal TotaleCampiSX1
        {
            get
            {
                // The result can be negative when SX1_5 is larger than the sum of the other three,
                // and no floor is applied.
                return this.SX1_1 + this.SX1_2 + this.SX1_3 - this.SX1_5;
            }
        }

        /// <summary>
        /// True as soon as one value has a nonzero integer part. Math.Truncate drops the fraction
        /// towards zero, so 0.99 gives 0 and does not count, while −1.5 gives −1 and does. An empty
        /// argument list yields false.
        /// </summary>
        Boolean CompilatoAny(params decimal[] values)
        {
            return values.Any(x => Math.Truncate(x) != 0);
        }
    }
}
