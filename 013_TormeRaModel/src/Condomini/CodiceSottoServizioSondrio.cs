/*
 * Holds a subservice code of at most seven characters for a Condominio, optionally tied to a
 * ContoCorrenteCondominio, and declares the FluentValidation rules that the class attribute binds
 * to it. Property setters go through SetPropertyValue like the other entities in this namespace.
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
    public class CodiceSottoservizioSondrioValidator : AbstractValidator<CodiceSottoservizioSondrio>
    {
        public CodiceSottoservizioSondrioValidator()
        {
            RuleFor(x => x.Condominio).NotNull();
            // NotNull lets an empty string through, and the length rule below skips null values,
            // so the two rules check different cases and both are needed.
            RuleFor(x => x.CodiceSottoServizio).NotNull().WithMessage("Il Codice del SottoServizio non deve essere nullo");
            // Seven matches the Size(7) column width on the property, so a value that passes
            // validation also fits the column.
            RuleFor(x => x.CodiceSottoServizio).MaximumLength(7).WithMessage("Il Codice del SottoServizio non deve superare i 7 caratteri");
        }
    }

    [ValidatorAttribute(typeof(CodiceSottoservizioSondrioValidator))]
    public class CodiceSottoservizioSondrio : TormeRa.Common.TrackedEntity<System.Guid>
    {
        public CodiceSottoservizioSondrio() { }
        public CodiceSottoservizioSondrio(Session session) : base(session) { }

        /// <summary>
        /// Named association: the matching collection on Condominio must use the same string.
        /// </summary>
        [DevExpress.Xpo.Association("Condominio-CodiceSottoservizioSondrio")]
        public Condominio Condominio
        {
            get => _condominio;
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }
        private Condominio _condominio;

        [Size(7)]
        [DisplayName("CodiceSottoServizio")]
        [Required(ErrorMessage = "Specificare il codice del Sottoservizio")]
        public string CodiceSottoServizio
        {
            get => _codiceSottoServizio;
            set => SetPropertyValue(nameof(CodiceSottoServizio), ref _codiceSottoServizio, value);
        }
        private string _codiceSottoServizio;

        public ContoCorrenteCondominio ContoCorrenteCondominio
        {
            get => _contoCorrente;
            set => SetPropertyValue(nameof(ContoCorrenteCondominio), ref _contoCorrente, value);
        }
        private ContoCorrenteCondominio _contoCorrente;

    }
}
