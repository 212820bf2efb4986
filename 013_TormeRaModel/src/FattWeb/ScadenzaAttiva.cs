/*
 * Stores a record in CHA_ScadenzaAttiva tied to a ServiziContratti, holding a Descrizione, Note,
 * DataScadenza and a DataDa to DataA range. It also holds a Tariffa with a ScontoMaggiorazione
 * type, amount and percentage, plus the Fatturata and NotaCredito flags. ScadenzaAttivaValidator
 * requires a non-empty Descrizione. GetDescrizione builds a display string by walking from the
 * ServiziContratti to its Contratti.
 */
using System;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;

namespace TormeRa.Model.FattWeb {
    public class ScadenzaAttivaValidator : AbstractValidator<ScadenzaAttiva> {
        public ScadenzaAttivaValidator() {
            // The validator caps Descrizione at 100 characters although the column is Size(1000),
            // so validation sets the effective limit; a 150-character text fails here.
            RuleFor(x => x.Descrizione).NotEmpty().Length(1, 100);
        }
    }

    [Validator(typeof(ScadenzaAttivaValidator))]
    [Persistent("CHA_ScadenzaAttiva")]
    public class ScadenzaAttiva : TrackedEntity<Guid> {
        public ScadenzaAttiva() {
        }

        public ScadenzaAttiva(Session session)
            : base(session) {
        }


        private string _descrizione;
        private string _note;
        private DateTime _dataScadenza;
        /// <summary>
        /// DataDa and DataA are stored as given. Nothing here checks that DataDa comes before DataA
        /// or that either one relates to DataScadenza.
        /// </summary>
        private DateTime _dataDa;
        private DateTime _dataA;
        private ServiziContratti _serviziContratti;
        private decimal _tariffa;
        private string _tipoScontoMaggiorazione;
        private decimal _importoScontoMaggiorazione;
        private decimal _percentualeScontoMaggiorazione;
        private bool _fatturata;
        private bool _notaCredito;

        [Size(1000)]
        [DisplayName("Descrizione")]
        public string Descrizione {
            get => _descrizione;
            set => SetPropertyValue("Descrizione", ref _descrizione, value);
        }

        [DisplayName("DataScadenza")]
        public DateTime DataScadenza {
            get => _dataScadenza;
            set => SetPropertyValue("DataScadenza", ref _dataScadenza, value);
        }

        [DisplayName("DataDa")]
        public DateTime DataDa {
            get => _dataDa;
            set => SetPropertyValue("DataDa", ref _dataDa, value);
        }

        [DisplayName("DataA")]
        public DateTime DataA {
            get => _dataA;
            set => SetPropertyValue("DataA", ref _dataA, value);
        }

        /// <summary>
        /// Persistent on the property names the column CHA_ServiziContratti instead of the property
        /// name.
        /// </summary>
        [Persistent("CHA_ServiziContratti")]
        [DisplayName("ServiziContratti")]
        public ServiziContratti ServiziContratti {
            get => _serviziContratti;
            set => SetPropertyValue<ServiziContratti>("ServiziContratti", ref _serviziContratti, value);
        }
        
        /// <summary>
        /// decimal(10,2) leaves eight integer digits, so the largest Tariffa the column can hold is
        /// 99,999,999.99.
        /// </summary>
        [DbType("decimal(10,2)")]
        [DisplayName("Tariffa")]
        public decimal Tariffa {
            get => _tariffa;
            set => SetPropertyValue("Tariffa", ref _tariffa, value);
        }

        /// <summary>
        /// TipoScontoMaggiorazione is a free string of at most 10 characters. Nothing here picks
        /// between ImportoScontoMaggiorazione and PercentualeScontoMaggiorazione or applies either
        /// one to Tariffa.
        /// </summary>
        [Size(10)]
        [DisplayName("TipoScontoMaggiorazione")]
        public string TipoScontoMaggiorazione {
            get => _tipoScontoMaggiorazione;
            set => SetPropertyValue("TipoScontoMaggiorazione", ref _tipoScontoMaggiorazione, value);
        }

        [DbType("decimal(18,2)")]
        [DisplayName("ImportoScontoMaggiorazione")]
        public decimal ImportoScontoMaggiorazione {
            get => _importoScontoMaggiorazione;
            set => SetPropertyValue("ImportoScontoMaggiorazione", ref _importoScontoMaggiorazione, value);
        }

        [DbType("decimal(18,2)")]
        [DisplayName("PercentualeScontoMaggiorazione")]
        public decimal PercentualeScontoMaggiorazione {
            get => _percentualeScontoMaggiorazione;
            set => SetPropertyValue("PercentualeScontoMaggiorazione", ref _percentualeScontoMaggiorazione, value);
        }

        [DisplayName("Fatturata")]
        public bool Fatturata {
            get => _fatturata;
            set => SetPropertyValue("Fatturata", ref _fatturata, value);
        }

        [DisplayName("NotaCredito")]
        public bool NotaCredito {
            get => _notaCredito;
            set => SetPropertyValue("NotaCredito", ref _notaCredito, value);
        }

        public string GuidKey => Id.ToString();


        [DisplayName("Note")]
        public string Note {
            get => _note;
            set => SetPropertyValue("Note", ref _note, value);
        }

        /// <summary>
        /// Null-conditional access stops at a missing ServiziContratti or Contratti, and a null
        /// part concatenates as empty. Protocollo "12", service Descrizione "Pulizie" and
        /// Descrizione "Gennaio" give "Contratto n: 12 Pulizie Gennaio". With no ServiziContratti,
        /// the result is "Contratto n:" followed by three spaces and "Gennaio".
        /// </summary>
        public string GetDescrizione{
            get { return "Contratto n: " + this.ServiziContratti?.Contratti?.Protocollo + " " + this.ServiziContratti?.Descrizione + " " + Descrizione; }
        }

    }
}
