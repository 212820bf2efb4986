/*
 * Holds the CU 2023 telematic submission data: an intermediary code, an integer Impegno, its date
 * and a signature string, each exposed through a RaiseAndSetIfChanged property over a private
 * field and serialized by YAXLib. The validator at the end checks only the intermediary code's
 * length.
 */
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Results;
using ReactiveUI;
using System;
using YAXLib;


namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2023
{
    [Validator(typeof(CU_2023_PresentazioneTelematicaValidator))]
    public partial class CU_2023_PresentazioneTelematica : BusinessObject
    {
        [YAXSerializableField]
        public string CodiceFiscaleIntermediario
        {
            get => _codiceFiscaleIntermediario;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscaleIntermediario, value);
        }

        [YAXSerializableField]
        public int Impegno
        {
            get => _impegno;
            set => this.RaiseAndSetIfChanged(ref _impegno, value);
        }

        /// <summary>
        /// Not nullable, so an unassigned date holds DateTime.MinValue and is written in the
        /// round-trip "o" pattern like any other date.
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataImpegno
        {
            get => _dataImpegno;
            set => this.RaiseAndSetIfChanged(ref _dataImpegno, value);
        }

        [YAXSerializableField]
        public string FirmaIntermediario
        {
            get => _firmaIntermediario;
            set => this.RaiseAndSetIfChanged(ref _firmaIntermediario, value);
        }
    }

    public partial class CU_2023_PresentazioneTelematica
    {
        private string _codiceFiscaleIntermediario;
        private int _impegno;
        private DateTime _dataImpegno;
        private string _firmaIntermediario;
    }

    public class CU_2023_PresentazioneTelematicaValidator : AbstractValidator<CU_2023_PresentazioneTelematica>
    {
        public CU_2023_PresentazioneTelematicaValidator()
        {
            // Null or empty passes, and a code longer than 16 characters fails; Impegno,
            // DataImpegno and FirmaIntermediario carry no rule.
            RuleFor(x => x.CodiceFiscaleIntermediario)
                .Length(0, 16);
        }
    }
}
