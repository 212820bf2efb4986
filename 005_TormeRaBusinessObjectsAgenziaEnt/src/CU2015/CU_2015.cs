/*
 * Models one yearly certification document with its withholding agent, signatory,
 * electronic-filing data and a list of individual certifications, and validates it with
 * FluentValidation. Each property raises change notifications through ReactiveUI, and YAXLib turns
 * the whole object graph into an XML string and back. The document validator runs its own
 * validators on the nested objects and on each certification. It also checks that the
 * document-level cancellation and replacement flags match the operation type set on the
 * certifications.
 */
using TormeRa.Core;
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2015
{
    /// <summary>
    /// Runs the nested validators first, then the cross-rules between the document flags and each
    /// certification's TipoOperazione.
    /// </summary>
    public class CU_2015Validator : AbstractValidator<CU_2015>
    {
        public CU_2015Validator()
        {
            RuleFor(x => x.Sostituto).SetValidator(new CU_2015_SostitutoValidator());
            RuleFor(x => x.Firmatario).SetValidator(new CU_2015_FirmatarioValidator());
            // RuleForEach runs the certification validator on every element, so each failure is
            // reported for its own item.
            RuleForEach(x => x.Certificazioni).SetValidator(new CU_2015_CertificazioneValidator());

            // When either flag is on, every certification needs all three fields. For example,
            // with Annullamento true and one certification whose TipoOperazione is null, this rule
            // fails.
            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => !string.IsNullOrWhiteSpace(c.IdentificativoInvio) &&
                                      !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione) &&
                                      c.TipoOperazione.HasValue))
                .When(x => x.Annullamento || x.Sostituzione)
                .WithMessage("ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione devono essere valorizzati per tutte le certificazioni");


            // A certification with no TipoOperazione passes. Only an explicit Annullamento value
            // is rejected while the flag is off.
            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Annullamento))
                .When(x => !x.Annullamento)
                .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo");

            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Sostituzione))
                .When(x => !x.Sostituzione)
                .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo");



            // This is the reverse of the rule above, so the flag must be on exactly when at least
            // one certification has type Annullamento. With an empty list All is true, so the flag
            // must be false.
            RuleFor(x => x.Annullamento)
                .Must(x => !x)
                .When(x => x.Certificazioni.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Annullamento))
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");

            // Same pairing for Sostituzione: the flag is allowed only when some certification has
            // that type.
            RuleFor(x => x.Sostituzione)
                .Must(x => !x)
                .When(x => x.Certificazioni.All(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Sostituzione))
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");

        }
    }

    /// <summary>
    /// Links the class to its validator so attribute-based validator lookup can find it.
    /// </summary>
    [Validator(typeof(CU_2015Validator))]
    public class CU_2015 : CUBaseObject
    {
        int _annoRiferimento;
        bool _annullamento;
        bool _sostituzione;
        DateTime _dataCertificazione;
        CU_2015_Sostituto _sostituto;
        CU_2015_Firmatario _firmatario;
        CU_2015_PresentazioneTelematica _presentazioneTelematica;
        List<CU_2015_Certificazione> _certificazioni;

        /// <summary>
        /// Creates the child objects and the list up front because SetDataImpegno, GetDataImpegno,
        /// CambiaDatiFirmatario, GetTotaleRitenute and Fornitori dereference them without null
        /// checks.
        /// </summary>
        public CU_2015()
        {
            Sostituto = new CU_2015_Sostituto();
            Firmatario = new CU_2015_Firmatario();
            PresentazioneTelematica = new CU_2015_PresentazioneTelematica();
            Certificazioni = new List<CU_2015_Certificazione>();
        }

        [YAXSerializableField]
        public int AnnoRiferimento
        {
            get { return _annoRiferimento; }
            // RaiseAndSetIfChanged stores the value and raises a change notification only when the
            // new value differs from the old one.
            set { this.RaiseAndSetIfChanged(ref _annoRiferimento, value); }
        }

        [YAXSerializableField]
        public bool Annullamento
        {
            get { return _annullamento; }
            set { this.RaiseAndSetIfChanged(ref _annullamento, value); }
        }
        
        [YAXSerializableField]
        public bool Sostituzione
        {
            get { return _sostituzione; }
            set { this.RaiseAndSetIfChanged(ref _sostituzione, value); }
        }

        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataCertificazione
        {
            get { return _dataCertificazione; }
            set { this.RaiseAndSetIfChanged(ref _dataCertificazione, value); }
        }

        [YAXSerializableField]
        public CU_2015_Sostituto Sostituto
        {
            get { return _sostituto; }
            set { this.RaiseAndSetIfChanged(ref _sostituto, value); }
        }

        [YAXSerializableField]
        public CU_2015_Firmatario Firmatario
        {
            get { return _firmatario; }
            set { this.RaiseAndSetIfChanged(ref _firmatario, value); }
        }

        [YAXSerializableField]
        public CU_2015_PresentazioneTelematica PresentazioneTelematica
        {
            get { return _presentazioneTelematica; }
            set { this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value); }
        }

        /// <summary>
        /// Assigning a new list raises a notification, but adding or removing items on the existing
        /// List&lt;T&gt; does not.
        /// </summary>
        [YAXSerializableField]
        public List<CU_2015_Certificazione> Certificazioni
        {
            get { return _certificazioni; }
            set { this.RaiseAndSetIfChanged(ref _certificazioni, value); }
        }

        public override void SetDataCertificazione(DateTime data)
        {
            DataCertificazione = data;
        }

        public override void SetDataImpegno(DateTime data)
        {
            // The commitment date is kept in the electronic-filing child, not on the document
            // itself.
            PresentazioneTelematica.DataImpegno = data;
        }

        public override DateTime GetDataImpegno()
        {
            return PresentazioneTelematica.DataImpegno;
        }

        public override decimal GetTotaleRitenute()
        {
            // An empty list sums to 0.
            return Certificazioni.Sum(x => x.RitenuteAcconto);
        }

        public override string SaveToXml()
        {
            // With DoNotThrow, serialization problems do not surface as exceptions, so the
            // returned XML can be incomplete without any error reaching the caller.
            var yax = new YAXSerializer(typeof(CU_2015), YAXExceptionHandlingPolicies.DoNotThrow);
            return yax.Serialize(this);
        }

        /// <summary>
        /// Each update flag is applied on its own, so any mix of the three groups can be updated in
        /// one call.
        /// </summary>
        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item)
        {
            // A blank activity code leaves the existing one untouched. The signatory and
            // intermediary fields below are copied as they are, even when empty.
            if (item.AggiornaDatiCondominio && !string.IsNullOrWhiteSpace(item.CodiceAttivita))
            {
                this.Sostituto.CodiceAttivita = item.CodiceAttivita;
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

        public override List<ICUFornitore> Fornitori
        {
            get
            {
                // The cast requires every certification to implement ICUFornitore. The result is a
                // new list, so adding to it or removing from it does not change Certificazioni.
                return Certificazioni.Cast<ICUFornitore>().ToList();
            }
        }

        public static CU_2015 LoadFromXml(string itemXml)
        {
            // Mirrors SaveToXml with the same type and error policy, so XML produced there can be
            // read back here.
            var yax = new YAXSerializer(typeof(CU_2015), YAXExceptionHandlingPolicies.DoNotThrow);
            return (CU_2015)yax.Deserialize(itemXml);
        }
    }

    /// <summary>
    /// Identifier and progressive must be filled exactly when TipoOperazione is set, and left blank
    /// otherwise. For example, TipoOperazione null with IdentificativoInvio "X" fails the blank
    /// rule.
    /// </summary>
    public class CU_2015_CertificazioneValidator : AbstractValidator<CU_2015_Certificazione>
    {
        public CU_2015_CertificazioneValidator()
        {
            RuleFor(x => x.IdentificativoInvio).NotEmpty()
                .When(x => x.TipoOperazione.HasValue);

            RuleFor(x => x.ProgressivoCertificazione).NotEmpty()
            .When(x => x.TipoOperazione.HasValue);

            // Whitespace-only counts as blank here, which matches NotEmpty above, since NotEmpty
            // rejects such strings.
            RuleFor(x => x.IdentificativoInvio).Must(string.IsNullOrWhiteSpace)
                .When(x => !x.TipoOperazione.HasValue);

            RuleFor(x => x.ProgressivoCertificazione).Must(string.IsNullOrWhiteSpace)
                .When(x => !x.TipoOperazione.HasValue);

            // Length(0, 17) also matches null and empty values, so it does not conflict with the
            // rules above that require these fields to be blank when no operation type is set. The
            // limits are 17 characters for the identifier and 6 for the progressive.
            RuleFor(x => x.IdentificativoInvio).Length(0, 17);

            RuleFor(x => x.ProgressivoCertificazione).Length(0, 6);
        }
    }
}
