/*
 * Stores a numbering range for a condominio, optionally tied to one of its bank accounts, and
 * tracks the last number used. The validator requires a condominio, a start above zero and an end
 * above the start. Rimanenza derives from these three values how many numbers are still free in
 * the range.
 */
using TormeRa.Common;
using System;
using DevExpress.Xpo;
using System.ComponentModel;
using FluentValidation;
using FluentValidation.Attributes;
using System.ComponentModel.DataAnnotations;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Model.Condomini
{
    public class RangeProgressiviValidator : AbstractValidator<RangeProgressivi>
    {
        public RangeProgressiviValidator()
        {
            RuleFor(x => x.Condominio).NotNull();

            RuleFor(x => x.ValoreIniziale).GreaterThan(0).WithMessage("Il valore iniziale deve essere maggiore di zero");
            // The lambda overload compares against the ValoreIniziale of the same object; for
            // example, a range of 10 to 10 fails and 10 to 11 passes.
            RuleFor(x => x.ValoreFinale).GreaterThan(x => x.ValoreIniziale).WithMessage("Il valore finale deve essere maggiore del valore iniziale");
        }
    }

    [Validator(typeof(RangeProgressiviValidator))]
    public class RangeProgressivi : TrackedEntity<Guid>
    {
        private Condominio _condominio;
        private int _valoreIniziale;
        private int _valoreFinale;
        private int _ultimoUtilizzato;
        private ContoCorrenteCondominio _contoCorrente;

        public RangeProgressivi() { }

        public RangeProgressivi(Session session) : base(session) { }

        [DevExpress.Xpo.Association("Condominio-RangeProgressivi")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue<Condominio>("Condominio", ref _condominio, value); }
        }

        ///<summary>
        ///Specificare il valore iniziale del Range
        ///</summary>
        [Required(ErrorMessage = "Specificare il valore iniziale del Range")]
        [System.ComponentModel.DisplayName("ValoreIniziale")]
        public int ValoreIniziale
        {
            get { return _valoreIniziale; }
            set { SetPropertyValue("ValoreIniziale", ref _valoreIniziale, value); }
        }

        ///<summary>
        ///Specificare il valore finale del Range
        ///</summary>
        [Required(ErrorMessage = "Specificare il valore finale del Range")]
        [System.ComponentModel.DisplayName("ValoreFinale")]
        public int ValoreFinale
        {
            get { return _valoreFinale; }
            set { SetPropertyValue("ValoreFinale", ref _valoreFinale, value); }
        }

        ///<summary>
        ///Ultimo valore utilizzato
        ///</summary>
        [System.ComponentModel.DisplayName("UltimoUtilizzato")]
        public int UltimoUtilizzato
        {
            // Defaults to 0. Any value below ValoreIniziale is treated by Rimanenza as meaning
            // that no number of the range has been used yet.
            get { return _ultimoUtilizzato; }
            set { SetPropertyValue("UltimoUtilizzato", ref _ultimoUtilizzato, value); }
        }

        /// <summary>
        /// Counts inclusively while the range is unused, then counts what lies after the last used
        /// number. For the range 1 to 100: a last value of 0 gives 100 - 1 + 1 = 100, and a last
        /// value of 40 gives 60.
        /// </summary>
        public virtual int Rimanenza
        {
            get
            {
                int differenza;

                if (UltimoUtilizzato < ValoreIniziale)
                {
                    differenza = ValoreFinale - ValoreIniziale + 1;
                }
                else
                {
                    differenza = ValoreFinale - UltimoUtilizzato;
                }

                // A last value past the end, for example 120 against an end of 100, would give
                // -20; it is clamped to 0 here.
                if (differenza < 0)
                {
                    differenza = 0;
                }

                return differenza;
            }
        }

        ///<summary>
        ///Specificare il conto corrente relativo alla numerazione
        ///</summary>
        public ContoCorrenteCondominio ContoCorrenteCondominio
        {
            // There is no Association attribute, so this is a one-way reference to the account.
            get { return _contoCorrente; }
            set { SetPropertyValue("ContoCorrenteCondominio", ref _contoCorrente, value); }
        }
    }
}
