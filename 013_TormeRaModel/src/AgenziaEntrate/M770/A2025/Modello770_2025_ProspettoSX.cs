/*
 * Stores the SX summary of the 2025 form 770 as twelve persisted decimal amounts. Two values are
 * derived from them on each read and are not stored: TotaleCampiSX1, a net total of the SX1
 * fields, and Compilato, which tells whether the section holds any whole-unit amount. Every setter
 * goes through SetPropertyValue with nameof, so XPO tracks changes under the property's current
 * name.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2025
{
    [Validator(typeof(Modello770_2025_ProspettoSXValidator))]
    public class Modello770_2025_ProspettoSX : TrackedEntity<Guid>
    {

        public Modello770_2025_ProspettoSX()
        {

        }

        public Modello770_2025_ProspettoSX(Session session) : base(session)
        {
        }

        [DisplayName("SX1_1")]
        public decimal SX1_1 { get => _sX1_1; set => SetPropertyValue(nameof(SX1_1), ref _sX1_1, value); }
        [DisplayName("SX1_2")]
        public decimal SX1_2 { get => _sX1_2; set => SetPropertyValue(nameof(SX1_2), ref _sX1_2, value); }
        [DisplayName("SX1_3")]
        public decimal SX1_3 { get => _sX1_3; set => SetPropertyValue(nameof(SX1_3), ref _sX1_3, value); }
        [DisplayName("SX1_5")]
        public decimal SX1_5 { get => _sX1_5; set => SetPropertyValue(nameof(SX1_5), ref _sX1_5, value); }
        [DisplayName("SX4_1")]
        public decimal SX4_1 { get => _sX4_1; set => SetPropertyValue(nameof(SX4_1), ref _sX4_1, value); }
        [DisplayName("SX4_2")]
        public decimal SX4_2 { get => _sX4_2; set => SetPropertyValue(nameof(SX4_2), ref _sX4_2, value); }
        [DisplayName("SX4_3")]
        public decimal SX4_3 { get => _sX4_3; set => SetPropertyValue(nameof(SX4_3), ref _sX4_3, value); }
        [DisplayName("SX4_4")]
        public decimal SX4_4 { get => _sX4_4; set => SetPropertyValue(nameof(SX4_4), ref _sX4_4, value); }
        [DisplayName("SX4_5")]
        public decimal SX4_5 { get => _sX4_5; set => SetPropertyValue(nameof(SX4_5), ref _sX4_5, value); }
        [DisplayName("SX4_6")]
        public decimal SX4_6 { get => _sX4_6; set => SetPropertyValue(nameof(SX4_6), ref _sX4_6, value); }
        [DisplayName("SX4_7")]
        public decimal SX4_7 { get => _sX4_7; set => SetPropertyValue(nameof(SX4_7), ref _sX4_7, value); }
        /// <summary>
        /// Credit carried out of the summary. Unlike the other fields, it is set apart from the SX1
        /// and SX4 groups.
        /// </summary>
        [DisplayName("SX33_Credito")]
        public decimal SX33_Credito { get => _sX33_Credito; set => SetPropertyValue(nameof(SX33_Credito), ref _sX33_Credito, value); }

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

        /// <summary>
        /// True when any listed field has a non-zero whole part; SX4_1 is among them, so a
        /// value only there counts the section as filled.
        /// </summary>
        public bool Compilato
        {
            get
            {
                return CompilatoAny(SX1_1, SX1_2, SX1_3, SX1_5, SX33_Credito, SX4_1, SX4_2, SX4_3, SX4_4, SX4_5, SX4_6, SX4_7);
            }
        }

        /// <summary>
        /// SX1_5 is subtracted while the other three are added. With SX1_1 = 100, SX1_2 = 25, SX1_3
        /// = 0 and SX1_5 = 10, the total is 115. The total goes negative when SX1_5 is larger than
        /// the sum of the rest.
        /// </summary>
        public decimal TotaleCampiSX1
        {
            get
            {
                return SX1_1 + SX1_2 + SX1_3 - SX1_5;
            }
        }

        /// <summary>
        /// Math.Truncate drops the fraction toward zero, so 0.75 and -0.40 both count as empty,
        /// while 1.00 and -1.20 count as filled. With no values, or with every value below one
        /// whole unit, it returns false.
        /// </summary>
        private bool CompilatoAny(params decimal[] values)
        {
            return values.Any(x => Math.Truncate(x) != 0);
        }
    }
}
