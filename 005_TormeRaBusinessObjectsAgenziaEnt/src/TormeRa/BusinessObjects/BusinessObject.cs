/*
 * Serves as the base for business objects. It combines ReactiveObject change notification with
 * IDXDataErrorInfo, so DevExpress editors can show per-property errors. The errors come from the
 * FluentValidation validator that ValidatorFactory.Current returns for the object's runtime type.
 */
using TormeRa.Common;
using TormeRa.Common.Validation;
using DevExpress.XtraEditors.DXErrorProvider;
using FluentValidation;
using FluentValidation.Results;
using ReactiveUI;
using System.Linq;
using YAXLib;

namespace TormeRa.BusinessObjects
{
    [YAXSerializableType(FieldsToSerialize = YAXSerializationFields.PublicPropertiesOnly)]
    public class BusinessObject : ReactiveObject, IDXDataErrorInfo
    {
        public void GetPropertyError(string propertyName, ErrorInfo info)
        {
            var validator = ValidatorFactory.Current.GetValidator(GetType());

            GetPropertyError(validator, propertyName, info);
        }

        public void GetPropertyError(IValidator validator, string propertyName, ErrorInfo info)
        {
            // With no validator or no property name, the method returns and leaves the ErrorInfo
            // untouched.
            if (validator == null || string.IsNullOrEmpty(propertyName))
            {
                return;
            }
            var result = validator.Validate(this, propertyName);
            if (!result.IsValid)
            {
                // IsValid is false only when there is at least one error, so Aggregate always has
                // an element. For example, failures "A" and "B" become "A\nB".
                info.ErrorText = result.Errors.Select(x => x.ErrorMessage).Aggregate((cur, next) => cur + "\n" + next);
            }
        }

        public void GetError(ErrorInfo info)
        {

        }

        public ValidationResult GetValidationResult()
        {
            var validator = ValidatorFactory.Current.GetValidator(GetType());
            return validator.Validate(this);
        }
    }
}
