/*
 * Declares a FluentValidation validator for AnnoDetrazione with no rules, so any instance
 * validated through it passes.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Common.Attributes;
using Conto = TormeRa.Model.Gestioni.PianoDeiConti.Conto;
using DevExpress.Xpo.DB;
using FluentValidation;
using System.Linq.Expressions;


namespace TormeRa.Model.DetrazioniFiscali
{
    public class AnnoDetrazioneValidator : AbstractValidator<AnnoDetrazione>
    {
    }

}
