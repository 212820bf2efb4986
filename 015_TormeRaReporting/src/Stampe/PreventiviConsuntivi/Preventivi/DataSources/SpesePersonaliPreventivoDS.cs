/*
 * Turns a preventivo mastro into report rows for personal expenses, keeping only the conti that
 * carry at least one spesa ad personam. The constructor either takes each such conto's full
 * Importo or, given a list of intestatario ids, sums just the spese ad personam of those
 * intestatari. SpesaAdPersonamPreventivoDS flattens one intestatario and an amount into a row with
 * the unit code and the subject's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using MoreLinq;
namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    public class SpesePersonaliPreventivoDS
    {
        public MastroPreventivo Mastro { get; set; }
        public int Codice { get; set; }
        public String Descrizione { get; set; }
        public String Commento { get; set; }
        public decimal Importo { get; set; }
        public List<ContoPreventivoDS> Conti { get; set; }
        
        /// <summary>
        /// Code, description, comment and amount come from the mastro unchanged; only the Conti
        /// amounts depend on IntestatariId.
        /// </summary>
        public SpesePersonaliPreventivoDS(MastroPreventivo mastro,List<Guid> IntestatariId = null)
        {
            Conti = new List<ContoPreventivoDS>();
            Mastro = mastro;
            Codice = mastro.Mastro.Codice;
            Descrizione = mastro.Mastro.Descrizione;
            Commento = mastro.Commento;
            Importo = mastro.Importo;
            

            // With no filter, each conto with spese ad personam keeps its own Importo, which may
            // include more than the personal expenses.
            if (IntestatariId==null)
            {
                mastro.ContiPreventivo.ForEach(c=> {
                    if(c.SpeseAdPersonam.Count > 0)
                    {
                        Conti.Add(new ContoPreventivoDS(c, c.Importo));

                    }
                });

                return;
            }

            mastro.ContiPreventivo.ForEach(c => {
                if (c.SpeseAdPersonam.Count > 0)
                {
                    // Example: spese of 30 for A and 20 for B with IntestatariId [A] give 30; an
                    // empty list still adds the conto with 0.
                    Conti.Add(new ContoPreventivoDS(c, c.SpeseAdPersonam.Where(x => IntestatariId.Contains(x.Intestatario.Id)).Sum(x => x.Importo )));

                }
            });



        }

        
    }
     
    public class SpesaAdPersonamPreventivoDS
    {
        public IntestatarioUnitaImmobiliare Intestatario { get; set; }
        public String CodiceUnita { get; set; }
        public String Descrizione { get; set; }
        public decimal Importo { get; set; }

        /// <summary>
        /// The unit code and the name are read from intestatario at construction, so later changes
        /// to it are not reflected.
        /// </summary>
        public SpesaAdPersonamPreventivoDS(IntestatarioUnitaImmobiliare intestatario, decimal importo )
        {
            Intestatario = intestatario;
            CodiceUnita = intestatario.CodiceUnitaInGestione;
            Descrizione = intestatario.Soggetto.Denominazione;
            Importo = importo;
        }


    }
}
