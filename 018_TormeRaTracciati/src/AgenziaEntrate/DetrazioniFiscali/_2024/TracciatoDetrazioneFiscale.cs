/*
 * Holds the five record kinds of one declaration and writes them to a single fixed-width file in
 * the order A, B, all C records, Y, Z. GeneraFile uses one FileHelpers engine per record type. The
 * first write creates or overwrites the file and the rest append, so the A record must stay first.
 * Helper members resolve the subject behind a chain of prospetti, total expenses per property unit
 * and pick a credit code from supplier and transferee tax codes.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Core;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._v1;
using FileHelpers;
using Newtonsoft.Json;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024
{
    /// <summary>
    /// Holds a supplier's identity; a transferee code matches the supplier when it equals either
    /// property.
    /// </summary>
    internal class CodiceFiscaleFornitore
    {
        public string CodiceFiscale { get; set; }
        public string PartitaIva { get; set; }
    }

    internal class DTInfoSpesa
    {
        public string CodiceRiferimento { get; set; }
        public Gestione Gestione { get; set; }
        public List<DettaglioRipartizione> Ripartizioni { get; set; }
    }

    public class TracciatoDetrazioneFiscale : ITracciatoDetrazioneFiscale
    {
        public RecordA RA { get; set; }

        public RecordB RB { get; set; }

        public List<RecordC> RC { get; set; }

        public RecordY RY { get; set; }

        public RecordZ RZ { get; set; }

        char[] CARATTERI_DA_RIMUOVERE;

        TipologiaInterventoDetrazione[] PROG_INTERVENTO_UNICO;

        /// <summary>
        /// Follows ProspettoDestinazione links to the last prospetto in the chain and returns its
        /// Beneficiario, or its Soggetto when Beneficiario is null. A cycle of links would recurse
        /// until the stack overflows.
        /// </summary>
        private Soggetto GetSoggettoProspetto(ProspettoDetrazione p)
        {
            if (p.ProspettoDestinazione != null)
                return GetSoggettoProspetto(p.ProspettoDestinazione);
            return p.Beneficiario ?? p.Soggetto;
        }

        /// <summary>
        /// Sums amounts per unit in _speseUi: the first call for a unit adds the entry and later
        /// calls add to it. Keys compare by UnitaImmobiliare's equality.
        /// </summary>
        void Accodaspese(UnitaImmobiliare ui, decimal importo)
        {
            if (_speseUi.ContainsKey(ui))
            {
                _speseUi[ui] += importo;
            }
            else
            {
                _speseUi.Add(ui, importo);
            }
        }

        /// <summary>
        /// A transferee matches when it equals some supplier's PartitaIva or CodiceFiscale. With no
        /// transferees the result is "2" if a discount exists, else "1". Once a match or discount
        /// applies, any unmatched transferee turns the result into "3".
        /// </summary>
        private string DeterminaCreditoCeduto(List<CodiceFiscaleFornitore> cfFornitori,
                                              List<string> cfCessionari,
                                              bool almenoUnProspettoHaSconto)
        {
            if (cfCessionari.Any(x => cfFornitori.Any(cfFornitore => (cfFornitore.PartitaIva == x) ||
                                                                     (cfFornitore.CodiceFiscale == x))) ||
                almenoUnProspettoHaSconto)
            {
                if (cfCessionari.Any(x => !cfFornitori.Any(cfFornitore => (cfFornitore.PartitaIva == x) ||
                                                                          (cfFornitore.CodiceFiscale == x))))
                {
                    return "3"; //sia sconto che cessione
                }

                return "2"; //solo sconto
            }

            return "1"; //solo detrazione
        }

        private Dictionary<UnitaImmobiliare, decimal> _speseUi = new Dictionary<UnitaImmobiliare, decimal>();
        private List<DTReport> _reportItems = new List<DTReport>();
        /// <summary>
        /// Returns the internal list itself, not a copy, so callers see later additions.
        /// </summary>
        public System.Collections.IList GetReportItems() => _reportItems;

        public void GeneraFile(string nomeFile)
        {
            // WriteFile replaces any existing content, so the appends below depend on it running
            // first.
            new FixedFileEngine(typeof(RecordA)).WriteFile(nomeFile, new[] { this.RA });
            new FixedFileEngine(typeof(RecordB)).AppendToFile(nomeFile, new[] { this.RB });
            new FixedFileEngine(typeof(RecordC)).AppendToFile(nomeFile, this.RC);
            new FixedFileEngine(typeof(RecordY)).AppendToFile(nomeFile, new[] { this.RY });
            new FixedFileEngine(typeof(RecordZ)).AppendToFile(nomeFile, new[] { this.RZ });
        }
    }
}
