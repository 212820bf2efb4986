/*
 * Defines a band (Min, Max, Coefficiente and an optional label) attached to a LetturaVoce, with a
 * validator requiring a non-negative Min and a Max not below it. New bands start at 0-0 with
 * coefficient 1. GetEtichettaPredefinita supplies the label Lettura uses when a band has none.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using System.Linq;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;


namespace TormeRa.Model.Gestioni.Letture
{
    public class LetturaFasciaVoceValidator : AbstractValidator<LetturaFasciaVoce>
    {
        public LetturaFasciaVoceValidator()
        {
            RuleFor(x => x.Min).GreaterThanOrEqualTo(0);
            // A Max equal to Min is accepted, so the 0-0 band created by AfterConstruction passes
            // validation.
            RuleFor(x => x.Max).GreaterThanOrEqualTo(x => x.Min);
        }
    }
    [Validator(typeof(LetturaFasciaVoceValidator))]
    public class LetturaFasciaVoce : TrackedEntity<Guid>
    {
        public LetturaFasciaVoce() { }
        public LetturaFasciaVoce(Session session) : base(session) { }

        /// <summary>
        /// XPO runs this only for new objects; loaded bands keep their stored values, and
        /// ExecuteXmlLoad overwrites these defaults right after construction.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Coefficiente = 1;
            Min = 0;
            Max = 0;
        }
        private LetturaVoce _voce;
        [Association("LetturaVoce-LetturaFasciaVoce")]
        [DevExpress.Xpo.DisplayName("Voce")]
        public LetturaVoce Voce
        {
            get { return _voce; }
            set { SetPropertyValue(nameof(Voce), ref _voce, value); }
        }

        private string _etichettaFascia;
        /// <summary>
        /// The label column holds at most 50 characters.
        /// </summary>
        [Size(50)]
        [DisplayName("EtichettaFascia")]
        public string EtichettaFascia
        {
            get { return _etichettaFascia; }
            set { SetPropertyValue(nameof(EtichettaFascia), ref _etichettaFascia, value); }
        }

        private decimal _min;
        [DisplayName("Min")]
        public decimal Min
        {
            get { return _min; }
            set { SetPropertyValue(nameof(Min), ref _min, value); }
        }

        private decimal _max;
        [DisplayName("Max")]
        public decimal Max
        {
            get { return _max; }
            set { SetPropertyValue(nameof(Max), ref _max, value); }
        }

        private float _coefficiente;
        [DisplayName("Coefficiente")]
        public float Coefficiente
        {
            get { return _coefficiente; }
            set { SetPropertyValue(nameof(Coefficiente), ref _coefficiente, value); }
        }

        /// <summary>
        /// Formats Min and Max with the "0" custom format, which rounds to whole numbers: Min 2.4
        /// and Max 7.6 give "2-8", and a default band gives "0-0".
        /// </summary>
        public string GetEtichettaPredefinita()
        {
            return string.Format("{0:0}-{1:0}", Min, Max);
        }
    }
}
