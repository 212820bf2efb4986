/*
 * Declares an empty FluentValidation validator for Modello770_2025_ProspettoSX. With no rules
 * added, validating through it reports no errors.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using FluentValidation.Attributes;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2025 {
    public class Modello770_2025_ProspettoSXValidator : AbstractValidator<Modello770_2025_ProspettoSX> {
        public Modello770_2025_ProspettoSXValidator() : base() { }
    };
}
