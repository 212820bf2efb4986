using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    /// <summary>
    /// Report data for the yearly accounts summary; everything is built once in the constructor.
    /// </summary>
    public class RiepilogoConsuntivoTabellaDS
    {
        public Consuntivo Consuntivo { get; set; }
        public List<MastroConsuntivoDS> Mastri { get; set; }
        public List<MastroConsuntivoDS> Personali { get; set; }
        public RiepilogoConsuntivoTabellaPrintConfig Config { get; set; }

        /// <summary>
        /// Recomputed on every read; Sum over an empty list gives 0, so an empty list adds nothing.
        /// </summary>
        public decimal TotaleGenerale => Mastri.Sum(x => x.Importo) + Personali.Sum(x=>x.Importo) ; 
        
        
        
        /// <summary>
        /// Only owners whose UltimoTipoRuoloValorizzato is in filtroProprietari are kept, each id
        /// once; an empty filter leaves no owners. Mastri gets the non-personal ledgers ordered by
        /// Codice first, then the personal ones ordered by Codice.
        /// </summary>
        public RiepilogoConsuntivoTabellaDS(Consuntivo ripartizione, RuoloIntestatario[] filtroProprietari, bool tabella = true, Model.Gestioni.Intestatari.IntestatarioUnitaImmobiliare condomino = null)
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
                // Keyless personal ledgers (empty Guid) are numbered 0, 1, 2… in Codice order
                // because of the post-increment; ledgers with an ID always get 0.
                if(x.Id == Guid.Empty)
                    Mastri.Add(new MastroConsuntivoDS(x, intestatariId, tabella, _progr++));
                else
                    Mastri.Add(new MastroConsuntivoDS(x, intestatariId, tabella, 0));
            }
        }


    }
}
