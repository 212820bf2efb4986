/*
 * Holds the submission data of an intermediary as properties that notify on change and are marked
 * for YAXLib serialization. The validator only limits CodiceFiscaleIntermediario to 16 characters,
 * and null or empty values pass because Length accepts null.
 */
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using System;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2022
{

    public class CU_2022_PresentazioneTelematicaValidator : AbstractValidator<CU_2022_PresentazioneTelematica>
    {
        public CU_2022_PresentazioneTelematicaValidator()
        {
            RuleFor(x => x.CodiceFiscaleIntermediario).Length(0, 16);
        }
    }

    [Validator(typeof(CU_2022_PresentazioneTelematicaValidator))]
    public class CU_2022_PresentazioneTelematica : BusinessObject
    {
        private string _codiceFiscaleIntermediario;
        private int _impegno;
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

        /// <summary>
        /// Impegno and DataImpegno are not nullable, so before they are set they read 0 and
        /// DateTime.MinValue. An unset date is therefore written in "o" form as
        /// 0001-01-01T00:00:00.0000000.
        /// </summary>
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
