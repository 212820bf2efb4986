/*
 * Associates a FluentValidation AbstractValidator with Modello770_2016_RighaST rows so they can be
 * validated through FluentValidation.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;

namespace TormeRa.Model.AgenziaEntrate.M770.A2016
{
    public class Modello770_2016_RighaSTValidator : AbstractValidator<Modello770_2016_RighaST>
    {
        public Modello770_2016_RighaSTValidator()
        {
        }
    }
}
