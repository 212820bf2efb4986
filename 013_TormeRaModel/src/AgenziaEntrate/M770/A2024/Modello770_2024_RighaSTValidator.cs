/*
 * Validator for Modello770_2024_RighaST that declares no rules, so every row passes it unchanged.
 */
using FluentValidation;
using FluentValidation.Attributes;

using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    public class Modello770_2024_RighaSTValidator : AbstractValidator<Modello770_2024_RighaST>
    {
    }//Modello770_2024_RighaSTValidator
}//TormeRa.Model.AgenziaEntrate.M770.A2024
