/*
 * Holds the nine withholding totals of the SS summary for the 2015 770 form as an XPO entity. The
 * totals are grouped into Ritenute, AddReg and AddCom sets of Acconto, Imposta and Sospese. Each
 * amount is stored through SetPropertyValue. On every read, Compilato passes all nine values to
 * CompilatoAny to tell whether any of them is non-zero at cent precision. The paired validator
 * declares no rules.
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
    /// Declares no rules, so validating an SS summary through it always reports success.
    /// </summary>
    public class Modello770_2015_ProspettoSSValidator : AbstractValidator<Modello770_2015_ProspettoSS>
    {
        public Modello770_2015_ProspettoSSValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2015_ProspettoSSValidator))]
    public class Modello770_2015_ProspettoSS : TrackedEntity<Guid>
    {

        public Modello770_2015_ProspettoSS()
            : base()
        {

        }

        public Modello770_2015_ProspettoSS(Session session) : base(session)
        {

        }

       
        /// <summary>
        /// The amounts are non-nullable and default to 0, which is what lets Compilato treat 0 as
        /// not filled.
        /// </summary>
        [DisplayName("RitenuteAcconto")]
        public decimal RitenuteAcconto
        {
            get
            {
                return this.
                    _ritenuteAcconto;
            }
            set
            {
                SetPropertyValue(nameof(this.RitenuteAcconto), ref this.
                     _ritenuteAcconto, value);
            }
        }
        decimal _ritenuteAcconto;

        [DisplayName("RitenuteImposta")]
        public decimal RitenuteImposta
        {
            get
            {
                return this.
                    _ritenuteImposta;
            }
            set
            {
                SetPropertyValue(nameof(this.RitenuteImposta), ref this.
                     _ritenuteImposta, value);
            }
        }
        decimal _ritenuteImposta;


        [DisplayName("RitenuteSospese")]
        public decimal RitenuteSospese
        {
            get
            {
                return this.
                    _ritenuteSospese;
            }
            set
            {
                SetPropertyValue(nameof(this.RitenuteSospese), ref this.
                     _ritenuteSospese, value);
            }
        }
        decimal _ritenuteSospese;

        [DisplayName("AddRegAcconto")]
        public decimal AddRegAcconto
        {
            get
            {
                return this.
                    _addRegAcconto;
            }
            set
            {
                SetPropertyValue(nameof(this.AddRegAcconto), ref this.
                     _addRegAcconto, value);
            }
        }
        decimal _addRegAcconto;

        [DisplayName("AddRegImposta")]
        public decimal AddRegImposta
        {
            get
            {
                return this.
                    _addRegImposta;
            }
            set
            {
                SetPropertyValue(nameof(this.AddRegImposta), ref this.
                     _addRegImposta, value);
            }
        }
        decimal _addRegImposta;


        [DisplayName("AddRegSospese")]
        public decimal AddRegSospese
        {
            get
            {
                return this.
                    _addRegSospese;
            }
            set
            {
                SetPropertyValue(nameof(this.AddRegSospese), ref this.
                     _addRegSospese, value);
            }
        }
        decimal _addRegSospese;

        [DisplayName("AddComAcconto")]
        public decimal AddComAcconto
        {
            get
            {
                return this.
                    _addComAcconto;
            }
            set
            {
                SetPropertyValue(nameof(this.AddComAcconto), ref this.
                     _addComAcconto, value);
            }
        }
        decimal _addComAcconto;

        [DisplayName("AddComImposta")]
        public decimal AddComImposta
        {
            get
            {
                return this.
                    _addComImposta;
            }
            set
            {
                SetPropertyValue(nameof(this.AddComImposta), ref this.
                     _addComImposta, value);
            }
        }
        decimal _addComImposta;


        [DisplayName("AddComSospese")]
        public decimal AddComSospese
        {
            get
            {
                return this.
                    _addComSospese;
            }
            set
            {
                SetPropertyValue(nameof(this.AddComSospese), ref this.
                     _addComSospese, value);
            }
        }
        decimal _addComSospese;


        /// <summary>
        /// Recomputed on every read and has no backing field. Argument order does not matter
        /// because only the presence of a non-zero value is tested. Any new amount property must be
        /// added to this call, or it will never mark the summary as filled.
        /// </summary>
        public bool Compilato
        {
            get
            {
                return CompilatoAny(AddRegAcconto, AddRegImposta,
AddRegSospese,
AddComAcconto,
AddComImposta,
AddComSospese,
RitenuteAcconto,
RitenuteImposta,
RitenuteSospese);
            }
        }


        /// <summary>
        /// Rounds each value to two decimals with the default to-even midpoint rule before
        /// comparing with zero. For example, 0.004 becomes 0.00 and is ignored, 0.006 becomes 0.01
        /// and counts, and 0.005 rounds to even, 0.00, so it is ignored too. Negative amounts count
        /// the same as positive ones. Any stops at the first match and returns false for an empty
        /// argument list.
        /// </summary>
        bool CompilatoAny(params decimal[] values)
        {
            return values.Any(x => Math.Round(x, 2) != 0);
        }

    }


}
