/*
 * Persists, in table CHA_Contratti, a record that links a StudioAmministratori, a Condominio and a
 * Soggetto. It holds a description, a protocol and series, start and expiry dates, an optional
 * cancellation date, renewal settings and payment conditions. Its validator declares no rules, so
 * any combination of nulls passes. GetProtocollo is the only computed member, and it joins the
 * protocol and the series.
 */
#region
using System;
using TormeRa.Model.Studi;
using TormeRa.Common;
using TormeRa.Model.Fatture;
using TormeRa.Model.Condomini;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
#endregion


namespace TormeRa.Model.FattWeb
{
    public class ContrattiValidator : AbstractValidator<Contratti>
    {
        public ContrattiValidator()
        {

        }
    }

    [Validator(typeof(ContrattiValidator))]
    [Persistent("CHA_Contratti")]
    public class Contratti : TrackedEntity<Guid>
    {
        public string GuidKey => Id.ToString();


        private string _descrizione;
        [DisplayName("Descrizione")]
        public string Descrizione { get => _descrizione; set => SetPropertyValue("Descrizione", ref _descrizione, value); }

        private StudioAmministratori _studio;
        [DisplayName("StudioAmministratore")]
        public StudioAmministratori StudioAmministratore { get => _studio; set => SetPropertyValue("StudioAmministratore", ref _studio, value); }

        private Condominio _condominio;
        [DisplayName("Condominio")]
        public Condominio Condominio { get => _condominio; set => SetPropertyValue("Condominio", ref _condominio, value); }

        private Soggetto _soggetti;
        [DisplayName("Soggetto")]
        public Soggetto Soggetto { get => _soggetti; set => SetPropertyValue("Soggetto", ref _soggetti, value); }


        /// <summary>
        /// Size(100) limits the stored column to 100 characters, so a longer protocol does not fit.
        /// </summary>
        private string _protocollo;
        [Size(100), DisplayName("Protocollo")]
        public string Protocollo { get => _protocollo; set => SetPropertyValue("Protocollo", ref _protocollo, value); }

        private string _serie;
        [DisplayName("Serie")]
        public string Serie { get => _serie; set => SetPropertyValue("Serie", ref _serie, value); }

        /// <summary>
        /// Nullable, so three states are stored: true, false and null for not specified.
        /// </summary>
        private bool? _trinnovo;
        [DisplayName("TacitoRinnovo")]
        public bool? TacitoRinnovo { get => _trinnovo; set => SetPropertyValue("TacitoRinnovo", ref _trinnovo, value); }

        /// <summary>
        /// DataInizio and DataScadenza are non-nullable and read DateTime.MinValue until they are
        /// assigned; no rule requires the expiry to come after the start.
        /// </summary>
        private DateTime _dinizio;
        [DisplayName("DataInizio")]
        public DateTime DataInizio { get => _dinizio; set => SetPropertyValue("DataInizio", ref _dinizio, value); }

        private DateTime _dataScadenza;
        [DisplayName("DataScadenza")]
        public DateTime DataScadenza { get => _dataScadenza; set => SetPropertyValue("DataScadenza", ref _dataScadenza, value); }

        /// <summary>
        /// Unlike the other two dates this one is nullable, so it can be left without a value.
        /// </summary>
        private DateTime? _ddisdetta;
        [Size(100), DisplayName("DataDisdetta")]
        public DateTime? DataDisdetta { get => _ddisdetta; set => SetPropertyValue("DataDisdetta", ref _ddisdetta, value); }

        /// <summary>
        /// Typed with Fatture.CondizionePagamento, while the next property keeps a payment
        /// condition as free text with no link to this one.
        /// </summary>
        private Fatture.CondizionePagamento _condizionipag;
        [DisplayName("CondizionePagamento")]
        public Fatture.CondizionePagamento CondizionePagamento { get => _condizionipag; set => SetPropertyValue("CondizionePagamento", ref _condizionipag, value); }

        private string _condizionipagPa;
        [DisplayName("CondizionePagamentoPA")]
        public string CondizionePagamentoPA { get => _condizionipagPa; set => SetPropertyValue("CondizionePagamentoPA", ref _condizionipagPa, value); }


        private string _periodoRinnovo;
        [DisplayName("PeriodoRinnovo")]
        public string PeriodoRinnovo { get => _periodoRinnovo; set => SetPropertyValue("PeriodoRinnovo", ref _periodoRinnovo, value); }

        /// <summary>
        /// A plain int with no range check, so any value can be stored.
        /// </summary>
        private int _tipoDescrizione;
        [DisplayName("TipoDescrizione")]
        public int TipoDescrizione { get => _tipoDescrizione; set => SetPropertyValue("TipoDescrizione", ref _tipoDescrizione, value); }

        /// <summary>
        /// Joins protocol, a slash and series: "12" and "A" give "12/A". A null part becomes empty,
        /// so a missing series gives "12/" and both parts missing give "/".
        /// </summary>
        public string GetProtocollo => Protocollo + '/' + Serie;


        public Contratti()
        { }
        public Contratti(Session session)
            : base(session)
        { }


    }
}
