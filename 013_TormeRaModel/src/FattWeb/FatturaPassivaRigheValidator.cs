/*
 * Declares a FluentValidation validator for FatturaPassivaRighe that registers no rules, so every
 * instance passes.
 */
namespace TormeRa.Model.FattWeb
{
	using FluentValidation;

	/// <summary>
	/// Validator of FatturaPassivaRighe. 
	/// </summary>
	public class FatturaPassivaRigheValidator : AbstractValidator<FatturaPassivaRighe>
	{
		public FatturaPassivaRigheValidator() : base()
		{
		}
	}
}
