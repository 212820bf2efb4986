/*
 * Models one CU 2022 submission as a reactive object graph of sostituto, firmatario, telematic
 * submission data and a list of certificazioni, and checks it with FluentValidation. The validator
 * hands the child objects to their own validators. It then ties the Annullamento and Sostituzione
 * flags to each certificazione's TipoOperazione in both directions. The document class provides
 * the overrides its base type declares, routes the impegno date into PresentazioneTelematica, and
 * round-trips itself through XML with YAXLib.
 */
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2022
{
    public class CU_2022Validator : AbstractValidator<CU_2022>
    {
        public CU_2022Validator()
        {
            RuleFor(x => x.Sostituto).SetValidator(new CU_2022_SostitutoValidator());
            RuleFor(x => x.Firmatario).SetValidator(new CU_2022_FirmatarioValidator());
            RuleForEach(x => x.Certificazioni).SetValidator(new CU_2022_CertificazioneValidator());

            // Either flag makes the identifying fields mandatory on every certificazione,
            // including ones whose TipoOperazione names the other case. The per-item validator
            // only enforces them when TipoOperazione is set.
            When(x => x.Annullamento || x.Sostituzione, () =>
            {
                RuleFor(x => x.Certificazioni)
                    .Must(x => x.All(c => !string.IsNullOrWhiteSpace(c.IdentificativoInvio) && !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione) && c.TipoOperazione.HasValue))
                    .WithMessage("ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione devono essere valorizzati per tutte le certificazioni");
            });

            // This block and the next forbid a certificazione from claiming an operation whose
            // document flag is off. For example, Annullamento false with one item at
            // TipoOperazione.Annullamento fails here.
            When(x => !x.Annullamento, () =>
            {
                RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c =>
                    !c.TipoOperazione.HasValue || c.TipoOperazione != TipoOperazione.Annullamento)
                )
                .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo");
            });

            When(x => !x.Sostituzione, () =>
            {
                RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c =>
                    !c.TipoOperazione.HasValue || c.TipoOperazione != TipoOperazione.Sostituzione)
                )
                .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo");
            });

            // Inverse check: the flag must be cleared when no item carries the matching
            // TipoOperazione. All is true on an empty list, so a document with no certificazioni
            // can set neither flag.
            When(x => x.Certificazioni.All(c =>
                !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Annullamento), () =>
            {
                RuleFor(x => x.Annullamento)
                .Must(x => !x)
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");
            });

            When(x => x.Certificazioni.All(c =>
                !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Sostituzione), () =>
            {
                RuleFor(x => x.Sostituzione)
                .Must(x => !x)
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");
            });
        }
    }

    [Validator(typeof(CU_2022Validator))]
    public class CU_2022 : CUBaseObject
    {
        private int _annoRiferimento;
        private bool _annullamento;
        private bool _sostituzione;
        private DateTime _dataCertificazione;
        private CU_2022_Sostituto _sostituto;
        private CU_2022_Firmatario _firmatario;
        private CU_2022_PresentazioneTelematica _presentazioneTelematica;
        private List<CU_2022_Certificazione> _certificazioni;

        /// <summary>
        /// The child objects and the list start non-null because SetDataImpegno, GetDataImpegno,
        /// GetTotaleRitenute, CambiaDatiFirmatario and Fornitori dereference them without checks.
        /// </summary>
        public CU_2022() {
            Sostituto = new CU_2022_Sostituto();
            Firmatario = new CU_2022_Firmatario();
            PresentazioneTelematica = new CU_2022_PresentazioneTelematica();
            this.Certificazioni = new List<CU_2022_Certificazione>();
        }

        /// <summary>
        /// Each setter goes through RaiseAndSetIfChanged, which stores the value and raises change
        /// notification only when it differs from the current one.
        /// </summary>
        [YAXSerializableField]
        public int AnnoRiferimento {
            get { return _annoRiferimento; }
            set { this.RaiseAndSetIfChanged(ref _annoRiferimento, value); }
        }

        [YAXSerializableField]
        public bool Annullamento {
            get { return _annullamento; }
            set { this.RaiseAndSetIfChanged(ref _annullamento, value); }
        }

        [YAXSerializableField]
        public bool Sostituzione {
            get { return _sostituzione; }
            set { this.RaiseAndSetIfChanged(ref _sostituzione, value); }
        }

        /// <summary>
        /// The "o" round-trip format string makes the date serialize in ISO 8601 form.
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataCertificazione {
            get { return _dataCertificazione; }
            set { this.RaiseAndSetIfChanged(ref _dataCertificazione, value); }
        }

        [YAXSerializableField]
        public CU_2022_Sostituto Sostituto {
            get { return _sostituto; }
            set { this.RaiseAndSetIfChanged(ref _sostituto, value); }
        }

        [YAXSerializableField]
        public CU_2022_Firmatario Firmatario {
            get { return _firmatario; }
            set { this.RaiseAndSetIfChanged(ref _firmatario, value); }
        }

        [YAXSerializableField]
        public CU_2022_PresentazioneTelematica PresentazioneTelematica {
            get { return _presentazioneTelematica; }
            set { this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value); }
        }

        [YAXSerializableField]
        public List<CU_2022_Certificazione> Certificazioni {
            get { return _certificazioni; }
            set { this.RaiseAndSetIfChanged(ref _certificazioni, value); }
        }

        public override void SetDataCertificazione(DateTime data) {
            DataCertificazione = data;
        }

        /// <summary>
        /// True when either special-case flag is set, the same condition under which the validator
        /// requires identifying fields on every certificazione.
        /// </summary>
        public bool IsCasiParticolariEnabled() {
            return Annullamento || Sostituzione;
        }

        public override void SetDataImpegno(DateTime data) {
            PresentazioneTelematica.DataImpegno = data;
        }

        public override DateTime GetDataImpegno() {
            return PresentazioneTelematica.DataImpegno;
        }

        /// <summary>
        /// Adds RitenuteAcconto over all certificazioni; an empty list gives 0.
        /// </summary>
        public override decimal GetTotaleRitenute()
        {
            return Certificazioni.Sum(x => x.RitenuteAcconto);
        }

        /// <summary>
        /// The DoNotThrow policy makes the serializer handle problems through its own error
        /// handling instead of throwing to the caller.
        /// </summary>
        public override string SaveToXml() {
            var serializer = new YAXLib.YAXSerializer(typeof(CU_2022), YAXExceptionHandlingPolicies.DoNotThrow);
            return serializer.Serialize(this);
        }

        /// <summary>
        /// Applies only the sections whose update flag is set. CodiceAttivita is copied only when
        /// non-blank, so a blank value keeps the current one. Firmatario and intermediario fields
        /// are copied as given, blanks and nulls included.
        /// </summary>
        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item) {

            if (item.AggiornaDatiCondominio && !string.IsNullOrWhiteSpace(item.CodiceAttivita)) {
                this.Sostituto.CodiceAttivita = item.CodiceAttivita;
            }

            if (item.AggiornaDatiFirmatario) {
                this.Firmatario.CodiceFiscale = item.CodiceFiscale;
                this.Firmatario.CodiceCarica = item.CodiceCarica;
                this.Firmatario.CodiceFiscaleSocieta = item.CodiceFiscaleSocieta;
                this.Firmatario.Cognome = item.Cognome;
                this.Firmatario.Nome = item.Nome;
            }

            if (item.AggiornaDatiIntermediario) {
                this.PresentazioneTelematica.CodiceFiscaleIntermediario = item.CodiceFiscaleIntermediario;
                this.PresentazioneTelematica.Impegno = item.Impegno;
                this.PresentazioneTelematica.FirmaIntermediario = item.FirmaIntermediario;
            }
        }
        /// <summary>
        /// Builds a new list on each read, so adding to or removing from it leaves Certificazioni
        /// unchanged. Cast throws InvalidCastException if an item is not an ICUFornitore.
        /// </summary>
        public override List<ICUFornitore> Fornitori {
            get { return this.Certificazioni.Cast<ICUFornitore>().ToList(); }
        }
        /// <summary>
        /// Reverses SaveToXml with the same type and exception policy, casting the result directly
        /// to CU_2022.
        /// </summary>
        public static CU_2022 LoadFromXml(string itemXml) {
            var serializer = new YAXLib.YAXSerializer(typeof(CU_2022), YAXExceptionHandlingPolicies.DoNotThrow);
            return (CU_2022)serializer.Deserialize(itemXml);
        }
    }
}
