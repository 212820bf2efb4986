/*
 * Describes one service line of a contract as a persisted XPO record: the article or service, the
 * owning contract and its period, description, quantity, tariff, flags for withholding, default
 * tariff, exclusion from the monthly calculation and single instalment, a default date, a nature
 * code, and a discount or surcharge given by type, amount and percentage. Setters store through
 * SetPropertyValue, so each change is raised under the property's name and tracked by the Session.
 * Column names and numeric precision come from XPO attributes, and no property here derives its
 * value from another.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// Persistent maps the class to table CHA_ServiziContratti; the validator named here is
    /// declared at the end of this file.
    /// </summary>
    [Validator(typeof(ServiziContrattiValidator))]
    [Persistent("CHA_ServiziContratti")]
    public class ServiziContratti : TrackedEntity<Guid>
    {
        public ServiziContratti()
        {
        }

        /// <summary>
        /// Attaches the object to an XPO Session. Unlike ScadenzaPagamentoPassiva, no property gets
        /// a default here, so the nullable flags start as null and EscludiCalcoloMensile starts as
        /// false.
        /// </summary>
        public ServiziContratti(Session session) : base(session)
        {
        }

        private ArticoloServizio _articoloServizio;
        private Contratti _contratti;
        private string _descrizione;
        private decimal _quantita;
        private PeriodoContratto _periodoContratto;
        private decimal _tariffa;
        private bool? _ritenuta;
        private bool? _tariffaPredefinita;
        /// <summary>
        /// The only plain bool flag, so it has no not-specified state; _ritenuta,
        /// _tariffaPredefinita and _rataUnica are nullable and can also be null.
        /// </summary>
        private bool _escludiCalcoloMensile;
        private bool? _rataUnica;
        private DateTime? _dataPredefinita;
        private string _tiponatura;
        private string _tipoScontoMaggiorazione;
        private decimal _importoScontoMaggiorazione;
        private decimal _percentualeScontoMaggiorazione;

        /// <summary>
        /// Persistent on a reference property names its foreign-key column CHA_ArticoloServizio
        /// instead of ArticoloServizio; Contratti and PeriodoContratto below are mapped the same
        /// way.
        /// </summary>
        [Persistent("CHA_ArticoloServizio")]
        [DisplayName(@"ArticoloServizio")]
        public ArticoloServizio ArticoloServizio
        {
            get { return _articoloServizio; }
            set
            {
                ArticoloServizio oldValue = _articoloServizio;
                SetPropertyValue("ArticoloServizio", ref _articoloServizio, value);
            }
        }

        [Persistent("CHA_Contratti")]
        [DisplayName(@"Contratti")]
        public Contratti Contratti
        {
            get { return _contratti; }
            set
            {
                Contratti oldValue = _contratti;
                SetPropertyValue("Contratti", ref _contratti, value);
            }
        }

        [DisplayName(@"Descrizione")]
        [Size(100)]
        public string Descrizione
        {
            get { return _descrizione; }
            set
            {
                string oldValue = _descrizione;
                SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
            }
        }

        /// <summary>
        /// decimal(10, 2) allows ten digits, two of them after the point, so the largest value the
        /// column holds is 99999999.99.
        /// </summary>
        [DbType("decimal(10, 2)")]
        [DisplayName(@"Quantita")]
        public decimal Quantita
        {
            get { return _quantita; }
            set
            {
                decimal oldValue = _quantita;
                SetPropertyValue(nameof(Quantita), ref _quantita, value);
            }
        }

        [Persistent("CHA_PeriodoContratto")]
        [DisplayName(@"PeriodoContratto")]
        public PeriodoContratto PeriodoContratto
        {
            get { return _periodoContratto; }
            set
            {
                PeriodoContratto oldValue = _periodoContratto;
                SetPropertyValue("PeriodoContratto", ref _periodoContratto, value);
            }
        }

        /// <summary>
        /// The DbType gives the same column type as Quantita, so a tariff also ranges up to
        /// 99999999.99 with two decimals.
        /// </summary>
        [DbType("decimal(10,2)")]
        [Size(100)]
        [DisplayName(@"Tariffa")]
        public decimal Tariffa
        {
            get { return _tariffa; }
            set
            {
                decimal oldValue = _tariffa;
                SetPropertyValue(nameof(Tariffa), ref _tariffa, value);
            }
        }

        [DisplayName(@"Ritenuta")]
        public bool? Ritenuta
        {
            get { return _ritenuta; }
            set
            {
                bool? oldValue = _ritenuta;
                SetPropertyValue(nameof(Ritenuta), ref _ritenuta, value);
            }
        }

        [DisplayName(@"TariffaPredefinita")]
        public bool? TariffaPredefinita
        {
            get { return _tariffaPredefinita; }
            set
            {
                bool? oldValue = _tariffaPredefinita;
                SetPropertyValue(nameof(TariffaPredefinita), ref _tariffaPredefinita, value);
            }
        }

        [DisplayName(@"EscludiCalcoloMensile")]
        public bool EscludiCalcoloMensile
        {
            get { return _escludiCalcoloMensile; }
            set
            {
                bool oldValue = _escludiCalcoloMensile;
                SetPropertyValue(nameof(EscludiCalcoloMensile), ref _escludiCalcoloMensile, value);
            }
        }
        
        [DisplayName(@"RataUnica")]
        public bool? RataUnica
        {
            get { return _rataUnica; }
            set
            {
                bool? oldValue = _rataUnica;
                SetPropertyValue(nameof(RataUnica), ref _rataUnica, value);
            }
        }

        [DisplayName(@"DataPredefinita")]
        public DateTime? DataPredefinita
        {
            get { return _dataPredefinita; }
            set
            {
                DateTime? oldValue = _dataPredefinita;
                SetPropertyValue(nameof(DataPredefinita), ref _dataPredefinita, value);
            }
        }

        [DisplayName(@"TipoNatura")]
        public string TipoNatura
        {
            get { return _tiponatura; }
            set
            {
                string oldValue = _tiponatura;
                SetPropertyValue(nameof(TipoNatura), ref _tiponatura, value);
            }
        }

        [DisplayName(@"TipoScontoMaggiorazione")]
        [Size(10)]
        public string TipoScontoMaggiorazione
        {
            get { return _tipoScontoMaggiorazione; }
            set
            {
                string oldValue = _tipoScontoMaggiorazione;
                SetPropertyValue(nameof(TipoScontoMaggiorazione), ref _tipoScontoMaggiorazione, value);
            }
        }

        [DisplayName(@"ImportoScontoMaggiorazione")]
        [DbType("decimal(18,2)")]
        public decimal ImportoScontoMaggiorazione
        {
            get { return _importoScontoMaggiorazione; }
            set
            {
                decimal oldValue = _importoScontoMaggiorazione;
                SetPropertyValue(nameof(ImportoScontoMaggiorazione), ref _importoScontoMaggiorazione, value);
            }
        }

        [DisplayName(@"PercentualeScontoMaggiorazione")]
        [DbType("decimal(18,2)")]
        public decimal PercentualeScontoMaggiorazione
        {
            get { return _percentualeScontoMaggiorazione; }
            set
            {
                decimal oldValue = _percentualeScontoMaggiorazione;
                SetPropertyValue(nameof(PercentualeScontoMaggiorazione), ref _percentualeScontoMaggiorazione, value);
            }
        }

        
        /// <summary>
        /// Text form of the inherited Id; it has no setter, so it is not mapped to a column.
        /// </summary>
        public string GuidKey => Id.ToString();
    }


    /// <summary>
    /// Named by the Validator attribute on ServiziContratti; it declares no rules, so validating an
    /// instance reports no errors.
    /// </summary>
    public class ServiziContrattiValidator : FluentValidation.AbstractValidator<ServiziContratti>
    {
        public ServiziContrattiValidator()
        {
            
        }
    }
}
