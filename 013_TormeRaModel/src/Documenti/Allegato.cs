/*
 * Defines four persistent attachment types, each tied by an association to one owner: a document,
 * a complaint, a comment or a web communication. Each type is paired with a FluentValidation
 * validator, bound through the Validator attribute. Each overrides GetCartellaEsportazione to give
 * a relative export folder. That folder is either copied from the owner or built as
 * Interventi\{Denominazione}\{CodiceIntervento} from the condominium of the related intervention.
 * Only the web-communication validator has a rule; the other three accept any instance.
 */
using TormeRa.Model.Condomini;
using TormeRa.Model.Scadenzario.Interventi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System.Data.SqlTypes;

namespace TormeRa.Model.Documenti
{
    /// <summary>
    /// Declares no rules, so every Allegato passes validation.
    /// </summary>
    public class AllegatoValidator : AbstractValidator<Allegato>
    {
        public AllegatoValidator()
        {
        }
    }

    [Validator(typeof(AllegatoValidator))]
    public class Allegato : DocumentoArchivio, IDocumentoCondominio
    {
        public Allegato()
        {
        }

        public Allegato(Session session) : base(session)
        {
        }
        private Documento _documento;

        [Association("Documento-Allegato"), DisplayName("Documento")]
        public Documento Documento
        {
            get => _documento;
            set => SetPropertyValue(nameof(Documento), ref _documento, value);
        }
        /// <summary>
        /// Expects Documento to be set, since it is dereferenced without a check; the condominium
        /// comes from the parent document.
        /// </summary>
        public Condominio GetCondominio()
        {
            return Documento.GetCondominio();
        }
        /// <summary>
        /// Uses the same folder as the parent document, so an attachment is exported next to it.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            return Documento.GetCartellaEsportazione();
        }
    }

    public class AllegatoReclamoValidator : AbstractValidator<AllegatoReclamo>
    {
        public AllegatoReclamoValidator()
        {
        }
    }

    [Validator(typeof(AllegatoReclamoValidator))]
    public class AllegatoReclamo : DocumentoArchivio, IDocumentoCondominio
    {
        public AllegatoReclamo()
        {
        }

        public AllegatoReclamo(Session session) : base(session)
        {
        }
        private InterventoReclamo _reclamo;

        [Association("InterventoReclamo-AllegatoReclamo"), DisplayName("Reclamo")]
        public InterventoReclamo Reclamo
        {
            get => _reclamo;
            set => SetPropertyValue(nameof(Reclamo), ref _reclamo, value);
        }

        /// <summary>
        /// Yields an empty string when no condominium can be reached. Example: Denominazione "Via
        /// Roma" and CodiceIntervento "R12" give Interventi\Via Roma\R12.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            var condominio = GetCondominio();

            if (condominio == null)
                return string.Empty;
            return $@"Interventi\{condominio.Denominazione}\{Reclamo?.Intervento?.CodiceIntervento}";
        }
        /// <summary>
        /// Null-propagating, so it returns null when the complaint or its intervention is missing
        /// rather than throwing.
        /// </summary>
        public Condominio GetCondominio()
        {
            return Reclamo?.Intervento?.Condominio;
        }
        /// <summary>
        /// Not stored by XPO; holds the file bytes in memory for the current object only.
        /// </summary>
        [NonPersistent]
        public byte[] Contenuto { get; set; }
    }

    public class AllegatoCommentoValidator : AbstractValidator<AllegatoCommento>
    {
        public AllegatoCommentoValidator()
        {
        }
    }

    [Validator(typeof(AllegatoCommentoValidator))]
    public class AllegatoCommento : DocumentoArchivio, IDocumentoCondominio
    {
        public AllegatoCommento()
        {
        }

        public AllegatoCommento(Session session) : base(session)
        {
        }
        private InterventoCommento _commento;
        private VisibilitaOggettoIntervento _visibilita;

        [Association("InterventoCommento-AllegatoCommento"), DisplayName("Commento")]
        public InterventoCommento Commento
        {
            get => _commento;
            set => SetPropertyValue(nameof(Commento), ref _commento, value);
        }
        public VisibilitaOggettoIntervento Visibilita
        {
            get => _visibilita;
            set => SetPropertyValue(nameof(Visibilita), ref _visibilita, value);
        }

        /// <summary>
        /// Same folder rule as for complaint attachments, reached through the comment's
        /// intervention; returns empty when there is no condominium.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            var condominio = Commento?.Intervento?.Condominio;
            if (condominio == null)
            {
                return string.Empty;
            }
            return $@"Interventi\{condominio.Denominazione}\{Commento?.Intervento?.CodiceIntervento}";
        }
        public Condominio GetCondominio()
        {
            return Commento?.Intervento?.Condominio;
        }

        [NonPersistent]
        public byte[] Contenuto { get; set; }
    }

    public class AllegatoComunicazioneWebValidator : AbstractValidator<AllegatoComunicazioneWeb>
    {
        public AllegatoComunicazioneWebValidator()
        {
            // Refuses an attachment that has no web communication.
            RuleFor(x => x.Comunicazione).NotNull();
        }
    }


    [Validator(typeof(AllegatoComunicazioneWebValidator))]
    public class AllegatoComunicazioneWeb : DocumentoArchivio
    {
        public AllegatoComunicazioneWeb()
        {
        }

        public AllegatoComunicazioneWeb(Session session) : base(session)
        {
        }
        private Web.ComunicazioneWeb _comunicazione;

        [Association("ComunicazioneWeb-AllegatoComunicazioneWeb")]
        public Web.ComunicazioneWeb Comunicazione
        {
            get => _comunicazione;
            set => SetPropertyValue(nameof(Comunicazione), ref _comunicazione, value);
        }

        /// <summary>
        /// Every web-communication attachment goes to the same fixed folder, whatever its owner.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            return $@"Comunicazioni";
        }
    }
}
