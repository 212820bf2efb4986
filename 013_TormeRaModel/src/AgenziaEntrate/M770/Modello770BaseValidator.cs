/*
 * Generic validator base for Modello770Base types; its constructor adds no rules, so subclasses
 * supply all checks.
 */
using FluentValidation;

namespace TormeRa.Model.AgenziaEntrate.M770
{
    public class Modello770BaseValidator<T> : AbstractValidator<T> where T : Modello770Base
    {
        #region Constructors

        public Modello770BaseValidator()
        {
        }

        #endregion Constructors
    }
}
