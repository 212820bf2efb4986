/*
 * FluentValidation validator for ModelloAc that declares no rules, so validating any ModelloAc
 * succeeds.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini;
using TormeRa.Model.Fatture;
using TormeRa.Model.Fornitori;
using DevExpress.Xpo;
using FluentValidation;

namespace TormeRa.Model.AgenziaEntrate.AC
{
    public class ModelloAcValidator : AbstractValidator<ModelloAc>
    {
        public ModelloAcValidator()
        {
        }
    }
}
