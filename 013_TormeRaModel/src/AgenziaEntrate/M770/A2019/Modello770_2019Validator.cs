/*
 * Binds the 2019 model to the shared base validator and adds no rules of its own.
 */
using TormeRa.Model;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2019
{
    public class Modello770_2019Validator : Modello770BaseValidator<Modello770_2019>
    {
        public Modello770_2019Validator()
        {

        }
    }
}
