/*
 * Models the 2023 CU certification document and checks its consistency. CU_2023 bundles a
 * sostituto, a firmatario, a telematic-submission block and a list of certificazioni. Each is a
 * reactive property that YAXLib writes out as XML. CU_2023Validator, linked through the Validator
 * attribute, runs the child validators and then checks the Annullamento and Sostituzione flags
 * against every certificazione's TipoOperazione in both directions.
 * CU_2023_CertificazioneValidator separately requires IdentificativoInvio and
 * ProgressivoCertificazione to be filled exactly when TipoOperazione has a value.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2023
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using FluentValidation;
    using FluentValidation.Attributes;

    using ReactiveUI;

    using YAXLib;

    public class CU_2023Validator : AbstractValidator<CU_2023>
    {
        public CU_2023Validator()
        {
            this.RuleFor(x => x.Sostituto).SetValidator(new CU_2023_SostitutoValidator());
            this.RuleFor(x => x.Firmatario).SetValidator(new CU_2023_FirmatarioValidator());
            this.RuleForEach(x => x.Certificazioni).SetValidator(new CU_2023_CertificazioneValidator());
            // If either flag is on, every certificazione needs both identifiers and an operation
            // type. This partly overlaps the per-item validator but reports a single list-level
            // message.
            this.When(x => x.Annullamento || x.Sostituzione, () => {
                this.RuleFor(x => x.Certificazioni)
                    .Must(x => x.All(c => !string.IsNullOrWhiteSpace(c.IdentificativoInvio) && !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione) && c.TipoOperazione.HasValue))
                    .WithMessage("ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione devono essere valorizzati per tutte le certificazioni");
            });

            // This is the reverse direction: a certificazione may use the Annullamento type only
            // while the document flag is on.
            this.When(x => !x.Annullamento, () => {
                this.RuleFor(x => x.Certificazioni)
                    .Must(x => x.All(c => c.TipoOperazione != TipoOperazione.Annullamento))
                    .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo");
            });

            this.When(x => !x.Sostituzione, () => {
                this.RuleFor(x => x.Certificazioni)
                    .Must(x => x.All(c => c.TipoOperazione != TipoOperazione.Sostituzione))
                    .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo");
            });

            // A flag must be off when no certificazione uses its type. Because All is true on an
            // empty list, a document with Annullamento on and no certificazioni fails here.
            // Combined with the rules above, Annullamento on with one item typed Sostituzione
            // fails both this rule and the Sostituzione rule.
            this.RuleFor(x => x.Annullamento)
                .Must(x => x == false)
                .When(x => x.Certificazioni.All(c => c.TipoOperazione != TipoOperazione.Annullamento))
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");

            this.RuleFor(x => x.Sostituzione)
                .Must(x => x == false)
                .When(x => x.Certificazioni.All(c => c.TipoOperazione != TipoOperazione.Sostituzione))
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");
        }
    }
    [Validator(typeof(CU_2023Validator))]
    public class CU_2023 : CUBaseObject
    {
        private int _annoRiferimento;
        private bool _annullamento;
        private bool _sostituzione;
        private DateTime _dataCertificazione;
        private CU_2023_Sostituto _sostituto;
        private CU_2023_Firmatario _firmatario;
        private CU_2023_PresentazioneTelematica _presentazioneTelematica;
        private List<CU_2023_Certificazione> _certificazioni;

        /// <summary>
        /// Child objects and the list start non-null, so the delegating methods below and the
        /// validator's All calls work immediately after construction.
        /// </summary>
        public CU_2023()
        {
            this.Sostituto = new CU_2023_Sostituto();
            this.Firmatario = new CU_2023_Firmatario();
            this.PresentazioneTelematica = new CU_2023_PresentazioneTelematica();
            this.Certificazioni = new List<CU_2023_Certificazione>();
        }

        [YAXSerializableField]
        public int AnnoRiferimento
        {
            get => this._annoRiferimento;
            // RaiseAndSetIfChanged stores the value and raises change notification only when it
            // differs from the current one.
            set => this.RaiseAndSetIfChanged(ref this._annoRiferimento, value);
        }

        [YAXSerializableField]
        public bool Annullamento
        {
            get => this._annullamento;
            set => this.RaiseAndSetIfChanged(ref this._annullamento, value);
        }

        [YAXSerializableField]
        public bool Sostituzione
        {
            get => this._sostituzione;
            set => this.RaiseAndSetIfChanged(ref this._sostituzione, value);
        }

        /// <summary>
        /// The "o" round-trip format writes the DateTime in ISO 8601 form, including its kind or
        /// offset.
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataCertificazione
        {
            get => this._dataCertificazione;
            set => this.RaiseAndSetIfChanged(ref this._dataCertificazione, value);
        }

        [YAXSerializableField]
        public CU_2023_Sostituto Sostituto
        {
            get => this._sostituto;
            set => this.RaiseAndSetIfChanged(ref this._sostituto, value);
        }

        [YAXSerializableField]
        public CU_2023_Firmatario Firmatario
        {
            get => this._firmatario;
            set => this.RaiseAndSetIfChanged(ref this._firmatario, value);
        }

        [YAXSerializableField]
        public CU_2023_PresentazioneTelematica PresentazioneTelematica
        {
            get => this._presentazioneTelematica;
            set => this.RaiseAndSetIfChanged(ref this._presentazioneTelematica, value);
        }

        [YAXSerializableField]
        public List<CU_2023_Certificazione> Certificazioni
        {
            get => this._certificazioni;
            set => this.RaiseAndSetIfChanged(ref this._certificazioni, value);
        }

        /// <summary>
        /// Stores the date on the document itself, whereas the impegno date below lives inside
        /// PresentazioneTelematica.
        /// </summary>
        public override void SetDataCertificazione(DateTime data)
        {
            this.DataCertificazione = data;
        }

        /// <summary>
        /// True when either special-case flag is set, which is the same condition that triggers the
        /// identifier check in the validator.
        /// </summary>
        public bool IsCasiParticolariEnabled() => this.Annullamento || this.Sostituzione;

        public override void SetDataImpegno(DateTime data)
        {
            this.PresentazioneTelematica.DataImpegno = data;
        }

        public override DateTime GetDataImpegno()
        {
            return this.PresentazioneTelematica.DataImpegno;
        }

        /// <summary>
        /// Sums RitenuteAcconto across all certificazioni. An empty list gives 0, for example items
        /// with 100 and 50.25 give 150.25.
        /// </summary>
        public override decimal GetTotaleRitenute()
        {
            return this.Certificazioni.Sum(x => x.RitenuteAcconto);
        }

        public override string SaveToXml()
        {
            // With DoNotThrow, serialization problems do not raise exceptions, so the returned XML
            // can be incomplete without the caller being told.
            YAXSerializer serializer = new YAXLib.YAXSerializer(typeof(CU_2023), YAXExceptionHandlingPolicies.DoNotThrow);
            return serializer.Serialize(this);
        }

        /// <summary>
        /// Applies a batch update in three independent sections, each gated by its own flag on
        /// item. CodiceAttivita is overwritten only when non-blank. Firmatario and intermediario
        /// fields are copied as they are, so blank values in item clear the existing data.
        /// </summary>
        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item)
        {
            if (item.AggiornaDatiCondominio)
            {
                if (!string.IsNullOrWhiteSpace(item.CodiceAttivita))
                {
                    this.Sostituto.CodiceAttivita = item.CodiceAttivita;
                }
            }

            if (item.AggiornaDatiFirmatario)
            {
                this.Firmatario.CodiceFiscale = item.CodiceFiscale;
                this.Firmatario.CodiceCarica = item.CodiceCarica;
                this.Firmatario.CodiceFiscaleSocieta = item.CodiceFiscaleSocieta;
                this.Firmatario.Cognome = item.Cognome;
                this.Firmatario.Nome = item.Nome;
            }

            if (item.AggiornaDatiIntermediario)
            {
                this.PresentazioneTelematica.CodiceFiscaleIntermediario = item.CodiceFiscaleIntermediario;
                this.PresentazioneTelematica.Impegno = item.Impegno;
                this.PresentazioneTelematica.FirmaIntermediario = item.FirmaIntermediario;
            }
        }

        /// <summary>
        /// Builds a new list on every access, so adding to or removing from the result leaves
        /// Certificazioni unchanged.
        /// </summary>
        public override List<ICUFornitore> Fornitori => this.Certificazioni.Cast<ICUFornitore>().ToList();
    }

    public class CU_2023_CertificazioneValidator : AbstractValidator<CU_2023_Certificazione>
    {
        public CU_2023_CertificazioneValidator()
        {
            // When an operation type is set, both identifiers are required. The two rules below
            // require them to be blank when it is not set.
            this.RuleFor(x => x.IdentificativoInvio)
                .NotEmpty()
                .When(x => x.TipoOperazione.HasValue);

            this.RuleFor(x => x.ProgressivoCertificazione)
                .NotEmpty()
                .When(x => x.TipoOperazione.HasValue);

            this.RuleFor(x => x.IdentificativoInvio)
                .Must(x => string.IsNullOrWhiteSpace(x))
                .When(x => x.TipoOperazione.HasValue == false);

            this.RuleFor(x => x.ProgressivoCertificazione)
                .Must(x => string.IsNullOrWhiteSpace(x))
                .When(x => x.TipoOperazione.HasValue == false);

            // Length caps the identifiers at 17 and 6 characters; an empty value is within range.
            this.RuleFor(x => x.IdentificativoInvio)
                .Length(0, 17);

            this.RuleFor(x => x.ProgressivoCertificazione)
                .Length(0, 6);
        }
    }
}
