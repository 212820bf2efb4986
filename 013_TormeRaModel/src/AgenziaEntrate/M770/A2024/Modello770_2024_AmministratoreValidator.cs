/*
 * Validator for Modello770_2024_Amministratore that defines no rules, so validating that signer
 * record reports no failures.
 */
using FluentValidation;
using FluentValidation.Attributes;

using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    public class Modello770_2024_AmministratoreValidator : AbstractValidator<Modello770_2024_Amministratore>
    {
    }//Modello770_2024_AmministratoreValidator
}//TormeRa.Model.AgenziaEntrate.M770.A2024
