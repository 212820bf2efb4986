/*
 * Validator for the 2023 model; it adds no rules beyond those inherited from
 * Modello770BaseValidator.
 */
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2023
{
    public class Modello770_2023Validator : Modello770BaseValidator<Modello770_2023>
    {
    }//Modello770_2023Validator
}//TormeRa.Model.AgenziaEntrate.M770.A2023
