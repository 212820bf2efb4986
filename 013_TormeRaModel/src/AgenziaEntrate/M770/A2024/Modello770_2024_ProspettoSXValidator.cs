/*
 * Validator for Modello770_2024_ProspettoSX that declares no rules, so any instance passes it
 * unchanged.
 */
using FluentValidation;
using FluentValidation.Attributes;

using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    public class Modello770_2024_ProspettoSXValidator : AbstractValidator<Modello770_2024_ProspettoSX>
    {
    }//Modello770_2024_ProspettoSXValidator
}//TormeRa.Model.AgenziaEntrate.M770.A2024
