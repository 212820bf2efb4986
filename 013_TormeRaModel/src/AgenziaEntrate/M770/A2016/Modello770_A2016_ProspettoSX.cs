/*
 * Stores the SX summary fields of a Modello770_2016 as decimals on an XPO entity, with a
 * FluentValidation validator bound by attribute. Modello770_2016.AggiornaSX writes SX1_3, SX4_3,
 * SX4_4, SX4_6, SX5_3, SX5_4, SX5_6 and SX33_Credito, reading TotaleCampiSX1 along the way. The
 * remaining fields are only read there or left as entered. Compilato and TotaleCampiSX1 are
 * computed on every read and are not persisted.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.Linq;

namespace TormeRa.Model.AgenziaEntrate.M770.A2016
{
    /// <summary>
    /// The Validator attribute on the entity below links this validator to it.
    /// </summary>
    public class Modello770_2016_ProspettoSXValidator : AbstractValidator<Modello770_2016_ProspettoSX>
    {
        public Modello770_2016_ProspettoSXValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2016_ProspettoSXValidator))]
    public class Modello770_2016_ProspettoSX : TormeRa.Common.TrackedEntity<Guid>
    {
        public Modello770_2016_ProspettoSX() { }
        public Modello770_2016_ProspettoSX(Session session) : base(session) { }

        /// <summary>
        /// SX1_1 and SX1_2 feed TotaleCampiSX1, and AggiornaSX never overwrites either of them.
        /// </summary>
        private decimal _sX1_1;
        [DisplayName("SX1_1")]
        public decimal SX1_1
        {
            get { return _sX1_1; }
            set { SetPropertyValue("SX1_1", ref _sX1_1, value); }
        }

        private decimal _sX1_2;
        [DisplayName("SX1_2")]
        public decimal SX1_2
        {
            get { return _sX1_2; }
            set { SetPropertyValue("SX1_2", ref _sX1_2, value); }
        }

        private decimal _sX1_3;
        [DisplayName("SX1_3")]
        public decimal SX1_3
        {
            get { return _sX1_3; }
            set { SetPropertyValue("SX1_3", ref _sX1_3, value); }
        }

        /// <summary>
        /// AggiornaSX reads SX4_2 as entered and adds it into SX4_6.
        /// </summary>
        private decimal _sX4_2;
        [DisplayName("SX4_2")]
        public decimal SX4_2
        {
            get { return _sX4_2; }
            set { SetPropertyValue("SX4_2", ref _sX4_2, value); }
        }

        private decimal _sX4_3;
        [DisplayName("SX4_3")]
        public decimal SX4_3
        {
            get { return _sX4_3; }
            set { SetPropertyValue("SX4_3", ref _sX4_3, value); }
        }

        private decimal _sX4_4;
        [DisplayName("SX4_4")]
        public decimal SX4_4
        {
            get { return _sX4_4; }
            set { SetPropertyValue("SX4_4", ref _sX4_4, value); }
        }

        /// <summary>
        /// SX4_5 is subtracted in SX4_6, and AggiornaSX does not set it.
        /// </summary>
        private decimal _sX4_5;
        [DisplayName("SX4_5")]
        public decimal SX4_5
        {
            get { return _sX4_5; }
            set { SetPropertyValue("SX4_5", ref _sX4_5, value); }
        }

        private decimal _sX4_6;
        [DisplayName("SX4_6")]
        public decimal SX4_6
        {
            get { return _sX4_6; }
            set { SetPropertyValue("SX4_6", ref _sX4_6, value); }
        }

        /// <summary>
        /// SX4_7 and SX5_7 take no part in AggiornaSX and only count toward Compilato.
        /// </summary>
        private decimal _sX4_7;
        [DisplayName("SX4_7")]
        public decimal SX4_7
        {
            get { return _sX4_7; }
            set { SetPropertyValue("SX4_7", ref _sX4_7, value); }
        }

        private decimal _sX5_2;
        [DisplayName("SX5_2")]
        public decimal SX5_2
        {
            get { return _sX5_2; }
            set { SetPropertyValue("SX5_2", ref _sX5_2, value); }
        }

        private decimal _sX5_3;
        [DisplayName("SX5_3")]
        public decimal SX5_3
        {
            get { return _sX5_3; }
            set { SetPropertyValue("SX5_3", ref _sX5_3, value); }
        }

        private decimal _sX5_4;
        [DisplayName("SX5_4")]
        public decimal SX5_4
        {
            get { return _sX5_4; }
            set { SetPropertyValue("SX5_4", ref _sX5_4, value); }
        }

        private decimal _sX5_5;
        [DisplayName("SX5_5")]
        public decimal SX5_5
        {
            get { return _sX5_5; }
            set { SetPropertyValue("SX5_5", ref _sX5_5, value); }
        }

        private decimal _sX5_6;
        [DisplayName("SX5_6")]
        public decimal SX5_6
        {
            get { return _sX5_6; }
            set { SetPropertyValue("SX5_6", ref _sX5_6, value); }
        }

        private decimal _sX5_7;
        [DisplayName("SX5_7")]
        public decimal SX5_7
        {
            get { return _sX5_7; }
            set { SetPropertyValue("SX5_7", ref _sX5_7, value); }
        }

        /// <summary>
        /// AggiornaSX sets this as a copy of SX4_6.
        /// </summary>
        private decimal _sX33_Credito;
        [DisplayName("SX33_Credito")]
        public decimal SX33_Credito
        {
            get { return _sX33_Credito; }
            set { SetPropertyValue("SX33_Credito", ref _sX33_Credito, value); }
        }

        /// <summary>
        /// This is true when at least one of the sixteen SX fields has a nonzero whole part. A form
        /// whose fields all lie strictly between -1 and 1, for example SX1_1 = 0.40 with the rest
        /// at 0, counts as not filled in.
        /// </summary>
        public bool Compilato
        {
            get {
                return CompilatoAny(
                    SX1_1,
                    SX1_2,
                    SX1_3,
                    SX33_Credito,
                    SX4_2,
                    SX4_3,
                    SX4_4,
                    SX4_5,
                    SX4_6,
                    SX4_7,
                    SX5_2,
                    SX5_3,
                    SX5_4,
                    SX5_5,
                    SX5_6,
                    SX5_7);
            }
        }

        /// <summary>
        /// The total is computed on each read and not stored. AggiornaSX reads it right after
        /// writing SX1_3, so the new value is included: SX1_1 = 5, SX1_2 = 0 and SX1_3 = 7 give 12.
        /// </summary>
        public decimal TotaleCampiSX1 => SX1_1 + SX1_2 + SX1_3;

        /// <summary>
        /// Math.Truncate drops the fraction toward zero, so both -0.9 and 0.9 count as 0. With no
        /// arguments, Any returns false.
        /// </summary>
        private bool CompilatoAny(params decimal[] values)
        {
            return values.Any(x => Math.Truncate(x) != 0);
        }

        
    }
}
