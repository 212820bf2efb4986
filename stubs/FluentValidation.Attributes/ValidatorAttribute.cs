// Stand-in for FluentValidation.Attributes.ValidatorAttribute (FluentValidation 8), missing from FluentValidation 9:
// names the validator class of the type or property it marks.
namespace FluentValidation.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public class ValidatorAttribute : Attribute
    {
        public ValidatorAttribute(Type validatorType)
        {
            ValidatorType = validatorType;
        }

        public Type ValidatorType { get; }
    }
}
