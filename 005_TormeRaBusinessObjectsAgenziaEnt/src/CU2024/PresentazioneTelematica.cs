/*
 * Holds the intermediary's data for electronic submission as a reactive, YAXLib-serializable
 * business object, with a validator whose only check limits CodiceFiscaleIntermediario to 16
 * characters. Each setter notifies through RaiseAndSetIfChanged only when the value changes.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024
{
    using System;
    using FluentValidation;
    using FluentValidation.Attributes;
    using ReactiveUI;
    using YAXLib;

    public class CU_2024_PresentazioneTelematicaValidator : AbstractValidator<CU_2024_PresentazioneTelematica>
    {
        public CU_2024_PresentazioneTelematicaValidator()
        {
            RuleFor(x => x.CodiceFiscaleIntermediario).Length(0, 16);
        }
    }

    [Validator(typeof(CU_2024_PresentazioneTelematicaValidator))]
    public class CU_2024_PresentazioneTelematica : BusinessObject
    {
        #region Proprietà

        private string _codiceFiscaleIntermediario;

        [YAXSerializableField]
        public string CodiceFiscaleIntermediario
        {
            get => this._codiceFiscaleIntermediario;
            set => this.RaiseAndSetIfChanged(ref this._codiceFiscaleIntermediario, value);
        }

        /// <summary>
        /// Defaults to 0, and no validator rule restricts its range.
        /// </summary>
        private int _impegno;

        [YAXSerializableField]
        public int Impegno
        {
            get => this._impegno;
            set => this.RaiseAndSetIfChanged(ref this._impegno, value);
        }

        /// <summary>
        /// Non-nullable, so an unset date is DateTime.MinValue, which the "o" format writes as
        /// 0001-01-01T00:00:00.0000000.
        /// </summary>
        private DateTime _dataImpegno;

        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataImpegno
        {
            get => this._dataImpegno;
            set => this.RaiseAndSetIfChanged(ref this._dataImpegno, value);
        }

        /// <summary>
        /// No validator rule applies, so any length or a null value passes.
        /// </summary>
        private string _firmaIntermediario;

        [YAXSerializableField]
        public string FirmaIntermediario
        {
            get => this._firmaIntermediario;
            set => this.RaiseAndSetIfChanged(ref this._firmaIntermediario, value);
        }

        #endregion Proprietà
    }
}
