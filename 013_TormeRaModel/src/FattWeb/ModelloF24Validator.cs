/*
 * Declares the FluentValidation rules for CHAModelloF24. Its only rule rejects an instance whose
 * ContoCorrente reference is null.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using FluentValidation;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Studi;


namespace TormeRa.Model.FattWeb;

public class ModelloF24Validator : AbstractValidator<CHAModelloF24>
{
    public ModelloF24Validator()
    {
        #region Regole
        RuleFor(x => x.ContoCorrente).NotNull();
        #endregion
    }
}
