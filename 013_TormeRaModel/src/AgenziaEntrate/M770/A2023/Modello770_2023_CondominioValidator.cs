/*
 * Validator for Modello770_2023_Condominio that declares no rules, so any instance passes it.
 */
using FluentValidation;
using FluentValidation.Attributes;

using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2023
{
    public class Modello770_2023_CondominioValidator : AbstractValidator<Modello770_2023_Condominio>
    {
    }//Modello770_2023_CondominioValidator
}//TormeRa.Model.AgenziaEntrate.M770.A2023
