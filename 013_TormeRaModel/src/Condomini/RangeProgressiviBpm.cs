/*
 * Models a block of integer progressive numbers reserved for a Condominio, optionally for one
 * ContoCorrenteCondominio and a four-character year, with the last number handed out stored in
 * UltimoUtilizzato. The validator requires a positive start and an end strictly above it, and
 * Rimanenza derives how many numbers are still free from those three values.
 */
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.ComponentModel.DataAnnotations;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Condomini
{
    public class RangeProgressiviBpmValidator : AbstractValidator<RangeProgressiviBpm>
    {
        public RangeProgressiviBpmValidator()
        {
            RuleFor(x => x.Condominio).NotNull();
            // The int property defaults to 0, so this rule is what rejects a range whose start was
            // never set.
            RuleFor(x => x.ValoreIniziale).GreaterThan(0).WithMessage("Il valore iniziale deve essere maggiore di zero");
            // The comparison is strict, so a single-number range such as 5 to 5 fails;
            // UltimoUtilizzato and Anno have no rules.
            RuleFor(x => x.ValoreFinale ).GreaterThan(x => x.ValoreIniziale).WithMessage("Il valore finale deve essere maggiore del valore iniziale");

        }
    }

        [ValidatorAttribute(typeof(RangeProgressiviBpmValidator))]
    public class RangeProgressiviBpm : TormeRa.Common.TrackedEntity<System.Guid>
    {
        public RangeProgressiviBpm() { }
        public RangeProgressiviBpm(Session session) : base(session) { }

        [DevExpress.Xpo.Association("Condominio-RangeProgressiviBpm")]
        public Condominio Condominio
        {
            get => _condominio;
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }
        private Condominio _condominio;

        [DisplayName("ValoreIniziale")]
        [Required(ErrorMessage = "Specificare il valore iniziale del Range")]
        public int ValoreIniziale
        {
            get => _valoreIniziale;
            set => SetPropertyValue(nameof(ValoreIniziale), ref _valoreIniziale, value);
        }
        private int _valoreIniziale;

        [DisplayName("ValoreFinale")]
        [Required(ErrorMessage = "Specificare il valore finale del Range")]
        public int ValoreFinale
        {
            get => _valoreFinale;
            set => SetPropertyValue(nameof(ValoreFinale), ref _valoreFinale, value);
        }
        private int _valoreFinale;

        [DisplayName("UltimoUtilizzato")]
        public int UltimoUtilizzato
        {
            get => _ultimoUtilizzato;
            set => SetPropertyValue(nameof(UltimoUtilizzato), ref _ultimoUtilizzato, value);
        }
        private int _ultimoUtilizzato;

        [DisplayName("Anno")]
        [Size(4)]
        public string Anno
        {
            get => _anno;
            set => SetPropertyValue(nameof(Anno), ref _anno, value);
        }
        private string _anno;

        public virtual int Rimanenza
        {
            get 
            {
                int rem;
                // A last value below the start, such as the default 0, means nothing has been used
                // yet: a range of 100 to 199 then gives 199 - 100 + 1 = 100.
                if (UltimoUtilizzato < ValoreIniziale)
                    rem = ValoreFinale - ValoreIniziale + 1;
                else
                    rem = ValoreFinale - UltimoUtilizzato;

                // Otherwise the count is the end minus the last value used, e.g. 199 - 150 = 49; a
                // last value beyond the end would give a negative count, which is clamped to 0.
                if (rem < 0)
                    rem = 0;

                return rem;
            }
        }

        public ContoCorrenteCondominio ContoCorrenteCondominio
        {
            get => _contoCorrente;
            set => SetPropertyValue(nameof(ContoCorrenteCondominio), ref _contoCorrente, value);
        }
        private ContoCorrenteCondominio _contoCorrente;
    }
}
