/*
 * Holds the intermediary's tax code, a commitment number and date, and a signature field. Each is
 * serialized by YAXLib and raises a ReactiveUI notification only when its value changes.
 */
using System;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2018
{
    public class CU_2018_PresentazioneTelematicaValidator :
        AbstractValidator<CU_2018_PresentazioneTelematica>
    {
        public CU_2018_PresentazioneTelematicaValidator()
        {
            // Only the intermediary code has a rule, and null or empty passes it. Impegno,
            // DataImpegno and FirmaIntermediario are not checked.
            RuleFor(x => x.CodiceFiscaleIntermediario).Length(0, 16);
        }
    }

    [Validator(typeof (CU_2018_PresentazioneTelematicaValidator))]
    public class CU_2018_PresentazioneTelematica : BusinessObject
    {
        private string _codiceFiscaleIntermediario;
        private int _impegno;
        /// <summary>
        /// Not nullable, so an unset date is DateTime.MinValue and is still written in "o" format
        /// as 0001-01-01T00:00:00.0000000.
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

        [YAXSerializableField, YAXFormat("o")]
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
