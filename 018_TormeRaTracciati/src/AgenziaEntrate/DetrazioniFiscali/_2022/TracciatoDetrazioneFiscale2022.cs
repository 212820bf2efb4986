/*
 * Holds the A, B, C, Y and Z records of a 2022 deduction file and writes them to one file with
 * FileHelpers, in that order. Private helpers find the party a deduction prospetto refers to and
 * add up expenses per property unit in a shared dictionary. Another helper picks the
 * credit-transfer code stored in a C record.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._v0;
using FileHelpers;
using MoreLinq;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2022
{
    public class TracciatoDetrazioneFiscale2022 : ITracciatoDetrazioneFiscale
    {
        public RecordA RA { get; set; }
        public RecordB RB { get; set; }
        public List<RecordC> RC { get; set; }
        public RecordY RY { get; set; }
        public RecordZ RZ { get; set; }

        private char[] CARATTERI_DA_RIMUOVERE;

        private TipologiaInterventoDetrazione[] PROG_INTERVENTO_UNICO;

        private Dictionary<UnitaImmobiliare, decimal> _speseUi;

        private Soggetto GetSoggettoProspetto(ProspettoDetrazione p)
        {
            // Follows the ProspettoDestinazione chain down to the last prospetto. It then returns
            // that prospetto's beneficiary if set, otherwise its Soggetto.
            if (p.ProspettoDestinazione != null)
                return this.GetSoggettoProspetto(p.ProspettoDestinazione);
            else if (p.Beneficiario != null)
                return p.Beneficiario;
            return p.Soggetto;
        }

        private void Accodaspese(UnitaImmobiliare ui, decimal importo)
        {
            // The first amount for a unit creates its entry; later amounts are added to it.
            if (_speseUi.ContainsKey(ui))
                _speseUi[ui] += importo;
            else
                _speseUi.Add(ui, importo);
        }

        private string DeterminaCreditoCeduto(List<_2024.CodiceFiscaleFornitore> cfFornitori, List<string> cfCessionari, 
            bool almenoUnProspettoHaSconto)
        {
            // A cessionario counts as a supplier when it equals a supplier's VAT number or tax
            // code. If there is no such match and no discount, the result is "1". With a discount
            // and no cessionari at all, the result is "2".
            if (cfCessionari.Any(x => cfFornitori.Any(cfFornitore => cfFornitore.PartitaIva == x || cfFornitore.CodiceFiscale == x))
                || almenoUnProspettoHaSconto)
            {
                // Example: cessionari X and Y, where X matches a supplier's VAT number and Y
                // matches nothing, give "3".
                if (cfCessionari.Any(x => !cfFornitori.Any(cfFornitore => cfFornitore.PartitaIva == x || cfFornitore.CodiceFiscale == x)))
                {
                    return "3"; // Presenza di credito ceduto sia a fornitori sia a soggetti diversi dai fornitori
                }
                return "2"; // Credito ceduto solo a fornitori
            }
            return "1"; // assente
        }

        private List<DTReport> _reportItems = null;

        public IList GetReportItems()
        {
            // Returns the list as it is, which is null until it is assigned.
            return _reportItems;
        }

        public void GeneraFile(string nomeFile)
        {
            // WriteFile starts the file with the A record, and each following call appends to it.
            // The order of the calls is the record order in the output.
            new FixedFileEngine(typeof(RecordA)).WriteFile(nomeFile, new RecordA[] { RA });
            new FixedFileEngine(typeof(RecordB)).AppendToFile(nomeFile, new RecordB[] { RB });
            // Every C record is appended in list order, between B and Y.
            new FixedFileEngine(typeof(RecordC)).AppendToFile(nomeFile, RC);
            new FixedFileEngine(typeof(RecordY)).AppendToFile(nomeFile, new RecordY[] { RY });
            new FixedFileEngine(typeof(RecordZ)).AppendToFile(nomeFile, new RecordZ[] { RZ });
        }
    }
}
