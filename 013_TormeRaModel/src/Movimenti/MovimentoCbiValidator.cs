/*
 * Validator tied to MovimentoCbi; it declares no rules.
 */
using FluentValidation;

namespace TormeRa.Model.Movimenti;

public class MovimentoCbiValidator : AbstractValidator<MovimentoCbi>
{
    public MovimentoCbiValidator()
    {
        
    }
}
