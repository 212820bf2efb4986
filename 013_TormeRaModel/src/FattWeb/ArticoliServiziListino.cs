/*
 * Persists one price-list entry in CHA_ArticoliServiziListino. It pairs a Listino with an
 * ArticoloServizio and stores a Tariffa, ModFatturazione, TipoNatura, Stato, DataInserimento and
 * TariffaPredefinita. Setters pass through SetPropertyValue, and the validator declares no rules.
 */
using FluentValidation.Attributes;
using DevExpress.Xpo;
using System;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using FluentValidation;
using TormeRa.Common.Enums;

namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// No rules are registered, so validation of an entry always succeeds.
    /// </summary>
    public class ArticoliServiziListinoValidator : AbstractValidator<ArticoliServiziListino>
    {
        public ArticoliServiziListinoValidator()
        {
        }
    }

    [Validator(typeof(ArticoliServiziListinoValidator))]
    [Persistent("CHA_ArticoliServiziListino")]
    public class ArticoliServiziListino: TormeRa.Common.TrackedEntity<System.Guid>
    {
        [DbType("nvarchar(36)")]
        [DisplayName("GuidKey")]
        public string GuidKey => Id.ToString();

        /// <summary>
        /// Listino and ArticoloServizio together identify what is priced, and nothing here prevents
        /// two entries for the same pair.
        /// </summary>
        private Listino _listino;
        [DisplayName("Listino")]
        public Listino Listino
        {
            get { return _listino; }
            set { SetPropertyValue(nameof(Listino), ref _listino, value); }
        }

        private ArticoloServizio _articoloservizio;

        [DisplayName("ArticoloServizio")]
        public ArticoloServizio ArticoloServizio
        {
            get { return _articoloservizio; }
            set { SetPropertyValue(nameof(ArticoloServizio), ref _articoloservizio, value); }
        }


        /// <summary>
        /// With Nullable(true) a row may have no rate at all, which is distinct from 0. When a rate
        /// is present it holds up to 8 integer digits and 2 decimals.
        /// </summary>
        private decimal? _tariffa;
        [DbType("decimal(10,2)")]
        [Nullable(true)]
        [Size(100)]
        [DisplayName("Tariffa")]
        public decimal? Tariffa
        {
            get { return _tariffa; }
            set { SetPropertyValue(nameof(Tariffa), ref _tariffa, value); }
        }

        private ModFatturazione _modFatturazione;
        [DisplayName("ModFatturazione")]
        public ModFatturazione ModFatturazione
        {
            get { return _modFatturazione; }
            set { SetPropertyValue(nameof(ModFatturazione), ref _modFatturazione, value); }
        }


        /// <summary>
        /// Typed as int? rather than an enum, so any integer or null can be stored. The code here
        /// gives the values no meaning.
        /// </summary>
        private int? _stato;
        [DisplayName("Stato")]
        [Size(100)]
        public int? Stato
        {
            get { return _stato; }
            set { SetPropertyValue(nameof(Stato), ref _stato, value); }
        }

        private DateTime? _dataInserimento;
        [DisplayName("DataInserimento")]
        [Size(100)]
        public DateTime? DataInserimento
        {
            get { return _dataInserimento; }
            set { SetPropertyValue(nameof(DataInserimento), ref _dataInserimento, value); }
        }

        /// <summary>
        /// Unlike TipoNatura in ArticoliAttivitaInterventi, this setter does not cap the length.
        /// </summary>
        private string _tiponatura;
        [DisplayName("TipoNatura")]
        public string TipoNatura
        {
            get { return _tiponatura; }
            set { SetPropertyValue(nameof(TipoNatura), ref _tiponatura, value); }
        }

        /// <summary>
        /// Has three states: true, false, or null when never set.
        /// </summary>
        private bool? _tariffaPredefinita;
        [DisplayName("TariffaPredefinita")]
        public bool? TariffaPredefinita
        {
            get { return _tariffaPredefinita; }
            set { SetPropertyValue(nameof(TariffaPredefinita), ref _tariffaPredefinita, value); }
        }

        #region COSTRUTTORI
        public ArticoliServiziListino()
        {
        }
        public ArticoliServiziListino(Session session)
            : base(session)
        {
        }
        #endregion
    }
}
