/*
 * Declares the FluentValidation validator for FatturaAttiva with an empty constructor, so it has
 * no rules and every instance passes.
 */
#region

using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Fatture;
using TormeRa.Model.Studi;
using TormeRa.Model.Pagamenti;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;

#endregion

namespace TormeRa.Model.FattWeb
{
    public class FatturaAttivaValidator : AbstractValidator<FatturaAttiva>
    {
        public FatturaAttivaValidator()
        {

        }
    }
 }
