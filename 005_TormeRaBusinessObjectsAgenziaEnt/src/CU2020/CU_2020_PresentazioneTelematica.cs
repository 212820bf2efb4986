/*
 * Carries the intermediary's filing data: a tax code, a commitment number, its date and a
 * signature, each change-notifying and serialized by YAXLib. Only the tax code is validated: at
 * most 16 characters, with empty or null allowed.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2020
{
    using System;

    using FluentValidation;
    using FluentValidation.Attributes;

    using ReactiveUI;

    using YAXLib;

    public class CU_2020_PresentazioneTelematicaValidator : AbstractValidator
        <CU_2020_PresentazioneTelematica>
    {
        public CU_2020_PresentazioneTelematicaValidator()
        {
            RuleFor(x => x.CodiceFiscaleIntermediario)
                .Length(0, 16);
        }
    }

    [Validator(typeof(CU_2020_PresentazioneTelematicaValidator))]
    public class CU_2020_PresentazioneTelematica : BusinessObject
    {
        private string _codiceFiscaleIntermediario;
        /// <summary>
        /// Starts at 0 and has no validator rule.
        /// </summary>
        private int _impegno;
        /// <summary>
        /// No constructor sets it, so a new instance holds DateTime.MinValue, which the "o" format
        /// writes as 0001-01-01T00:00:00.0000000.
        /// </summary>
        private DateTime _dataImpegno;
        private string _firmaIntermediario;

        [YAXSerializableField]
        public string CodiceFiscaleIntermediario
        {
            get => _codiceFiscaleIntermediario;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscaleIntermediario,
                value);
        }

        [YAXSerializableField]
        public int Impegno
        {
            get => _impegno;
            set => this.RaiseAndSetIfChanged(ref _impegno, value);
        }

        [YAXSerializableField, YAXFormat("o")]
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
