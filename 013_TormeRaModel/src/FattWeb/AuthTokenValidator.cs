/*
 * Validator linked to AuthToken; its constructor registers no rules, so every token passes.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Studi;

using FluentValidation;

namespace TormeRa.Model.FattWeb
{
  public class AuthTokenValidator : AbstractValidator<AuthToken>
  {
    public AuthTokenValidator()
    {


    }
  }
}
