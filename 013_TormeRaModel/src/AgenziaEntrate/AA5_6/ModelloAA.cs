/*
 * Plain in-memory data for an AA5_6 form: identity and tax codes, B-prefixed and C-prefixed field
 * groups, and presentation and intermediary details. It has no persistence or validation of its
 * own. Through IDocumentoEsportabile it supplies the export folder and the PDF file name, both
 * computed from the current property values.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Documenti;
using System;

namespace TormeRa.Model.AgenziaEntrate.AA5_6
{
    public class ModelloAA : IDocumentoEsportabile
    {
        public ModelloAA()
        {
        }

        public Guid Id { get; set; }
        public string Descrizione { get; set; }
        public string PartitaIVA { get; set; }
        public string CodiceFiscale { get; set; }
        public int operazione { get; set; } 
        public DateTime? Data { get; set; }
        /// <summary>
        /// Starts as a fixed code that instances keep unless a caller overwrites it; CCarica below
        /// works the same way.
        /// </summary>
        public string BNatura { get; set; } = "51";
        public string BDenominazione { get; set; }
        public string BAtecoCod { get; set; }
        public string BAtecoDes { get; set; }
        public string BIndirizzo { get; set; }
        public string BCap { get; set; }
        public string BComune { get; set; }
        public string BProvincia { get; set; }
        public string CCarica { get; set; } = "13";
        public string CDenominazione { get; set; }
        public string CNome { get; set; }
        public string CComune { get; set; }
        public string CProvincia { get; set; }
        public DateTime? CDataNascita { get; set; }
        public string CCodiceFiscale { get; set; }
        public string CSesso { get; set; }
        public string CodiceFiscaleAD { get; set; }

        public DateTime? DataPresentazione { get; set; }
        public int AnnoRiferimento { get; set; }

        public bool Intermediario { get; set; }
        public string CFIntermediario { get; set; }

        public DateTime? DataImpegnoATrasmettere { get; set; }

        public TipoPredisposizione TipoPredisposizione { get; set; }

        public string GetCartellaEsportazione()
        {
            return "AA5_6";
        }

        /// <summary>
        /// With Descrizione "Condominio A" and AnnoRiferimento 2023 this gives "Condominio A -
        /// AA5_6-2023.pdf" before invalid file-name characters are stripped; a null Descrizione
        /// formats as empty text.
        /// </summary>
        public string NomeFileConEstensione =>
        string.Format("{0} - AA5_6-{1}.pdf", Descrizione, AnnoRiferimento).SafeRemoveFileNameInvalidChars();

    }
}
