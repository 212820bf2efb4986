/*
 * One recipient of a report, with name and address text, its MdCosto, tracking and send codes, and
 * custom pairs; GetSuddivisioneImporti turns each one into a SuddivisioneImporto.
 */
namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public class MdDestinatario
    {
        public string denominazione { get; set; }
        public string indirizzo { get; set; }
        public string cap { get; set; }
        public string comune { get; set; }
        public string provincia { get; set; }
        public MdCosto costo { get; set; }
        public string track_number { get; set; }
        public string codice_invio { get; set; }
        public MdCustom[] custom { get; set; }
    }
}
