/*
 * Declares the validator for Modello770_2021_Amministratore, whose constructor adds no rules.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2021 
{
	public class Modello770_2021_AmministratoreValidator : AbstractValidator<Modello770_2021_Amministratore>
	{
        public Modello770_2021_AmministratoreValidator()
		{
		}
	}
}
