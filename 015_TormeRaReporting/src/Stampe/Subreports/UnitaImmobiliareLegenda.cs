/*
 * Builds legend rows (id, code, description) for property units and appends them to a shared list,
 * skipping any unit whose id is already there, so each unit appears once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Reporting.Stampe.Subreports
{
    public class UnitaImmobiliareLegenda
    {
        public UnitaImmobiliareLegenda(string codice, string descrizione)
        {
            // Entries built from strings all carry Guid.Empty, so the id check in AddUnitaToElenco
            // adds only the first of them.
            IdUnita = Guid.Empty;
            Codice = codice;
            Descrizione = descrizione;
        }

        public UnitaImmobiliareLegenda(IntestatarioUnitaImmobiliare intestatario)
        {
            if (intestatario != null)
            {
                IdUnita = intestatario.UnitaImmobiliare.Id;
                Codice = intestatario.CodiceUnitaInGestione;
                Descrizione = intestatario.DescrizioneUnitaInGestione;
            }
            else
            {
                //in linea di principio non dovrebbe succedere
                IdUnita = Guid.Empty;
                Codice = string.Empty;
                // The chained assignment overwrites Codice with "-", so both code and description
                // read "-".
                Descrizione = Codice = "-";
            }
        }

        public Guid IdUnita { get; set; }
        public string Codice { get; set; }
        public string Descrizione { get; set; }

        public static void AddUnitaToElenco(IntestatarioUnitaImmobiliare intestatario,
            List<UnitaImmobiliareLegenda> elenco)
        {
            // Owners without a unit are skipped before the constructor reads UnitaImmobiliare.Id.
            if (intestatario.UnitaImmobiliare == null) return;
            // Duplicates are matched by id only, never by code.
            if (elenco.Any(x => x.IdUnita == intestatario.UnitaImmobiliare.Id)) return;
            elenco.Add(new UnitaImmobiliareLegenda(intestatario));
        }

        public static void AddUnitaToElenco(UnitaImmobiliareLegenda unita, List<UnitaImmobiliareLegenda> elenco)
        {
            if (elenco.Any(x => x.IdUnita == unita.IdUnita)) return;
            elenco.Add(unita);
        }
    }
}
