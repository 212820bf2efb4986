/*
 * Contract for a file attached to an intervention: name, extension, size, visibility, raw bytes
 * and an optional document Guid, with DimensioneF exposed as get-only.
 */
using TormeRa.Model.Scadenzario.Interventi;
using System;

namespace CallApi.Dto.Interfaces
{
    public interface IAllegatoInterventoDTO
    {
        string NomeFile { get; set; }
        string Estensione { get; set; }
        long Dimensione { get; set; }

        VisibilitaOggettoIntervento Visibilita { get; set; }

        byte[] Contenuto { get; set; }

        string DimensioneF { get; }

        Guid? IdDoc { get; set; }
    }
}
