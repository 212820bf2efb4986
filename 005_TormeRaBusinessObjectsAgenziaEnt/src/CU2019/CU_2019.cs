/*
 * Models one yearly certification document: a withholding agent (Sostituto), a signer
 * (Firmatario), telematic submission data and a list of individual certifications. Each property
 * setter raises a ReactiveUI change notification, and the whole object is saved to and loaded from
 * XML with YAXLib. The validator checks each nested part with its own validator, then requires the
 * document-level Annullamento and Sostituzione flags to agree with the TipoOperazione of the
 * certifications in both directions. The base-class overrides read and write dates, total the
 * withholdings, apply batch updates to signer and intermediary data and expose the certifications
 * as suppliers.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2019
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FluentValidation;
    using FluentValidation.Attributes;
    using ReactiveUI;
    using YAXLib;

    public class CU_2019Validator : AbstractValidator<CU_2019>
    {
        public CU_2019Validator()
        {
            RuleFor(x => x.Sostituto)
                .SetValidator(new CU_2019_SostitutoValidator());
            RuleFor(x => x.Firmatario)
                .SetValidator(new CU_2019_FirmatarioValidator());
            RuleForEach(x => x.Certificazioni)
                .SetValidator(new CU_2019_CertificazioneValidator());

            // When either flag is set, every certification must carry IdentificativoInvio,
            // ProgressivoCertificazione and a TipoOperazione; an empty list passes because All
            // over no items is true.
            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => !String.IsNullOrWhiteSpace(c.IdentificativoInvio) && !String.IsNullOrWhiteSpace(c.ProgressivoCertificazione) && c.TipoOperazione != null))
                .When(x => x.Annullamento || x.Sostituzione)
                .WithMessage("ANNULLAMENTO/SOSTITUZIONE: i campi Identificativo Invio, Progressivo Certificazione, Tipo Operazione devono essere valorizzati per tutte le certificazioni");

            // When Annullamento is off, no certification may use TipoOperazione.Annullamento; the
            // next rule does the same for Sostituzione.
            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Annullamento))
                .When(x => !x.Annullamento)
                .WithMessage("Impossibile indicare Tipo Operazione = Anullamento se la certificazione non ha il corrispondente flag attivo");

            RuleFor(x => x.Certificazioni)
                .Must(x => x.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Sostituzione))
                .When(x => !x.Sostituzione)
                .WithMessage("Impossibile indicare Tipo Operazione = Sostituzione se la certificazione non ha il corrispondente flag attivo");

            // This is the reverse check: the flag must be off when no certification uses
            // Annullamento. Together with the rule above, the flag is on exactly when at least one
            // certification is Annullamento. For example, Annullamento true with an empty list
            // fails here.
            RuleFor(x => x.Annullamento)
                .Must(x => x == false)
                .When(x => x.Certificazioni.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Annullamento))
                .WithMessage("Rimuovere il flag ANNULLAMENTO se non sono presenti certificazion con Tipo Operazione = Annullamento");
            RuleFor(x => x.Sostituzione)
                .Must(x => x == false)
                .When(x => x.Certificazioni.All(c => c.TipoOperazione == null || c.TipoOperazione != TipoOperazione.Sostituzione))
                .WithMessage("Rimuovere il flag SOSTITUZIONE se non sono presenti certificazion con Tipo Operazione = Sostituzione");

        }
    }

    [Validator(typeof(CU_2019Validator))]
    public class CU_2019 : CUBaseObject
    {
        private int _annoRiferimento;
        private bool _annullamento;
        private bool _sostituzione;
        private DateTime _dataCertificazione;
        private CU_2019_Sostituto _sostituto;
        private CU_2019_Firmatario _firmatario;
        private CU_2019_PresentazioneTelematica _presentazioneTelematica;
        private List<CU_2019_Certificazione> _certificazioni;

        /// <summary>
        /// Creates empty child objects so that SetDataImpegno, GetDataImpegno, CambiaDatiFirmatario
        /// and the validators can dereference them right after construction.
        /// </summary>
        public CU_2019()
        {
            Sostituto = new CU_2019_Sostituto();
            Firmatario = new CU_2019_Firmatario();
            PresentazioneTelematica = new CU_2019_PresentazioneTelematica();
            Certificazioni = new List<CU_2019_Certificazione>();
        }

        /// <summary>
        /// RaiseAndSetIfChanged stores the value and raises the notification only when the new
        /// value differs from the current one.
        /// </summary>
        [YAXSerializableField()]
        public Int32 AnnoRiferimento
        {
            get => _annoRiferimento;
            set => this.RaiseAndSetIfChanged(ref _annoRiferimento, value);
        }

        [YAXSerializableField()]
        public Boolean Annullamento
        {
            get => _annullamento;
            set => this.RaiseAndSetIfChanged(ref _annullamento, value);
        }

        [YAXSerializableField()]
        public Boolean Sostituzione
        {
            get => _sostituzione;
            set => this.RaiseAndSetIfChanged(ref _sostituzione, value);
        }

        /// <summary>
        /// The "o" round-trip format writes the date as ISO 8601 text, keeping its time-zone kind.
        /// </summary>
        [YAXSerializableField()]
        [YAXFormat("o")]
        public DateTime DataCertificazione
        {
            get => _dataCertificazione;
            set => this.RaiseAndSetIfChanged(ref _dataCertificazione, value);
        }

        [YAXSerializableField()]
        public CU_2019_Sostituto Sostituto
        {
            get => _sostituto;
            set => this.RaiseAndSetIfChanged(ref _sostituto, value);
        }

        [YAXSerializableField()]
        public CU_2019_Firmatario Firmatario
        {
            get => _firmatario;
            set => this.RaiseAndSetIfChanged(ref _firmatario, value);
        }

        [YAXSerializableField()]
        public CU_2019_PresentazioneTelematica PresentazioneTelematica
        {
            get => _presentazioneTelematica;
            set => this.RaiseAndSetIfChanged(ref _presentazioneTelematica, value);
        }

        /// <summary>
        /// Assigning a new list raises a notification, but adding or removing items does not,
        /// because only the list reference is compared.
        /// </summary>
        [YAXSerializableField()]
        public List<CU_2019_Certificazione> Certificazioni
        {
            get => _certificazioni;
            set => this.RaiseAndSetIfChanged(ref _certificazioni, value);
        }

        public override void SetDataCertificazione(DateTime data)
            => DataCertificazione = data;

        /// <summary>
        /// Writes through to PresentazioneTelematica, so that object must not be null.
        /// </summary>
        public override void SetDataImpegno(DateTime data)
            => PresentazioneTelematica.DataImpegno = data;

        public override DateTime GetDataImpegno()
            => PresentazioneTelematica.DataImpegno;

        /// <summary>
        /// Sums RitenuteAcconto over all certifications; an empty list gives 0.
        /// </summary>
        public override decimal GetTotaleRitenute()
            => Certificazioni.Sum(x => x.RitenuteAcconto);

        /// <summary>
        /// With DoNotThrow, serialization problems are not raised as exceptions.
        /// </summary>
        public override string SaveToXml() =>
            new YAXSerializer(typeof(CU_2019), YAXExceptionHandlingPolicies.DoNotThrow).Serialize(this);

        /// <summary>
        /// Each section is applied only when its flag is exactly true. CodiceAttivita is copied
        /// only when it is not blank, but signer and intermediary fields are copied as they are, so
        /// blank input overwrites existing values.
        /// </summary>
        public override void CambiaDatiFirmatario(AggiornamentoBatchCU item)
        {
            // Aggiorno il codice attivita' del sostituto prendendolo dal Item di input
            if (item.AggiornaDatiCondominio == true && !String.IsNullOrWhiteSpace(item.CodiceAttivita))
                Sostituto.CodiceAttivita = item.CodiceAttivita;

            // Aggiorno i dati del firmatario prendendoli dal Item di input(precedentemente parsato dal file csv/dbf)
            if (item.AggiornaDatiFirmatario == true)
            {
                Firmatario.CodiceFiscale = item.CodiceFiscale;
                Firmatario.CodiceCarica = item.CodiceCarica;
                Firmatario.CodiceFiscaleSocieta = item.CodiceFiscaleSocieta;
                Firmatario.Cognome = item.Cognome;
                Firmatario.Nome = item.Nome;
            }

            // Aggiorno i dati delll'intermediario prendendoli dal Item di input(precedentemente parsato dal file csv/dbf)
            if (item.AggiornaDatiIntermediario == true)
            {
                PresentazioneTelematica.CodiceFiscaleIntermediario = item.CodiceFiscaleIntermediario;
                PresentazioneTelematica.Impegno = item.Impegno;
                PresentazioneTelematica.FirmaIntermediario = item.FirmaIntermediario;
            }
        }

        /// <summary>
        /// Builds a new list on each call, so changes to the returned list do not affect
        /// Certificazioni. The cast requires every certification to be an ICUFornitore.
        /// </summary>
        public override List<ICUFornitore> Fornitori => Certificazioni.Cast<ICUFornitore>().ToList();

        public static CU_2019 LoadFromXml(String itemXml)
        {
            // If deserialization yields null, the cast below returns null instead of throwing.
            var r = new YAXSerializer(typeof(CU_2019), YAXExceptionHandlingPolicies.DoNotThrow).Deserialize(itemXml);
            return (CU_2019)r;
        }

    }

}
