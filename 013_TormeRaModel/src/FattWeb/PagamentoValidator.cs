/*
 * Declares a FluentValidation validator for ScadenzaPagamentoPassiva. Its constructor adds no
 * rules, so any instance validated through it yields no errors.
 */
using TormeRa.Common;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb {
    public class PagamentoValidator : AbstractValidator<ScadenzaPagamentoPassiva> {
        public PagamentoValidator() {
        }
    }
}
