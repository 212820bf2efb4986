using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    /// <summary>
    /// Data behind the printed yearly accounts summary, filled entirely by the constructor.
    /// </summary>
    public class RiepilogoConsuntivoDS
    {
        public Consuntivo Consuntivo { get; set; }
        public List<MastroConsuntivoDS> Mastri { get; set; }
        public List<MastroConsuntivoDS> Personali { get; set; }
        public RiepilogoConsuntivoPrintConfig Config { get; set; }

        /// <summary>
        /// Evaluated on each access, so it follows later changes to either list; an empty list adds
        /// 0.
        /// </summary>
        public decimal TotaleGenerale => Mastri.Sum(x => x.Importo) + Personali.Sum(x=>x.Importo) ; 

       
        
        /// <summary>
        /// Owners are filtered on UltimoTipoRuoloValorizzato against filtroProprietari and
        /// deduplicated by Id; with an empty filter no owner is passed on. Non-personal ledgers
        /// come first, then personal ones, each group sorted by Codice.
        /// </summary>
        public RiepilogoConsuntivoDS(Consuntivo ripartizione, RuoloIntestatario[] filtroProprietari, bool tabella = true, Model.Gestioni.Intestatari.IntestatarioUnitaImmobiliare condomino = null)
        {
            Mastri = new List<MastroConsuntivoDS>();
            Personali = new List<MastroConsuntivoDS>();

            Consuntivo = ripartizione;
        
            // prendiamo i prospetti e filtriamo gli eventuali soggetti non validi e raggruppiamo in base all'id dell'intestatario
            var intestatariId = Consuntivo.ProspettiIntestatari.Where(r => filtroProprietari.Any(f => f == r.Intestatario.UltimoTipoRuoloValorizzato)).GroupBy(x => x.Intestatario.Id).Select(x => x.First().Intestatario.Id).ToList();
            
            
            // prelevo la lista dei mastri di bilancio che non sono personali
            var listaMastri = Consuntivo.Mastri.Where(m => m.Mastro.CriterioRiparto != CriterioRiparto.AdPersonam)
                //prendo i mastri in ordine di codice
                .OrderBy(m => m.Mastro.Codice);
            
            // ciclo i mastri di bilancio
            foreach (var mastro in listaMastri)
            {
                // aggiungo alla struttura del report
                Mastri.Add(new MastroConsuntivoDS(mastro, intestatariId, tabella, 0));
            }
            
            // prelevo i mastri personali escludendo i servizi
            var listaPersonali = Consuntivo.Mastri
                // prendo solo i mastri personali
                .Where(m => m.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam) 
                // prendo i mastri in ordine di codice
                .OrderBy(m => m.Mastro.Codice).ToList();

            var _progr = 0; //serve per generare una chiave,   in passato se tutti i servizi avevano importo zero, non venivano mostrati. ora invece vengono mostrati ma con chiave zero. 
            //in quanto chiave deve essere diverso zero; uso progr che per tutti i servizi vuoti è = a zero, per tutti quelli con importo progr resta = a zero; ossia stessa situazione di prima.
            foreach (var x in listaPersonali)
            {
                // Post-increment: the first ledger with an empty Guid gets key 0, the next 1, and
                // so on; ledgers that have an ID keep 0.
                if(x.Id == Guid.Empty)
                    Mastri.Add(new MastroConsuntivoDS(x, intestatariId, tabella, _progr++));
                else
                    Mastri.Add(new MastroConsuntivoDS(x, intestatariId, tabella, 0));
            }
        }
        
     
    }
}
