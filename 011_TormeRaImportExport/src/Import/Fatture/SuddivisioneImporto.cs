/*
 * One row of a cost split per recipient, serialized by FattureXmlUtils; the batch reference can be
 * a number or a text.
 */
using System;
using TormeRa.ImportExport.Import.Fatture.DocumentiPostali;

namespace TormeRa.ImportExport.Import.Fatture
{
    public class SuddivisioneImporto
    {
        public int RiferimentoDistinta { get; set; }
        public string RiferimentoDistintaTesto { get; set; }
        /// <summary>
        /// The text reference wins when it is not blank, otherwise the number is shown: null text
        /// with RiferimentoDistinta 42 gives "42". Because it has only a getter, XmlSerializer
        /// leaves it out.
        /// </summary>
        public string RifDistinta => !string.IsNullOrWhiteSpace(RiferimentoDistintaTesto) ? RiferimentoDistintaTesto : $"{RiferimentoDistinta}";
        public DateTime DataDistinta { get; set; }
        public string NoteDistinta { get; set; }
        public string Denominazione { get; set; }
        public string Indirizzo { get; set; }
        public string Cap { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }
        public string Nazione { get; set; }
        public decimal Importo { get; set; }
        public string Riferimento { get; set; }
        public string TrackNumber { get; set; }
        public Guid IdSoggetto { get; set; }

        /// <summary>
        /// Replaces IdSoggetto with the value DocumentiPostaliUtils.GetIdSoggetto derives from
        /// Riferimento, overwriting any id set before.
        /// </summary>
        public void FixIdSoggetto()
        {
            IdSoggetto = DocumentiPostaliUtils.GetIdSoggetto(Riferimento);
        }

    }
}
