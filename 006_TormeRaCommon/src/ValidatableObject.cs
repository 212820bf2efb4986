/*
 * Gives non-persistent observable objects the same FluentValidation-to-editor error reporting as
 * Entity. It differs in two ways: no "!Key" marker is stripped, and a passing property leaves info
 * unchanged instead of clearing it.
 */
using System.Linq;

using DevExpress.XtraEditors.DXErrorProvider;
using FluentValidation;

using TormeRa.Common.Validation;

namespace TormeRa.Common {
    public class ValidatableObject : Observable, IDXDataErrorInfo {
        public void GetPropertyError (string propertyName, ErrorInfo info) {
            var v = ValidatorFactory.Current.GetValidator (GetType ());
            GetPropertyError (v, propertyName, info);
        }

        public void GetPropertyError (IValidator validator, string propertyName, ErrorInfo info) {
            if (validator == null || string.IsNullOrEmpty (propertyName)) {
                return;
            }

            var result = validator.Validate (this, new [] { propertyName });
            if (!result.IsValid) {
                // Failure messages are joined with newlines, so two messages show as two lines in
                // the editor tooltip.
                info.ErrorText = result.Errors.Select (x => x.ErrorMessage).Aggregate ((cur, next) => cur + "\n" + next);
            }
        }

        public void GetError (ErrorInfo info) {
        }
    }
}
