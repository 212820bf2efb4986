/*
 * Applies the RigaGenericaValidator rules to RigaErario and adds none of its own.
 */
using TormeRa.Common.Extensions;
using FluentValidation;

namespace TormeRa.Model.Pagamenti.F24
{
    public class RigaErarioValidator : RigaGenericaValidator<RigaErario>
    {
        public RigaErarioValidator() : base()
        {
        }
    }
}
