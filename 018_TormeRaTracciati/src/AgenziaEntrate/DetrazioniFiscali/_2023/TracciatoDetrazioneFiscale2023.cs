/*
 * Holds the records of a 2023 fixed-length fiscal-deduction file and writes them to disk in the
 * order A, B, every C, Y, Z. Private helpers support building those records: one finds the subject
 * a statement belongs to, one sums expenses per property unit, and one picks the credit-transfer
 * code from supplier and transferee codes.
 */
namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2023
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using TormeRa.Model;
    using TormeRa.Model.Anagrafiche;
    using TormeRa.Model.Condomini;
    using TormeRa.Model.DetrazioniFiscali;
    using TormeRa.Model.Gestioni;
    using TormeRa.Model.Gestioni.PreventiviConsuntivi;
    using FileHelpers;
    using static Model.DetrazioniFiscali.SpesaDetrazione;
    using _v0 = TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._v0;

    public class TracciatoDetrazioneFiscale2023 : ITracciatoDetrazioneFiscale
    {
        private char[] CARATTERI_DA_RIMUOVERE = new[]
        { '.', '\'', '-' };
        private TipologiaInterventoDetrazione[] PROG_INTERVENTO_UNICO =
        {
            TipologiaInterventoDetrazione.TIPO_17,
            TipologiaInterventoDetrazione.LAV_COND_PARTI_COMUNI_65,
            TipologiaInterventoDetrazione.LAV_PARTI_COMUNI_CONDOMINIO_ZONA_SISMICA_SUPERABONUS,
        };

        /// <summary>
        /// Running expense total per property unit, added to by Accodaspese, which needs it to be
        /// non-null.
        /// </summary>
        private Dictionary<UnitaImmobiliare, decimal> _speseUi;
        public RecordA RA { get; set; }
        public RecordB RB { get; set; }
        public List<RecordC> RC { get; set; }
        public RecordY RY { get; set; }
        public RecordZ RZ { get; set; }
        /// <summary>
        /// Returned by GetReportItems as a non-generic IList.
        /// </summary>
        private List<_v0.DTReport> _reportItems;

        /// <summary>
        /// Follows ProspettoDestinazione to the last statement in the chain, then takes its
        /// Beneficiario if set, otherwise its Soggetto.
        /// </summary>
        private Soggetto GetSoggettoProspetto(ProspettoDetrazione p)
        {
            if (p.ProspettoDestinazione != null)
                return GetSoggettoProspetto(p.ProspettoDestinazione);
            return p.Beneficiario == null ? p.Soggetto : p.Beneficiario;
        }

        /// <summary>
        /// Sums into an existing entry or creates one: adding 100 and then 50 for the same unit
        /// leaves 150.
        /// </summary>
        private void Accodaspese(UnitaImmobiliare ui, decimal importo)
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
        /// Returns "1" when no transferee matches a supplier's VAT or fiscal code and there is no
        /// discount. Otherwise it returns "3" if any transferee matches no supplier, else "2". With
        /// suppliers {A}: transferees {A,B} give "3", {A} gives "2", and {} with a discount gives
        /// "2".
        /// </summary>
        private string DeterminaCreditoCeduto(List<CodiceFiscaleFornitore> cfFornitori, List<string> cfCessionari, bool almenoUnProspettoHaSconto)
        {
            if (cfCessionari.Any(x => cfFornitori.Any(cfFornitore => cfFornitore.PartitaIva == x || cfFornitore.CodiceFiscale == x)) ||
                almenoUnProspettoHaSconto)//se c'è almeno lo sconto allora è presente cedibile
            {
                if (cfCessionari.Any(x =>
                        !cfFornitori.Any(cfFornitore => cfFornitore.PartitaIva == x || cfFornitore.CodiceFiscale == x)))
                    return "3";
                return "2";
            }
            return "1";
        }

        public IList GetReportItems() => _reportItems;
        /// <summary>
        /// WriteFile overwrites the file, so record A must be written first and the rest appended
        /// after it.
        /// </summary>
        public void GeneraFile(string nomeFile)
        {
            ((FileHelperEngine<object>)new FixedFileEngine(typeof(RecordA))).WriteFile(nomeFile, new[] { RA });
            ((FileHelperEngine<object>)new FixedFileEngine(typeof(RecordB))).AppendToFile(nomeFile, new[] { RB });
            ((FileHelperEngine<object>)new FixedFileEngine(typeof(RecordC))).AppendToFile(nomeFile, RC);
            ((FileHelperEngine<object>)new FixedFileEngine(typeof(RecordY))).AppendToFile(nomeFile, new[] { RY });
            ((FileHelperEngine<object>)new FixedFileEngine(typeof(RecordZ))).AppendToFile(nomeFile, new[] { RZ });
        }
    }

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
}
