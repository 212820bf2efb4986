/*
 * Holds four serialized values: an intermediary fiscal code, an int Impegno, a DataImpegno date
 * and a FirmaIntermediario string, each set through RaiseAndSetIfChanged. The validator limits
 * only CodiceFiscaleIntermediario, to at most 16 characters, so the other three accept any value.
 */
using System;
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2015
{
    public class CU_2015_PresentazioneTelematicaValidator : AbstractValidator<CU_2015_PresentazioneTelematica>
    {
        public CU_2015_PresentazioneTelematicaValidator()
        {
            RuleFor(x => x.CodiceFiscaleIntermediario).Length(0, 16);
        }
    }

    [Validator(typeof(CU_2015_PresentazioneTelematicaValidator))]
    public class CU_2015_PresentazioneTelematica : BusinessObject
    {
        #region private fields
        private string _codiceFiscaleIntermediario;
        /// <summary>
        /// Defaults to 0, and no rule restricts its range.
        /// </summary>
        private int _impegno;
        /// <summary>
        /// A non-nullable DateTime, so an unset date is DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _dataImpegno;
        private string _firmaIntermediario;
        #endregion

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
}
