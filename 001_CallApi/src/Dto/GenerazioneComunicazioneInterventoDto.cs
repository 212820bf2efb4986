/*
 * Data shapes used when building communications about an intervention.
 * GenerazioneComunicazioneInterventoDto carries its whole payload as one JSON string.
 * GenerazioneComunicazioneDto lays its data out as typed fields and pairs each current Referente,
 * Gestore and Fornitore with its Precedente value. ComunicazioneInterventoApiDTO is generic over
 * its attachment type, and DatiInterventoComunicazioni wraps a full Intervento model with the
 * action performed and the previous assignments.
 */
using System;
using System.Collections.Generic;
using CallApi.Dto.Interfaces;
using TormeRa.Model.Scadenzario;
using TormeRa.Model.Scadenzario.Interventi;

namespace CallApi.Dto
{
    public class GenerazioneComunicazioneInterventoDto
    {
        /// <summary>
        /// Opaque JSON text; nothing here parses it or fixes its schema.
        /// </summary>
        public string JsonModel { get; set; }
    }

    /// <summary>
    /// T is limited to IAllegatoInterventoDTO implementations, so Allegati is always a list of
    /// those attachment types.
    /// </summary>
    public class ComunicazioneInterventoApiDTO<T> where T : IAllegatoInterventoDTO
    {
        /// <summary>
        /// Identifiers here are strings rather than Guids, unlike IdEntity, so they travel in
        /// whatever text form the sender uses.
        /// </summary>
        public string Id { get; set; }
        public DateTime? Data { get; set; }
        public bool? InviaNotPush { get; set; }
        public bool? InviaComunicazione { get; set; }
        public bool? InviaComPec { get; set; }
        public bool? Inviata { get; set; }
        public TipoFiguraIntervento? TipoDestinatario { get; set; }
        public string Destinatario { get; set; }
        public Guid? IdEntity { get; set; }
        public string DestinatarioDescrizione { get; set; }
        public string Condominio { get; set; }
        public string CondominioDescrizione { get; set; }
        public string Email { get; set; }
        public string Pec { get; set; }
        public string Oggetto { get; set; }
        public string TestoComunicazione { get; set; }
        public string Intervento { get; set; }
        public string InterventoDescrizione { get; set; }
        public List<T> Allegati { get; set; }
    }

    public class GenerazioneComunicazioneDto
    {
        public bool HasCommento { get; set; }
        public string CommentoAzione { get; set; }
        /// <summary>
        /// Typed with the VisibilitaOggettoIntervento enum, whereas the property named
        /// VisibilitaOggettoIntervento below has the VisibilitaIntervento type.
        /// </summary>
        public VisibilitaOggettoIntervento? VisbilitaCommentoAzione { get; set; }
        public Guid? SegnalanteSoggetto { get; set; }
        public Guid? SegnalanteOperatore { get; set; }
        public Guid? SegnalanteFornitore { get; set; }
        public Guid? Referente { get; set; }
        public Guid? Gestore { get; set; }
        public Guid? Fornitore { get; set; }
        /// <summary>
        /// The Precedente fields sit beside Referente, Gestore and Fornitore so old and new
        /// assignees arrive together in one object.
        /// </summary>
        public Guid? PrecedenteReferente { get; set; }
        public Guid? PrecedenteGestore { get; set; }
        public Guid? PrecedenteFornitore { get; set; }
        public bool SospendiNotifiche { get; set; }
        public string EmailAggiuntiva { get; set; }
        public VisibilitaIntervento VisibilitaOggettoIntervento { get; set; }
        /// <summary>
        /// Categoria, Condominio and Studio are non-nullable, so an unset value arrives as
        /// Guid.Empty rather than null.
        /// </summary>
        public Guid Categoria { get; set; }
        public Guid Condominio { get; set; }
        public Guid Studio { get; set; }
        public Guid? Intervento { get; set; }
        public Guid? RiferimentoUnita { get; set; }
        public Guid? RiferimentoParteComune { get; set; }
        public DateTime? DataAvviso { get; set; }
        public DateTime? DataInserimento { get; set; }
        public PrioritaScadenzario? Priorita { get; set; }
        public string Sottocategoria { get; set; }
        public string DescrizioneRichiesta { get; set; }
        public int? NumeroIntervento { get; set; }
        public string SerieIntervento { get; set; }
        public string UserActionName { get; set; }
        public Guid UserActionId { get; set; }
        public bool InviaNotificaATuttiSoggettiCondominio { get; set; }
        public List<Guid> Corpi { get; set; }
        public List<Guid> Consiglieri { get; set; }
        public List<Guid> Raggruppamenti { get; set; }
    }

    public class DatiInterventoComunicazioni
    {
        /// <summary>
        /// Holds the full domain model rather than an id, so the consumer reads its fields
        /// directly.
        /// </summary>
        public Intervento Intervento { get; set; }
        public Guid? PrecedenteFornitore { get; set; }
        public Guid? PrecedenteReferente { get; set; }
        public Guid? PrecedenteGestore { get; set; }
        public TipoAzioneIntervento AzioneIntervento { get; set; }
        public string Commento { get; set; }
        public VisibilitaOggettoIntervento? VisibilitaCommento { get; set; }
        public string EsecutoreAzione { get; set; }
        public Guid EsecutoreAzioneId { get; set; }
    }
}
