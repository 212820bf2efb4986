/*
 * Contract for a single communication about an intervention that is addressed to one recipient. It
 * is generic over the attachment type, so each implementer supplies its own IAllegatoInterventoDTO
 * class for Allegati. The contract carries boolean sending flags, the recipient's identity and
 * contact addresses, the related condominium and intervention, and the subject and body text.
 */
using TormeRa.Model.Scadenzario.Interventi;
using System;
using System.Collections.Generic;

namespace CallApi.Dto.Interfaces
{
    public interface IComunicazioneInterventoDTO<T>
        where T : IAllegatoInterventoDTO
    {
        /// <summary>
        /// The four boolean flags, Inviata, InviaComunicazione, InviaComPec and InviaNotPush, are
        /// separate settable members, and nothing here links one to another.
        /// </summary>
        bool Inviata { get; set; }
        bool InviaComunicazione { get; set; }

        bool InviaComPec { get; set; }

        TipoFiguraIntervento TipoDestinatario { get; set; }

        string Destinatario { get; set; }

        string IdDestinatario { get; set; }

        /// <summary>
        /// IdEntity is the only optional Guid; IdDestinatario, IdCondominio and IdIntervento are
        /// kept as plain strings.
        /// </summary>
        Guid? IdEntity { get; set; }

        string IdCondominio { get; set; }

        string CondominioDescrizione { get; set; }

        bool InviaNotPush { get; set; }

        string Email { get; set; }

        string Pec { get; set; }

        string Oggetto { get; set; }

        string TestoComunicazione { get; set; }

        string IdIntervento { get; set; }

        string DescrizioneIntervento { get; set; }

        List<T> Allegati { get; set; }
    }
}
