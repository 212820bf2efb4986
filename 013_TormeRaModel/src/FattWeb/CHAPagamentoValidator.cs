namespace TormeRa.Model.FattWeb
{
    using TormeRa.Common;
    using TormeRa.Model.Anagrafiche;
    using TormeRa.Model.Condomini;
    using TormeRa.Model.Condomini.Fondi;
    using DevExpress.Xpo;
    using FluentValidation;
    using FluentValidation.Attributes;
    using Newtonsoft.Json;
    /// <summary>
    /// Validates CHAPagamento; it holds no rules yet, so validation always passes.
    /// </summary>
    public class CHAPagamentoValidator : AbstractValidator<CHAPagamento>
    {
        public CHAPagamentoValidator()
        {
        }
    }

}
