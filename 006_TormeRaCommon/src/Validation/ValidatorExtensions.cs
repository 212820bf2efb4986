using System.Linq;
using FluentValidation;
using FluentValidation.Internal;
using FluentValidation.Results;

namespace TormeRa.Common.Validation
{
    public static class ValidatorExtensions
    {
        /// <summary>
        /// Validates the instance through a validator known only as IValidator (FluentValidation 9
        /// offers this for IValidator&lt;T&gt; only): only the rules of the named properties, or
        /// every rule when no property is named.
        /// </summary>
        public static ValidationResult Validate(this IValidator validator, object instance, params string[] properties)
        {
            var validatedType = validator.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IValidator<>))
                .Select(i => i.GetGenericArguments()[0])
                .FirstOrDefault(t => t.IsInstanceOfType(instance)) ?? typeof(object);
            IValidatorSelector selector = properties == null || properties.Length == 0
                ? (IValidatorSelector)new DefaultValidatorSelector()
                : new MemberNameValidatorSelector(properties);
            var contextType = typeof(ValidationContext<>).MakeGenericType(validatedType);
            var context = (IValidationContext)Activator.CreateInstance(contextType, instance, new PropertyChain(), selector);
            return validator.Validate(context);
        }
    }
}
