/*
 * Holds the SX section of the 2024 form as a persistent set of decimal amounts. Most fields are
 * plain stored values. SX1_2, SX4_4, SX4_5 and SX33_Credito are the ones
 * Modello770_2024.AggiornaSX writes. TotaleCampiSX1 combines the SX1 fields, and AggiornaSX reads
 * it to seed SX4_4. Compilato reports whether the section holds any amount of one unit or more,
 * checked field by field through CompilatoAny.
 */
using TormeRa.Common;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.Linq;

namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    [Validator(typeof(TormeRa.Model.AgenziaEntrate.M770.A2024.Modello770_2024_ProspettoSXValidator))] //In theory is impossible to change the type which Validator is set
    public class Modello770_2024_ProspettoSX : TrackedEntity<Guid>
    {
        /// <summary>
        /// Neither constructor sets a value, so every amount starts at 0 and Compilato starts
        /// false.
        /// </summary>
        public Modello770_2024_ProspettoSX() : base()
        { }
        public Modello770_2024_ProspettoSX(Session session) : base(session) { }

        private Decimal _sX1_1;
        [DisplayName("SX1_1")]
        public Decimal SX1_1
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

        /// <summary>
        /// Filled by AggiornaSX with the net of the form's rows, each row counting ImportoVersato
        /// minus RitenuteOperate minus Interessi; it can be negative.
        /// </summary>
        private Decimal _sX1_2;
        [DisplayName("SX1_2")]
        public Decimal SX1_2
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

        private Decimal _sX1_3;
        [DisplayName("SX1_3")]
        public Decimal SX1_3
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

        private Decimal _sX1_5;
        [DisplayName("SX1_5")]
        public Decimal SX1_5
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

        private Decimal _sX4_1;
        [DisplayName("SX4_1")]
        public Decimal SX4_1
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

        private Decimal _sX4_2;
        [DisplayName("SX4_2")]
        public Decimal SX4_2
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

        private Decimal _sX4_3;
        [DisplayName("SX4_3")]
        public Decimal SX4_3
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

        /// <summary>
        /// AggiornaSX sets this to TotaleCampiSX1 plus SX4_1 minus SX4_2, then copies it into SX4_5
        /// and SX33_Credito.
        /// </summary>
        private Decimal _sX4_4;
        [DisplayName("SX4_4")]
        public Decimal SX4_4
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

        private Decimal _sX4_5;
        [DisplayName("SX4_5")]
        public Decimal SX4_5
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

        private Decimal _sX4_6;
        [DisplayName("SX4_6")]
        public Decimal SX4_6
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

        private Decimal _sX4_7;
        [DisplayName("SX4_7")]
        public Decimal SX4_7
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
        /// Final link of the chain written by AggiornaSX, and the value the form reports as
        /// CreditiDaUtilizzare.
        /// </summary>
        private Decimal _sX33_Credito;
        [DisplayName("SX33_Credito")]
        public Decimal SX33_Credito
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
        /// The section counts as filled when any listed field has a non-zero whole part. Amounts
        /// under one unit, for example 0.75, count as empty.
        /// </summary>
        public Boolean Compilato
        {
            get
            {
                return CompilatoAny(SX1_1, SX1_2, SX1_3, SX1_5, SX33_Credito, SX4_1, SX4_2, SX4_3, SX4_4, SX4_5, SX4_6, SX4_7);
            }
        }

        /// <summary>
        /// SX1_1 plus SX1_2 plus SX1_3 minus SX1_5, computed on each read and not stored. For
        /// example, 100 + 80 + 0 - 30 = 150. The result can be negative when SX1_5 is the largest.
        /// </summary>
        public Decimal TotaleCampiSX1
        {
            get
            {
                return SX1_1 + SX1_2 + SX1_3 - SX1_5;
            }
        }

        /// <summary>
        /// Math.Truncate rounds toward zero, so -0.5 counts as empty while -1.2 becomes -1 and
        /// counts as filled. With no arguments, Any returns false.
        /// </summary>
        private Boolean CompilatoAny(params Decimal[] values)
        {
            return values.Any(x => Math.Truncate(x) != 0);
        }
    }
}
