/*
 * Stores a record in CHA_PeriodoContratto linked to one Contratti, with start, expiry and optional
 * DataDisdetta dates, three flags and two amounts. Every setter passes through SetPropertyValue so
 * XPO tracks the change. The validator attached through the attribute has no rules.
 * DescrizioneCompleta and GuidKey are computed on read and not stored.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb {
    public class PeriodoContrattoValidator : AbstractValidator<PeriodoContratto> {
        public PeriodoContrattoValidator() {
        }
    }

    [Validator(typeof(PeriodoContrattoValidator))]
    [Persistent("CHA_PeriodoContratto")]
    public class PeriodoContratto : TrackedEntity<Guid> {
        public PeriodoContratto() {
        }

        public PeriodoContratto(Session session)
            : base(session) {
        }

        #region Proprietà

        private string _descrizione;
        private string _dataDescrizione;
        private Contratti _contratti;
        private DateTime _dataInizio;
        private DateTime _dataScadenza;
        /// <summary>
        /// _dataDisdetta is the only nullable date here; null means no value was set. The other two
        /// dates default to DateTime.MinValue.
        /// </summary>
        private DateTime? _dataDisdetta;
        /// <summary>
        /// These three flags are independent stored values; nothing here changes one of them when
        /// another flag or a date is set.
        /// </summary>
        private bool _scadenzeGenerate;
        private bool _rinnovato;
        private bool _stato;
        /// <summary>
        /// Both amounts map to decimal(18,2) columns with two decimal places, and nothing here
        /// relates ImportoFatturato to Importo.
        /// </summary>
        private decimal _importo;
        private decimal _importoFatturato;

        #endregion

        /// <summary>
        /// Returns the text form of Id. It has no setter, so it is not stored as a column.
        /// </summary>
        public string GuidKey => Id.ToString();

        #region Proprietà

        [DisplayName("Descrizione")]
        public string Descrizione {
            get => _descrizione;
            set => SetPropertyValue("Descrizione", ref _descrizione, value);
        }


        [DisplayName("DataDescrizione")]
        public string DataDescrizione {
            get => _dataDescrizione;
            set => SetPropertyValue("DataDescrizione", ref _dataDescrizione, value);
        }


        [DisplayName("Contratti")]
        public Contratti Contratti {
            get => _contratti;
            set => SetPropertyValue<Contratti>("Contratti", ref _contratti, value);
        }

        [DisplayName("DataInizio")]
        public DateTime DataInizio {
            get => _dataInizio;
            set => SetPropertyValue("DataInizio", ref _dataInizio, value);
        }

        [DisplayName("DataScadenza")]
        public DateTime DataScadenza {
            get => _dataScadenza;
            set => SetPropertyValue("DataScadenza", ref _dataScadenza, value);
        }

        [DisplayName("DataDisdetta")]
        public DateTime? DataDisdetta {
            get => _dataDisdetta;
            set => SetPropertyValue("DataDisdetta", ref _dataDisdetta, value);
        }

        [DisplayName("ScadenzeGenerate")]
        public bool ScadenzeGenerate {
            get => _scadenzeGenerate;
            set => SetPropertyValue("ScadenzeGenerate", ref _scadenzeGenerate, value);
        }

        [DisplayName("Rinnovato")]
        public bool Rinnovato {
            get => _rinnovato;
            set => SetPropertyValue("Rinnovato", ref _rinnovato, value);
        }

        [DisplayName("Stato")]
        public bool Stato {
            get => _stato;
            set => SetPropertyValue("Stato", ref _stato, value);
        }

        [DbType("decimal(18,2)")]
        public decimal Importo {
            get => _importo;
            set => SetPropertyValue("Importo", ref _importo, value);
        }

        [DbType("decimal(18,2)")]
        public decimal ImportoFatturato {
            get => _importoFatturato;
            set => SetPropertyValue("ImportoFatturato", ref _importoFatturato, value);
        }
        #endregion

        /// <summary>
        /// Joins the backing fields with " | ", and a null part concatenates as empty. Descrizione
        /// "Canone" with no DataDescrizione gives "Canone | ", and two nulls give " | ".
        /// </summary>
        public string DescrizioneCompleta => _descrizione + " | " + _dataDescrizione;
    }
}
