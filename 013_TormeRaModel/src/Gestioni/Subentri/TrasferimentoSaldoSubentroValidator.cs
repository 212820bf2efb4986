/*
 * Validator bound to TrasferimentoSaldoSubentro through its Validator attribute; it defines no
 * rules, so validation always succeeds.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Subentri
{
    public class TrasferimentoSaldoSubentroValidator : AbstractValidator<TrasferimentoSaldoSubentro>
    {
        public TrasferimentoSaldoSubentroValidator()
        {
        }
    }
}
