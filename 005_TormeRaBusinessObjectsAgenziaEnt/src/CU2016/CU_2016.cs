/*
 * Describes the 2016 CU return: the header flags, the certificate date, the withholding agent, the
 * signer, the electronic filing data and a list of certifications, each kept in a property that
 * raises change notifications. CU_2016Validator checks the nested parts through their own
 * validators. It also keeps the Annullamento and Sostituzione flags consistent with the
 * TipoOperazione of each certification. The overrides read and write the nested objects, so they
 * rely on the objects the constructor creates. XML round-trips go through YAXLib, with SaveToXml
 * and the static LoadFromXml using the same serializer setup.
 */
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2016
{
    public class CU_2016Validator : AbstractValidator<CU_2016>
    {
        public CU_2016Validator()
        {
            // Sostituto and Firmatario are checked by their own validators, so their errors are
            // reported together with the rules below.
            RuleFor(x => x.Sostituto).SetValidator(new CU_2016_SostitutoValidator());
            RuleFor(x => x.Firmatario).SetValidator(new CU_2016_FirmatarioValidator());

            RuleForEach(p => p.Certificazioni).SetValidator(new CU_2016_CertificazioneValidator());

            // With either flag set, every certification must carry a send identifier, a sequence
            // number and a TipoOperazione. An empty list passes, because All on no items is true.
            RuleFor(v => v.Certificazioni)
                .Must(x => x.All<CU_2016_Certificazione>(c =>
                   !string.IsNullOrWhiteSpace(c.IdentificativoInvio)
                && !string.IsNullOrWhiteSpace(c.ProgressivoCertificazione)
                && c.TipoOperazione.HasValue))
                .When(x => x.Annullamento || x.Sostituzione)
                .WithMessage("ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione devono essere valorizzati per tutte le certificazioni");

            // This rule and the next reject a certification typed Annullamento (or Sostituzione)
            // while the matching header flag is off.
            RuleFor(v => v.Certificazioni)
                .Must(x => x.All<CU_2016_Certificazione>(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Annullamento)).When(x => !x.Annullamento)
                .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo");

            RuleFor(v => v.Certificazioni)
                .Must(x => x.All<CU_2016_Certificazione>(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Sostituzione)).When(x => !x.Sostituzione)
                .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo");

            // This is the reverse check: the flag must be cleared when no certification uses that
            // type. With the rule above, Annullamento = true needs at least one certification
            // typed Annullamento. An empty list therefore forces both flags to false.
            RuleFor(v => v.Annullamento).Must(x => !x).When(x => x.Certificazioni.All<CU_2016_Certificazione>(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Annullamento))
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");


            RuleFor(v => v.Sostituzione).Must(x => !x).When(x => x.Certificazioni.All<CU_2016_Certificazione>(c => !c.TipoOperazione.HasValue || c.TipoOperazione.Value != TipoOperazione.Sostituzione))
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");
        }
    }


    [Validator(typeof(CU_2016Validator))]
    public class CU_2016 : CUBaseObject
    {
        private int _annoRiferimento;
        private bool _annullamento;
        private bool _sostituzione;
        private DateTime _dataCertificazione;
        private CU_2016_Sostituto _sostituto;
        private CU_2016_Firmatario _firmatario;
        private CU_2016_PresentazioneTelematica _presentazioneTelematica;
        private List<CU_2016_Certificazione> _certificazioni;

        /// <summary>
        /// The nested objects and the list are created here, so the setters and getters below do
        /// not meet null on a new instance.
        /// </summary>
        public CU_2016() : base()
        {
            this.Sostituto = new CU_2016_Sostituto();
            this.Firmatario = new CU_2016_Firmatario();
            this.PresentazioneTelematica = new CU_2016_PresentazioneTelematica();
            this.Certificazioni = new List<CU_2016_Certificazione>();
        }

        [YAXSerializableField]
        public int AnnoRiferimento { get => _annoRiferimento; set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value); }

        [YAXSerializableField]
        public bool Annullamento { get => _annullamento; set => this.RaiseAndSetIfChanged(ref _annullamento, value); }

        [YAXSerializableField]
        public bool Sostituzione { get => _sostituzione; set => this.RaiseAndSetIfChanged(ref _sostituzione, value); }

        /// <summary>
        /// The "o" round-trip format keeps the date and time, including Kind, when the value goes
        /// to XML and back.
        /// </summary>
        [YAXSerializableField]
        [YAXFormat("o")]
        public DateTime DataCertificazione { get => _dataCertificazione; set => this.RaiseAndSetIfChanged(ref _dataCertificazione, value); }

        [YAXSerializableField]
        public CU_2016_Sostituto Sostituto { get => _sostituto; set => this.RaiseAndSetIfChanged(ref _sostituto, value); }

        [YAXSerializableField]
        public CU_2016_Firmatario Firmatario { get => _firmatario; set => this.RaiseAndSetIfChanged(ref _firmatario, value); }

        [YAXSerializableField]
        public CU_2016_PresentazioneTelematica PresentazioneTelematica { get => _presentazioneTelematica; set => this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value); }

        [YAXSerializableField]
        public List<CU_2016_Certificazione> Certificazioni { get => _certificazioni; set => this.RaiseAndSetIfChanged(ref _certificazioni, value); }


        public override void SetDataCertificazione(DateTime data)
        {
            DataCertificazione = data;
        }

        public override void SetDataImpegno(DateTime data)
        {
            // The commitment date is not stored on this class; it lives on
            // PresentazioneTelematica.
            PresentazioneTelematica.DataImpegno = data;
        }

        public override DateTime GetDataImpegno()
        {
            return PresentazioneTelematica.DataImpegno;
        }

        public override decimal GetTotaleRitenute()
        {
            // Adds up RitenuteAcconto over all certifications; an empty list gives 0.
            return
               Certificazioni.Sum(x => x.RitenuteAcconto);
        }

        public override string SaveToXml()
        {
            // The serializer is set not to throw, so serialization problems do not raise
            // exceptions here.
            var yAXSerializer = new YAXSerializer(typeof(CU_2016), YAXExceptionHandlingPolicies.DoNotThrow);
            return yAXSerializer.Serialize(this);
        }

        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item)
        {
            // The activity code is replaced only with a value that is not blank. The signer and
            // intermediary fields below are copied as given, even when empty.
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



        /// <summary>
        /// A new list is built on each read, so adding to it does not change Certificazioni. Each
        /// certification must implement ICUFornitore for the Cast to succeed.
        /// </summary>
        public override List<ICUFornitore> Fornitori => this.Certificazioni.Cast<ICUFornitore>().ToList();

        public static CU_2016 LoadFromXml(string itemXml)
        {

            var yAXSerializer = new YAXSerializer(typeof(CU_2016), YAXExceptionHandlingPolicies.DoNotThrow);
            // Uses the same non-throwing serializer setup as SaveToXml, and casts the result back
            // to CU_2016.
            return (CU_2016)yAXSerializer.Deserialize(itemXml);
        }
    }
}
