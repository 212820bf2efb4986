/*
 * Contract returning a FluentValidation ValidationResult for the implementing object.
 */
using FluentValidation.Results;

namespace TormeRa.Utils.Validation
{
   public interface IValidatable
   {
      ValidationResult GetValidationResult();
   }
}
