/*
 * Holds the numeric fields of the SX summary section for a 2023 declaration, as a persistent XPO
 * object. Every field is a decimal that is stored with change tracking and starts at 0. Two
 * read-only members are computed on demand and never stored: TotaleCampiSX1 combines the SX1
 * fields, and Compilato tells whether any field carries a whole-number amount. Nothing here keeps
 * the SX4 fields or SX33_Credito in step with each other; that is up to whoever writes them.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2023
{
        /// <summary>
        /// Defines no rules, so every SX section passes validation.
        /// </summary>
        public class Modello770_2023_ProspettoSXValidator : AbstractValidator<Modello770_2023_ProspettoSX>
        {
            public Modello770_2023_ProspettoSXValidator()
            {

            }
        }
                /// <summary>
                /// Validation code reads this attribute to find the validator for the type.
                /// </summary>
                [Validator(typeof(Modello770_2023_ProspettoSXValidator))]
        public class Modello770_2023_ProspettoSX : TrackedEntity<Guid>
        {
        public Modello770_2023_ProspettoSX()
        { }

        /// <summary>
        /// The session constructor, used when the object is created as the aggregated child of a
        /// declaration.
        /// </summary>
        public Modello770_2023_ProspettoSX(Session session) : base(session)
        { }


        /// <summary>
        /// Decimal fields default to 0, so a new section reads as empty both to Compilato and to
        /// TotaleCampiSX1.
        /// </summary>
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

        /// <summary>
        /// The final credit figure; the 2022 declaration reads the equivalent field as
        /// CreditiDaUtilizzare.
        /// </summary>
        private decimal _sX33_Credito;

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

        [DisplayName("SX33_Credito")]
        public decimal SX33_Credito
        {
            get
            {
                return _sX33_Credito;
            }
            set
            {
                // SetPropertyValue stores the value and raises the change notification only when
                // the value changes.
                SetPropertyValue("SX33_Credito", ref _sX33_Credito, value);
            }
        }

        /// <summary>
        /// Tells whether the section has any filled-in field.
        /// </summary>
        public bool Compilato => CompilatoAny(new decimal[] { SX1_1, SX1_2, SX1_3, SX1_5, SX33_Credito, SX4_1, SX4_2, SX4_3, SX4_4, SX4_5, SX4_6, SX4_7 });
        /// <summary>
        /// Adds the first three SX1 fields and subtracts SX1_5; for example 10 + 15 + 0 − 5 = 20.
        /// It is computed on each read and never stored, and the result can be negative.
        /// </summary>
        public decimal TotaleCampiSX1 => SX1_1 + SX1_2 + SX1_3 - SX1_5;

        /// <summary>
        /// Returns true as soon as one value is non-zero after its fractional part is dropped, and
        /// false for an empty array. So 0.75 and -0.4 count as empty, while 1.5 and -2 count as
        /// filled in.
        /// </summary>
        bool CompilatoAny(params decimal[] values)
        {
            return values.Any(x => Math.Truncate(x) != 0);
        }

    }
}
