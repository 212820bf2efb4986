using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using System;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2019
{
    /// <summary>
    /// Pagina 3 di 25 AGENZIA DELLE ENTRATE Direzione Centrale Tributi Gestione tecnica e documentale delle entrate
    /// 3 Descrizione struttura logica N.B.: elementi obbligatori in ogni occorrenza. I dati richiesti appartenenti
    /// agli elementi relativi ai contenuti testuali, numerici e date devono essere allineati a sinistra: per le date
    /// nel formato AAAAMMGG; per i numerici il carattere “,” deve essere sostituito con il carattere “.”.
    /// </summary>
    [Validator(typeof(CU_2019_PresentazioneTelematicaValidator))]
    public class CU_2019_PresentazioneTelematica : BusinessObject
    {
        #region FIELDS

        private string _codiceFiscaleIntermediario;
        /// <summary>
        /// This is a plain int, so a new instance has Impegno 0 until it is set.
        /// </summary>
        private int _impegno;
        /// <summary>
        /// This is a non-nullable DateTime, so an unset value is DateTime.MinValue and is
        /// serialized as such.
        /// </summary>
        private DateTime _dataImpegno;
        private string _firmaIntermediario;

        #endregion FIELDS

        #region PROPERTIES

        [YAXLib.YAXSerializableFieldAttribute()]
        public string CodiceFiscaleIntermediario
        {
            get
            {
                return _codiceFiscaleIntermediario;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _codiceFiscaleIntermediario, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public int Impegno
        {
            get
            {
                return _impegno;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _impegno, value);
            }
        }

        /// <summary>
        /// The "o" round-trip format keeps the DateTime kind when read back. The summary's AAAAMMGG
        /// layout is not produced here, so it has to be applied wherever the file is written.
        /// </summary>
        [YAXLib.YAXSerializableFieldAttribute()]
        [YAXLib.YAXFormat("o")]
        public DateTime DataImpegno
        {
            get
            {
                return _dataImpegno;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _dataImpegno, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string FirmaIntermediario
        {
            get
            {
                return _firmaIntermediario;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _firmaIntermediario, value);
            }
        }

        #endregion PROPERTIES
    }

    /// <summary>
    /// Only CodiceFiscaleIntermediario is checked, and only for length up to 16, with empty
    /// allowed. Impegno, DataImpegno and FirmaIntermediario have no rules here.
    /// </summary>
    public class CU_2019_PresentazioneTelematicaValidator : AbstractValidator<CU_2019_PresentazioneTelematica>
    {
        public CU_2019_PresentazioneTelematicaValidator()
        {
            RuleFor(x => x.CodiceFiscaleIntermediario).Length(0, 16);
        }
    }
}
