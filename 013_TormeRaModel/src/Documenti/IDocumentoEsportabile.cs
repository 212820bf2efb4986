/*
 * Base of the document interfaces: a file name with extension and an export folder.
 */
using System;

namespace TormeRa.Model.Documenti
{
    public interface IDocumentoEsportabile
    {
        string NomeFileConEstensione { get; }
        String GetCartellaEsportazione();
    }
}
