/*
 * Stores one subject's share of a CertificazioneBeniImmobili: Millesimi plus its own
 * RenditaCatastale, RenditaEffettiva, ImuVersata and billing fields, which repeat the header's
 * columns for a single Soggetto. Each row belongs to the certification's Prospetti collection and
 * to a Soggetto. The attached validator declares no rules, so every instance passes validation.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.CertificazioniBeniImmobili
{
    public class CertificazioneBeniImmobiliProspettoSoggettoValidator : AbstractValidator<CertificazioneBeniImmobiliProspettoSoggetto>
    {
        /// <summary>
        /// No rules are registered, so unlike the header's validator, negative amounts and missing
        /// references are not rejected here.
        /// </summary>
        public CertificazioneBeniImmobiliProspettoSoggettoValidator()
        {
        }
    }

    [Validator(typeof(CertificazioneBeniImmobiliProspettoSoggettoValidator))]
    public class CertificazioneBeniImmobiliProspettoSoggetto : ConvertedEntity<Guid>
    {
        public CertificazioneBeniImmobiliProspettoSoggetto()
        { }

        public CertificazioneBeniImmobiliProspettoSoggetto(Session session) : base(session)
        { }

        private CertificazioneBeniImmobili _certificazione;
        /// <summary>
        /// Matches the Prospetti association on CertificazioneBeniImmobili, so setting it places
        /// the row in that collection, which is aggregated and deleted with the certification.
        /// </summary>
        [Association(@"CertificazioneBeniImmobili-CertificazioneBeniImmobiliProspettoSoggetto"), DevExpress.Xpo.DisplayName("Certificazione")]
        public CertificazioneBeniImmobili Certificazione
        {
            get { return _certificazione; }
            set { SetPropertyValue("Certificazione", ref _certificazione, value); }
        }

        private Soggetto _soggetto;
        /// <summary>
        /// The association name must match a collection declared on Soggetto for XPO to pair the
        /// two sides.
        /// </summary>
        [Association(@"Soggetto-CertificazioneBeniImmobiliProspettoSoggetto"), DevExpress.Xpo.DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue("Soggetto", ref _soggetto, value); }
        }

        /// <summary>
        /// Decimal holds the share exactly, with no binary rounding of fractional values.
        /// </summary>
        private decimal _millesimi;
        [DisplayName("Millesimi")]
        public decimal Millesimi
        {
            get => _millesimi;
            set => SetPropertyValue(nameof(Millesimi), ref _millesimi, value);
        }

        private decimal _renditaCatastale;
        [DisplayName("RenditaCatastale")]
        public decimal RenditaCatastale
        {
            get => _renditaCatastale;
            set => SetPropertyValue(nameof(RenditaCatastale), ref _renditaCatastale, value);
        }

        private decimal _renditaEffettiva;
        [DisplayName("RenditaEffettiva")]
        public decimal RenditaEffettiva
        {
            get => _renditaEffettiva;
            set => SetPropertyValue(nameof(RenditaEffettiva), ref _renditaEffettiva, value);
        }

        private decimal _imuVersata;
        [DisplayName("ImuVersata")]
        public decimal ImuVersata
        {
            get => _imuVersata;
            set => SetPropertyValue(nameof(ImuVersata), ref _imuVersata, value);
        }

        private TipoFatturazione _statoFatturazione;
        /// <summary>
        /// Uses the same TipoFatturazione type as the header, so billing state is kept per subject
        /// as well.
        /// </summary>
        [DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value); }
        }

        private string _numeroFattura;
        /// <summary>
        /// No Size attribute is given, so the column takes XPO's default string length.
        /// </summary>
        [DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get => _numeroFattura;
            set => SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value);
        }
    }
}
