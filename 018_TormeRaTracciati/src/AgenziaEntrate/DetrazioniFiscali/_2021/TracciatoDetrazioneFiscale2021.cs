/*
 * Implements ITracciatoDetrazioneFiscale by holding one record each of kinds A, B, Y and Z, plus a
 * list of C records. GeneraFile writes these records to a single fixed-width file with FileHelpers
 * in the order A, B, C, Y, Z. The record properties must be set before GeneraFile is called. The
 * class also keeps a running expense total for each UnitaImmobiliare and a list of report items,
 * which GetReportItems exposes.
 */
using TormeRa.BusinessObjects;
using TormeRa.Common;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using FileHelpers;
using System.Collections;
using System.Collections.Generic;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Condomini;
using TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali.CIR_2021;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model;
using TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._v0;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2021
{
    public class TracciatoDetrazioneFiscale2021 : ITracciatoDetrazioneFiscale
    {
        private char[] CARATTERI_DA_RIMUOVERE = { '&', '\'' };
        #region Campi

        TipologiaInterventoDetrazione[] PROG_INTERVENTO_UNICO = {TipologiaInterventoDetrazione.ContoTermicoIncentiviFuorieffetto,
            TipologiaInterventoDetrazione.SismabonusInformePerizia,
        TipologiaInterventoDetrazione.RecuperoSatorito,
        TipologiaInterventoDetrazione.AcquistoAbitazioniIACP,
        TipologiaInterventoDetrazione.Superbonus,
        TipologiaInterventoDetrazione.TIPO_13,
        TipologiaInterventoDetrazione.TIPO_19,
        TipologiaInterventoDetrazione.TIPO_28_2022};

        /// <summary>
        /// Filled by Accodaspese; keys are matched with UnitaImmobiliare's own equality.
        /// </summary>
        private Dictionary<UnitaImmobiliare, decimal> _speseUi = new Dictionary<UnitaImmobiliare, decimal>();

        private List<DTReport> _reportItems = new List<DTReport>();

        #endregion

        #region Proprieta

        public RecordA RA { get; set; }
        public RecordB RB { get; set; }
        public List<RecordC> RC { get; set; }
        public RecordY RY { get; set; }
        public RecordZ RZ { get; set; }

        #endregion

        /// <summary>
        /// Follows the ProspettoDestinazione links recursively to the last prospetto in the chain.
        /// It returns that prospetto's Beneficiario, or its Soggetto when Beneficiario is null.
        /// </summary>
        private Soggetto GetSoggettoProspetto(ProspettoDetrazione p)
        {
            return p.ProspettoDestinazione != null
                             ? GetSoggettoProspetto(p.ProspettoDestinazione)
                             : p.Beneficiario ?? p.Soggetto;
        }

        /// <summary>
        /// Adds importo to the unit's total and creates the entry on first use; for example, 100
        /// then 50 for the same unit leaves 150.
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
        /// Returns the field itself rather than a copy.
        /// </summary>
        public IList GetReportItems()
        {
            return _reportItems;
        }

        public void GeneraFile(string nomeFile)
        {
            //Record id A
            var engine = new FixedFileEngine(typeof(RecordA));
            // WriteFile creates or overwrites the file, so record A must come first; every later
            // engine only appends.
            engine.WriteFile(nomeFile, new[] { RA });
            //Record id B
            engine = new FixedFileEngine(typeof(RecordB));
            engine.AppendToFile(nomeFile, new[] { RB });
            //Record id C
            engine = new FixedFileEngine(typeof(RecordC));
            // The whole list is written, one line for each C record, between B and Y.
            engine.AppendToFile(nomeFile, RC);
            //Record id Y
            engine = new FixedFileEngine(typeof(RecordY));
            engine.AppendToFile(nomeFile, new[] { RY });
            //Record id Z
            engine = new FixedFileEngine(typeof(RecordZ));
            engine.AppendToFile(nomeFile, new[] { RZ });
        }
    }
}
