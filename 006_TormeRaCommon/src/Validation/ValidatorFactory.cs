using System.Collections.Concurrent;
using System.Reflection;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Common.Validation
{
    /// <summary>
    /// Finds the validator of a type through the [Validator(typeof(...))] attribute on it (or on a
    /// base class). One instance of each validator class is built and reused. A type without the
    /// attribute has no validator: null is returned.
    /// </summary>
    public class ValidatorFactory : ValidatorFactoryBase
    {
        private readonly ConcurrentDictionary<Type, IValidator> _validators = new ConcurrentDictionary<Type, IValidator>();

        public static ValidatorFactory Current { get; } = new ValidatorFactory();

        public override IValidator CreateInstance(Type validatorType)
        {
            // validatorType is IValidator<T> for the validated type T.
            var validatedType = validatorType.IsGenericType ? validatorType.GetGenericArguments()[0] : validatorType;
            var attribute = validatedType.GetCustomAttribute<ValidatorAttribute>(true);
            if (attribute?.ValidatorType == null)
            {
                return null;
            }

            return _validators.GetOrAdd(attribute.ValidatorType, t => (IValidator)Activator.CreateInstance(t));
        }
    }
}
