using DevExpress.Xpo;
using TormeRa.Common;
using FluentValidation.Attributes;
using FluentValidation;
using TormeRa.Core;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Fatture;
using TormeRa.Model.Fornitori;
using TormeRa.Model.Fiscale.Quadri;
using TormeRa.Model.Studi;
using TormeRa.Model.Studi.Quadri;
using TormeRa.Model.Amministrazioni;
using TormeRa.Model.Fiscale;


namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// This validator has no rules, so every CHAScadenzaPagamento instance passes validation.
    /// </summary>
    public class CHAScadenzePagamentoValidator : AbstractValidator<CHAScadenzaPagamento>
    {
        public CHAScadenzePagamentoValidator() { }
    }
}
