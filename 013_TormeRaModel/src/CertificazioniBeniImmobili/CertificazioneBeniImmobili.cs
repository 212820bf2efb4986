/*
 * Models a certification for one Condominio and year, holding cadastral text, income amounts,
 * ImuVersata and billing fields. CertificazioneBeniImmobiliValidator, bound through the Validator
 * attribute, requires the text fields to be filled and the numbers to be non-negative. Child rows
 * hang off two aggregated collections: Gestioni links the certification to Gestione and
 * TabellaMillesimale records, and Prospetti holds per-Soggetto amounts.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.CriteriRiparto;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Results;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.CertificazioniBeniImmobili
{
    public class CertificazioneBeniImmobiliValidator : AbstractValidator<CertificazioneBeniImmobili>
    {
        public CertificazioneBeniImmobiliValidator()
        {
            RuleFor(x => x.Descrizione).NotEmpty();
            // Zero is accepted and negatives are rejected, so 0 passes while -1 fails.
            RuleFor(x => x.AnnoCertificazione).GreaterThanOrEqualTo(0);
            RuleFor(x => x.DatiCatastali).NotEmpty();
            RuleFor(x => x.CodiceCatastaleComune).NotEmpty();
            RuleFor(x => x.Indirizzo).NotEmpty();
            // The three amount rules allow zero, so a record with no income and no payment is
            // still valid.
            RuleFor(x => x.RenditaCatastale).GreaterThanOrEqualTo(decimal.Zero);
            RuleFor(x => x.RenditaEffettiva).GreaterThanOrEqualTo(decimal.Zero);
            RuleFor(x => x.ImuVersata).GreaterThanOrEqualTo(decimal.Zero);
        }
    }

    [Validator(typeof(CertificazioneBeniImmobiliValidator))]
    public class CertificazioneBeniImmobili : ConvertedEntity<Guid>
    {
        /// <summary>
        /// Not persisted. Only the session constructor creates this list; with the parameterless
        /// constructor it stays null.
        /// </summary>
        [NonPersistent]
        public List<CertificazioneBeniImmobiliGestione> GestioniOriginali;

        public CertificazioneBeniImmobili()
        { }

        public CertificazioneBeniImmobili(Session session) : base(session)
        {
            this.GestioniOriginali = new List<CertificazioneBeniImmobiliGestione>();
        }

        private Condominio _condominio;
        /// <summary>
        /// The association name must match the collection declared on Condominio so XPO keeps both
        /// sides in step.
        /// </summary>
        [Association(@"Condominio-CertificazioneBeniImmobili"), DevExpress.Xpo.DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        private int _annoCertificazione;
        [DisplayName("AnnoCertificazione")]
        public int AnnoCertificazione
        {
            get => _annoCertificazione;
            set => SetPropertyValue(nameof(AnnoCertificazione), ref _annoCertificazione, value);
        }

        private string _descrizione;
        [Size(400), DisplayName("Descrizione")]
        public string Descrizione
        {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }

        private string _indirizzo;
        [Size(600), DisplayName("Indirizzo")]
        public string Indirizzo
        {
            get => _indirizzo;
            set => SetPropertyValue(nameof(Indirizzo), ref _indirizzo, value);
        }

        private string _codiceCatastaleComune;
        /// <summary>
        /// Size(4) limits the column to four characters, while the validator only checks that the
        /// value is not empty.
        /// </summary>
        [Size(4), DisplayName("Codice Catastale Comune")]
        public string CodiceCatastaleComune
        {
            get => _codiceCatastaleComune;
            set => SetPropertyValue(nameof(CodiceCatastaleComune), ref _codiceCatastaleComune, value);
        }

        private string _datiCatastali;
        [Size(600), DisplayName("Dati Catastali")]
        public string DatiCatastali
        {
            get => _datiCatastali;
            set => SetPropertyValue(nameof(DatiCatastali), ref _datiCatastali, value);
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
        [DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value); }
        }

        private string _numeroFattura;
        [DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get => _numeroFattura;
            set => SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value);
        }

        /// <summary>
        /// Aggregated makes XPO treat these rows as parts of the certification, deleting them
        /// together with it.
        /// </summary>
        [Aggregated, Association(@"CertificazioneBeniImmobili-CertificazioneBeniImmobiliGestione"), DeleteOnRemove()]
        public XPCollection<CertificazioneBeniImmobiliGestione> Gestioni
        {
            get { return GetCollection<CertificazioneBeniImmobiliGestione>(nameof(Gestioni)); }
        }

        [Aggregated, Association(@"CertificazioneBeniImmobili-CertificazioneBeniImmobiliProspettoSoggetto"), DeleteOnRemove()]
        public XPCollection<CertificazioneBeniImmobiliProspettoSoggetto> Prospetti
        {
            get { return GetCollection<CertificazioneBeniImmobiliProspettoSoggetto>(nameof(Prospetti)); }
        }

        /// <summary>
        /// Not persisted, so its value is lost when the object is loaded again from the database.
        /// </summary>
        [NonPersistent]
        public bool Duplicate { get; set; }
    }
}
