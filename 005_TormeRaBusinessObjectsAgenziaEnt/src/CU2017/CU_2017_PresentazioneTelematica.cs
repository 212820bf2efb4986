/*
 * Stores four values as a ReactiveUI-observable object with YAXLib serialization. The attribute
 * links it to CU_2017_PresentazioneTelematicaValidator, which holds its only length rule.
 */
using FluentValidation;
using FluentValidation.Attributes;
using System;
using YAXLib;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017
{
    [ValidatorAttribute(typeof(CU_2017_PresentazioneTelematicaValidator))]
    public class CU_2017_PresentazioneTelematica : BusinessObject
    {
        string _codiceFiscaleIntermediario;
        [YAXSerializableField]
        public string CodiceFiscaleIntermediario
        {
            // 36
            get { return this._codiceFiscaleIntermediario; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._codiceFiscaleIntermediario, value);
            }
        }
        /// <summary>
        /// Impegno is a plain int that starts at 0, and neither this type nor its validator sets a
        /// range for it.
        /// </summary>
        int _impegno;
        [YAXSerializableField]
        public int Impegno
        {
            // 37
            get { return this._impegno; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._impegno, value);
            }
        }
        /// <summary>
        /// The date is non-nullable, so an instance never given one holds DateTime.MinValue, which
        /// the "o" pattern writes as "0001-01-01T00:00:00.0000000".
        /// </summary>
        DateTime _dataImpegno;
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataImpegno
        {
            // 38
            get { return this._dataImpegno; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._dataImpegno, value);
            }
        }
        string _firmaIntermediario;
        [YAXSerializableField]
        public string FirmaIntermediario
        {
            // 39
            get { return this._firmaIntermediario; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._firmaIntermediario, value);
            }

        }

    }
}
