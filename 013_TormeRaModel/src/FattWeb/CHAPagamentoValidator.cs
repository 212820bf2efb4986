namespace TormeRa.Model.FattWeb
{
    using TormeRa.Common;
    using TormeRa.Common.Base;
    using TormeRa.Common.Enum;
    using TormeRa.Model.Anagrafiche;
    using TormeRa.Model.Condomini;
    using TormeRa.Model.Condomini.Fondi;
    using TormeRa.Model.Utenti;
    using Code;
    using DevExpress.Xpo;
    using FluentValidation;
    using FluentValidation.Attributes;
    using Newtonsoft.Json;
    using Service;
    using TormeRa.Model.PaghePrime;
    /// <summary>
    /// Validates Pagamenti.Pagamento, not a CHA type, even though the name would suggest otherwise;
    /// it holds no rules yet, so validation always passes.
    /// </summary>
    public class CHAPagamentoValidator : AbstractValidator<Pagamenti.Pagamento>
    {
        public CHAPagamentoValidator()
        {
        }
    }

}
