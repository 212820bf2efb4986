/*
 * Holds the CU_2016_PresentazioneTelematica fields as a change-notifying, YAXLib-serialized
 * object; its validator limits CodiceFiscaleIntermediario to 16 characters and places no rule on
 * Impegno, DataImpegno or FirmaIntermediario.
 */
using System;
using System.Linq.Expressions;
using FluentValidation.Attributes;
using FluentValidation;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2016
{
    public class CU_2016_PresentazioneTelematicaValidator : AbstractValidator<CU_2016_PresentazioneTelematica>
    {
        public CU_2016_PresentazioneTelematicaValidator()
        {
            RuleFor(x => x.CodiceFiscaleIntermediario).Length(0, 16);
        }
    }

    [Validator(typeof(CU_2016_PresentazioneTelematicaValidator))]
    public class CU_2016_PresentazioneTelematica : BusinessObject
    {
        private string _codiceFiscaleIntermediario;
        /// <summary>
        /// Impegno starts at 0, and any int value is accepted.
        /// </summary>
        private int _impegno;
        /// <summary>
        /// Non-nullable, so an unset DataImpegno holds DateTime.MinValue and is written in the "o"
        /// format as that year-1 minimum value rather than left out.
        /// </summary>
        private DateTime _dataImpegno;
        private string _firmaIntermediario;

        [YAXSerializableField]
        public string CodiceFiscaleIntermediario
        {
            get { return _codiceFiscaleIntermediario; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscaleIntermediario, value); }
        }

        [YAXSerializableField]
        public int Impegno
        {
            get { return _impegno; }
            set { this.RaiseAndSetIfChanged(ref _impegno, value); }
        }

        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataImpegno
        {
            get { return _dataImpegno; }
            set { this.RaiseAndSetIfChanged(ref _dataImpegno, value); }
        }

        [YAXSerializableField]
        public string FirmaIntermediario
        {
            get { return _firmaIntermediario; }
            set { this.RaiseAndSetIfChanged(ref _firmaIntermediario, value); }
        }
    }
}
