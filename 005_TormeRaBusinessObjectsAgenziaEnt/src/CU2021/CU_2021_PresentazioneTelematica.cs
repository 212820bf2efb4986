/*
 * Carries the intermediary's telematic submission data as a reactive, YAXLib-serializable object,
 * and its validator checks only the length of the intermediary's tax code.
 */
using FluentValidation.Attributes;
using System;
using YAXLib;
using DevExpress.Data.Filtering;
using FluentValidation;
using System.Xml.Serialization;
using TormeRa.Core;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2021
{
    public class CU_2021_PresentazioneTelematicaValidator : AbstractValidator<CU_2021_PresentazioneTelematica>
    {
        public CU_2021_PresentazioneTelematicaValidator()
        {
            // Null and empty values pass this rule, and Impegno, DataImpegno and
            // FirmaIntermediario are not checked at all.
            RuleFor(x => x.CodiceFiscaleIntermediario).Length(0, 16);
        }
    }

    [Validator(typeof(CU_2021_PresentazioneTelematicaValidator))]
    public class CU_2021_PresentazioneTelematica : BusinessObject
    {
        private string _codiceFiscaleIntermediario;
        private int _impegno;
        /// <summary>
        /// DataImpegno is non-nullable, so an instance that was never given a date holds
        /// DateTime.MinValue, which the "o" format writes as 0001-01-01T00:00:00.0000000.
        /// </summary>
        private DateTime _dataImpegno;
        private string _firmaIntermediario;

        [YAXSerializableField]
        public string CodiceFiscaleIntermediario { get => _codiceFiscaleIntermediario; set => this.RaiseAndSetIfChanged(ref _codiceFiscaleIntermediario, value); }

        [YAXSerializableField]
        public int Impegno { get => _impegno; set => this.RaiseAndSetIfChanged(ref _impegno, value); }

        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataImpegno { get => _dataImpegno; set => this.RaiseAndSetIfChanged(ref _dataImpegno, value); }

        [YAXSerializableField]
        public string FirmaIntermediario { get => _firmaIntermediario; set => this.RaiseAndSetIfChanged(ref _firmaIntermediario, value); }
    }
}
