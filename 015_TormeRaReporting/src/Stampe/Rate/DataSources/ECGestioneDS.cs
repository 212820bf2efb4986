/*
 * Builds the statement-of-account data for one gestione. The constructor copies header fields,
 * then AggiungiRata and AggiungiVersamento append one row per rata or payment share, with rate on
 * the Dare side and payments on the Avere side. One of the Accorpa methods can then collapse rows
 * by summing Dare and Avere over rows sharing a key, and CalcolaSbilancio totals them. Merged rows
 * are new objects without Rata, RipartizioneVersamento or Gestione, so additions should come
 * before any merge, or the duplicate checks will not recognise earlier entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Versamenti;

namespace TormeRa.Reporting.Stampe.Rate.DataSources
{
    public class ECGestioneDS
    {
        #region Properties
        public Guid Id { get; set; }
        public string Descrizione { get; set; }

        /// <summary>
        /// Dare minus Avere over the rows; stays zero until CalcolaSbilancio is called.
        /// </summary>
        public decimal Sbilancio { get; set; }
        public bool Chiusa { get; set; }

        public DateTime Inizio { get; set; }
        public DateTime Fine { get; set; }
        
        public string Tipo { get; set; }

        /// <summary>
        /// Starts empty; the Accorpa methods replace the whole list with a new one rather than
        /// editing it.
        /// </summary>
        public List<RigaEstrattocontoDS> RigheEstrattoconto { get; set; }
        #endregion
        
        #region Constructors
        public ECGestioneDS(Gestione gestione)
        {
            RigheEstrattoconto = new List<RigaEstrattocontoDS>();

            Id = gestione.Id;
            Descrizione = gestione.Descrizione;
            // Only StatoGestione.Chiusa counts as closed; any other state lets CalcolaSbilancio
            // compute a balance.
            Chiusa = gestione.Stato == StatoGestione.Chiusa;
            Inizio = gestione.Inizio;
            Fine = gestione.Fine;
            Tipo = gestione.Tipo.GetDescrizione();

            Sbilancio = decimal.Zero;
        }
        #endregion

        #region Methods
        public void AggiungiRata(Rata rata)
        {
            // Skips a rata already present by Id, so adding the same rata twice yields one row;
            // rows without a Rata, such as payment rows, never match.
            if (RigheEstrattoconto.Any(x => x.Rata != null && x.Rata.Id == rata.Id))
            {
                return;
            }

            var rigaEstrattoconto = new RigaEstrattocontoDS();
            rigaEstrattoconto.Rata = rata;

            rigaEstrattoconto.Data = rata.DataScadenza;
            // A rata is a charge: its full TotaleRata goes to Dare and Avere is zero.
            rigaEstrattoconto.Dare = rata.TotaleRata;
            rigaEstrattoconto.Avere = decimal.Zero;
            rigaEstrattoconto.CodiceUnita = rata.Intestatario.CodiceUnitaInGestione;
            rigaEstrattoconto.Descrizione = rata.Descrizione;
            rigaEstrattoconto.Gestione = rata.Intestatario.Gestione;

            RigheEstrattoconto.Add(rigaEstrattoconto);
        }

        public void AggiungiVersamento(RipartizioneVersamento ripartizioneVersamento)
        {
            // Same duplicate rule as AggiungiRata, keyed on the RipartizioneVersamento Id.
            if (RigheEstrattoconto.Any(x => x.RipartizioneVersamento != null && x.RipartizioneVersamento.Id == ripartizioneVersamento.Id))
            {
                return;
            }

            var rigaEstrattoconto = new RigaEstrattocontoDS();
            rigaEstrattoconto.RipartizioneVersamento = ripartizioneVersamento;

            // The row date is that of the whole payment while Avere is only this share's Importo,
            // so shares of one payment all carry the same date.
            rigaEstrattoconto.Data = ripartizioneVersamento.Versamento.Data;
            rigaEstrattoconto.Dare = decimal.Zero;
            rigaEstrattoconto.Avere = ripartizioneVersamento.Importo;
            rigaEstrattoconto.CodiceUnita = ripartizioneVersamento.Intestatario.CodiceUnitaInGestione;
            rigaEstrattoconto.Descrizione = $"Versamento effettuato da {ripartizioneVersamento.Versamento.EffettuatoDa}";
            rigaEstrattoconto.Gestione = ripartizioneVersamento.Intestatario.Gestione;

            RigheEstrattoconto.Add(rigaEstrattoconto);
        }

        public void Accorpa()
        {
            if (RigheEstrattoconto.Count > 0)
            {
                // Merges rows with equal date, unit code and description; e.g. two rate of 100 and
                // 50 with the same date, unit and description become one row with Dare 150. Groups
                // keep the order in which each key first appears.
                RigheEstrattoconto = RigheEstrattoconto
                .GroupBy(r => new { r.Data, r.CodiceUnita, r.Descrizione })
                .Select(rG => new RigaEstrattocontoDS
                {
                    Data = rG.Key.Data,
                    CodiceUnita = rG.Key.CodiceUnita,
                    Descrizione = rG.Key.Descrizione,
                    Dare = rG.Sum(x => x.Dare),
                    Avere = rG.Sum(x => x.Avere),
                }).ToList();
            }
        }

        public void Accorpa(bool accorpaUnita, bool accorpaGestioni)
        {
            // Nothing to merge on an empty list; the final pass below is skipped too.
            if (RigheEstrattoconto.Count == 0)
            {
                return;
            }

            // Both flags: unit codes are dropped and rows are keyed only by date and description.
            if (accorpaUnita && accorpaGestioni)
            {
                RigheEstrattoconto = RigheEstrattoconto
                .GroupBy(r => new { r.Data, r.Descrizione })
                .Select(rG => new RigaEstrattocontoDS
                {
                    Data = rG.Key.Data,
                    CodiceUnita = string.Empty,
                    Descrizione = rG.Key.Descrizione,
                    Dare = rG.Sum(x => x.Dare),
                    Avere = rG.Sum(x => x.Avere),
                }).ToList();
            }
            else if (accorpaGestioni)
            {
                // Units stay in this key, but CodiceUnita is cleared in the output, so the final
                // pass below then joins rows that differ only by unit.
                RigheEstrattoconto = RigheEstrattoconto
                .GroupBy(r => new { r.Data, r.CodiceUnita, r.Descrizione })
                .Select(rG => new RigaEstrattocontoDS
                {
                    Data = rG.Key.Data,
                    CodiceUnita = string.Empty,
                    Descrizione = rG.Key.Descrizione,
                    Dare = rG.Sum(x => x.Dare),
                    Avere = rG.Sum(x => x.Avere),
                }).ToList();
            }
            else if (accorpaUnita)
            {
                RigheEstrattoconto = RigheEstrattoconto
                .GroupBy(r => new { r.Data, r.Gestione, r.Descrizione })
                .Select(rG => new RigaEstrattocontoDS
                {
                    Data = rG.Key.Data,
                    CodiceUnita = string.Empty,
                    Descrizione = rG.Key.Descrizione,
                    Dare = rG.Sum(x => x.Dare),
                    Avere = rG.Sum(x => x.Avere),
                }).ToList();
            }
            else
            {
                // Neither flag: the most detailed key, and the only branch that keeps unit codes.
                RigheEstrattoconto = RigheEstrattoconto
                .GroupBy(r => new { r.Data, r.CodiceUnita, r.Gestione, r.Descrizione })
                .Select(rG => new RigaEstrattocontoDS
                {
                    Data = rG.Key.Data,
                    CodiceUnita = rG.Key.CodiceUnita,
                    Descrizione = rG.Key.Descrizione,
                    Dare = rG.Sum(x => x.Dare),
                    Avere = rG.Sum(x => x.Avere),
                }).ToList();
            }

            // sempre accorpa scritture nella stessa data e con stessa descrizione sulla stessa unita
            RigheEstrattoconto = RigheEstrattoconto
            .GroupBy(r => new { r.Data, r.CodiceUnita, r.Descrizione })
            .Select(rG => new RigaEstrattocontoDS
            {
                Data = rG.Key.Data,
                CodiceUnita = rG.Key.CodiceUnita,
                Descrizione = rG.Key.Descrizione,
                Dare = rG.Sum(x => x.Dare),
                Avere = rG.Sum(x => x.Avere),
            }).ToList();
        }

        public void AccorpaUnita()
        {
            if (RigheEstrattoconto.Count > 0)
            {
                // Gives the same rows as Accorpa(true, true): one row per date and description
                // with an empty unit code.
                RigheEstrattoconto = RigheEstrattoconto
                .GroupBy(r => new { r.Data, r.Descrizione })
                .Select(rG => new RigaEstrattocontoDS
                {
                    Data = rG.Key.Data,
                    CodiceUnita = string.Empty,
                    Descrizione = rG.Key.Descrizione,
                    Dare = rG.Sum(x => x.Dare),
                    Avere = rG.Sum(x => x.Avere),
                }).ToList();
            }
        }

        public void CalcolaSbilancio()
        {
            // A closed gestione always reports zero, whatever its rows hold.
            if (Chiusa)
            {
                Sbilancio = decimal.Zero;
                return;
            }
            // Positive means more charged than paid: Dare 100 and Avere 60 give 40. Merging keeps
            // these sums, so this can run before or after Accorpa.
            Sbilancio = RigheEstrattoconto.Sum(x => x.Dare - x.Avere);
        }
        #endregion 
    }
}
