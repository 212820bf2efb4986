/*
 * Models a yearly CU certification as a ReactiveUI object whose property changes raise
 * notifications, serialized to and from XML with YAXLib and checked by the FluentValidation
 * validator named in its Validator attribute. The validator hands the substitute, the signer and
 * each certification to their own validators. It then cross-checks the document-level Annullamento
 * and Sostituzione flags against every certification's TipoOperazione in both directions. The
 * constructor creates all child objects and the list, and the overrides for dates, withholding
 * totals and batch updates dereference them without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2021
{
    public class CU_2021Validator : AbstractValidator<CU_2021>
    {
        public CU_2021Validator()
        {
            RuleFor(x => x.Sostituto).SetValidator(new CU_2021_SostitutoValidator());
            RuleFor(x => x.Firmatario).SetValidator(new CU_2021_FirmatarioValidator());
            RuleForEach(x => x.Certificazioni).SetValidator(new CU_2021_CertificazioneValidator());

            // When either flag is set, every certification must carry an IdentificativoInvio, a
            // ProgressivoCertificazione and a TipoOperazione. An empty list passes this rule
            // because All returns true on no items.
            When(x => x.Annullamento || x.Sostituzione, () =>
                RuleFor(x => x.Certificazioni)
                    .Must(x => x.All(c => !string.IsNullOrWhiteSpace(c.IdentificativoInvio) && !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione) && c.TipoOperazione.HasValue))
                    .WithMessage("ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione devono essere valorizzati per tutte le certificazioni")
           );

            // This rule and the next forbid an item operation whose document flag is off. For
            // example, with Annullamento false and one certification typed Annullamento, this rule
            // fails.
            When(x => !x.Annullamento, () =>
                RuleFor(x => x.Certificazioni)
                    .Must(x => x.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Annullamento))
                    .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo")
           );

            When(x => !x.Sostituzione, () =>
                RuleFor(x => x.Certificazioni)
                    .Must(x => x.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Sostituzione))
                    .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo")
            );

            // This is the reverse check: if no certification is typed Annullamento, the flag must
            // be false. Together with the rule above, a set flag needs at least one matching
            // certification, so a flagged document with an empty list fails here.
            RuleFor(x => x.Annullamento)
                .Must(x => !x)
                .When(x => x.Certificazioni.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Annullamento))
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");

            // This mirrors the Annullamento check for Sostituzione items.
            RuleFor(x => x.Sostituzione)
                .Must(x => !x)
                .When(x => x.Certificazioni.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Sostituzione))
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");

        }
    }

    [Validator(typeof(CU_2021Validator))]
    public class CU_2021 : CUBaseObject
    {

        private int _annoRiferimento;

        [YAXSerializableField]
        public int AnnoRiferimento
        {
            get => _annoRiferimento;
            // RaiseAndSetIfChanged stores the value and raises change notifications only when it
            // differs from the current one. Every property in this class follows the same pattern.
            set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
        }

        private bool _annullamento;

        [YAXSerializableField]
        public bool Annullamento
        {
            get => _annullamento;
            set => this.RaiseAndSetIfChanged(ref _annullamento, value);
        }

        private bool _sostituzione;

        [YAXSerializableField]
        public bool Sostituzione
        {
            get => _sostituzione;
            set => this.RaiseAndSetIfChanged(ref _sostituzione, value);
        }

        private DateTime _dataCertificazione;

        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataCertificazione
        {
            get => _dataCertificazione;
            set => this.RaiseAndSetIfChanged(ref _dataCertificazione, value);
        }

        private CU_2021_Sostituto _sostituto;

        [YAXSerializableField]
        public CU_2021_Sostituto Sostituto
        {
            get => _sostituto;
            set => this.RaiseAndSetIfChanged(ref _sostituto, value);
        }

        private CU_2021_Firmatario _firmatario;

        [YAXSerializableField]
        public CU_2021_Firmatario Firmatario
        {
            get => _firmatario;
            set => this.RaiseAndSetIfChanged(ref _firmatario, value);
        }

        private CU_2021_PresentazioneTelematica _presentazioneTelematica;

        [YAXSerializableField]
        public CU_2021_PresentazioneTelematica PresentazioneTelematica
        {
            get => _presentazioneTelematica;
            set => this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value);
        }

        private List<CU_2021_Certificazione> _certificazioni;

        [YAXSerializableField]
        public List<CU_2021_Certificazione> Certificazioni
        {
            get => _certificazioni;
            set => this.RaiseAndSetIfChanged(ref _certificazioni, value);
        }

        public CU_2021()
        {
            Sostituto = new CU_2021_Sostituto();
            Firmatario = new CU_2021_Firmatario();
            PresentazioneTelematica = new CU_2021_PresentazioneTelematica();
            Certificazioni = new List<CU_2021_Certificazione>();
        }

        public override void SetDataCertificazione(DateTime data)
        {
            DataCertificazione = data;
        }

        public override void SetDataImpegno(DateTime data)
        {
            // The commitment date is stored on the PresentazioneTelematica child, not on this
            // object, so the setter and GetDataImpegno both need that child to be non-null.
            PresentazioneTelematica.DataImpegno = data;
        }

        public override DateTime GetDataImpegno()
        {
            return PresentazioneTelematica.DataImpegno;
        }

        public override decimal GetTotaleRitenute()
        {
            // This adds up RitenuteAcconto across all certifications. An empty list yields 0.
            return Certificazioni.Sum(x => x.RitenuteAcconto);
        }

        public override string SaveToXml()
        {
            // With DoNotThrow, YAXLib collects serialization problems instead of raising them, so
            // the returned XML may be partial.
            var xmlSerializer = new YAXSerializer(typeof(CU_2021), YAXExceptionHandlingPolicies.DoNotThrow);
            return xmlSerializer.Serialize(this);
        }

        public static CU_2021 LoadFromXml(string itemXml)
        {
            var xmlSerializer = new YAXSerializer(typeof(CU_2021), YAXExceptionHandlingPolicies.DoNotThrow);
            // Parse problems are also not thrown here, so the cast applies to whatever object
            // Deserialize produced from the text.
            return (CU_2021)xmlSerializer.Deserialize(itemXml);
        }

        /// <summary>
        /// Only the groups whose Aggiorna flags are set are applied, and each group is independent,
        /// so an item with all flags false leaves the object unchanged.
        /// </summary>
        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item)
        {
            if (item.AggiornaDatiCondominio)
            {
                // A blank activity code keeps the existing one instead of clearing it.
                if (!string.IsNullOrWhiteSpace(item.CodiceAttivita))
                {
                    this.Sostituto.CodiceAttivita = item.CodiceAttivita;
                }
            }

            if (item.AggiornaDatiFirmatario)
            {
                // Unlike CodiceAttivita, the signer fields are copied as they are, so null or
                // blank values in the item overwrite the current data.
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
        /// A new list is built on each read, so adding to or removing from it does not change
        /// Certificazioni.
        /// </summary>
        public override List<ICUFornitore> Fornitori => Certificazioni.Cast<ICUFornitore>().ToList();
    }
}
