/*
 * Declares the FluentValidation validator for CHAScadenzaPagamento; its constructor adds no rules,
 * so every instance validates without errors.
 */
using DevExpress.Xpo;
using TormeRa.Common;
using FluentValidation.Attributes;
using FluentValidation;
using TormeRa.Core;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Fatture;
using TormeRa.Model.Fornitori;
using TormeRa.Model.Studi;


namespace TormeRa.Model.FattWeb
{
    public class CHAScadenzePagamentoValidator : AbstractValidator<CHAScadenzaPagamento>
    {
        public CHAScadenzePagamentoValidator() { }
    }
}
