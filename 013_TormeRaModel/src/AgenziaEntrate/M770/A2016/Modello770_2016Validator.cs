/*
 * Validates Modello770_2016 using only the rules inherited from Modello770BaseValidator and adds
 * none of its own.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Core;
using FluentValidation;

namespace TormeRa.Model.AgenziaEntrate.M770.A2016
{

    public class Modello770_2016Validator : Modello770BaseValidator<Modello770_2016>
    {
        public Modello770_2016Validator()
        {
           
        }
    }
}
