/*
 * Declares the FluentValidation validator that PraticaDetrazioneFiscale names in its Validator
 * attribute; its constructor adds no rules.
 */
using FluentValidation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using FluentValidation.Attributes;
using TormeRa.Model.Studi;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class PraticaDetrazioneFiscaleValidator : AbstractValidator<PraticaDetrazioneFiscale>
    {
        public PraticaDetrazioneFiscaleValidator()
        {
        }
    }
}
