/*
 * Declares a FluentValidation rule set for Comune and a Comune entity keyed through Entity<int>.
 * The Validator attribute ties the two, so validation code can find the rules from the type alone.
 * The entity stores CodiceIstat, Denominazione and SiglaProvincia, and it owns its CapComune rows
 * through an aggregated association.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Lookups
{
    public class ComuneValidator : AbstractValidator<Comune>
    {
        public ComuneValidator()
        {
            // WithMessage attaches only to the Length check, so a null CodiceIstat reports the
            // default NotNull message. The limit of 6 matches the Size(6) column.
            RuleFor(r => r.CodiceIstat).NotNull().Length(1, 6).WithMessage("Valore non conforme o duplicato");
            // FluentValidation's Length passes a null value, so a missing Denominazione is
            // accepted; only an empty string or one longer than 200 characters fails.
            RuleFor(r => r.Denominazione).Length(1, 200).WithMessage("Valore non conforme");
            RuleFor(r => r.SiglaProvincia).Length(1, 2).WithMessage("Valore non conforme");
        }
    }

    [Validator(typeof(ComuneValidator))]
    public class Comune : Entity<int>
    {
        string _codiceIstat = null;
        [Size(6)]
        [DisplayName("CodiceIstat")]
        public string CodiceIstat
        {
            get
            {
                return _codiceIstat;
            }
            set
            {
                SetPropertyValue<string>("CodiceIstat", ref _codiceIstat, value);
            }
        }
        string _denominazione = null;
        [Size(200)]
        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get
            {
                return _denominazione;
            }
            set
            {
                SetPropertyValue<string>("Denominazione", ref _denominazione, value);
            }
        }
        string _siglaProvincia = null;
        [Size(2)]
        [DisplayName("SiglaProvincia")]
        public string SiglaProvincia
        {
            get
            {
                return _siglaProvincia;
            }
            set
            {
                SetPropertyValue<string>("SiglaProvincia", ref _siglaProvincia, value);
            }
        }
        /// <summary>
        /// Aggregated with DeleteOnRemove, so removing a CapComune from this collection deletes it.
        /// The name passed to GetCollection must equal the property name.
        /// </summary>
        [Aggregated, Association(@"Comune-CapComune"), DeleteOnRemove, DisplayName("CapComune")]
        public XPCollection<CapComune> CapComuni
        {
            get
            {
                return GetCollection<CapComune>("CapComuni");
            }
        }
        public Comune() { }
        public Comune(Session session) : base(session) { }
    }
}
