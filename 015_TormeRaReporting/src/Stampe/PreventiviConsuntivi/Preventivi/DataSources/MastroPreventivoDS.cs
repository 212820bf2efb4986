/*
 * Turns one budget ledger into report data: its code, description and comment, a table label and
 * sort code, and its accounts, taken in code order and sorted into groups by their groupings and
 * building bodies. Each account builds a candidate group. If an equal group is already in Gruppi
 * it is reused; otherwise the candidate is labelled, numbered and added. The account, with its
 * amount for the chosen holders, then goes into that group. Importo sums the groups, and groups
 * without groupings are finally flagged to print a total when grouped ones also exist.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Extensions;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using DevExpress.Xpo;
using MoreLinq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    public class MastroPreventivoDS
    {
        
        public Model.Gestioni.PreventiviConsuntivi.Preventivi.MastroPreventivo Mastro { get; set; }
        public int Codice { get; set; }
        public string Descrizione { get; set; }
        public string Commento { get; set; }
        public decimal Importo { get { return Gruppi.Sum(x => x.Importo); } }
        public List<GruppoPreventivoDS> Gruppi { get; set; }
        public string DescrizioneTabella { get; set; }
        public int CodiceTabella { get; set; }

        public MastroPreventivoDS(MastroPreventivo mastro, List<System.Guid> IntestatariId = null,int _Prog=0)
        {
            Gruppi = new List<GruppoPreventivoDS>();
            var session = new UnitOfWork();

            Mastro = mastro;

            Codice = mastro.Mastro.Codice;
            Descrizione = mastro.Mastro.Descrizione;
            Commento = mastro.Commento;

            int prog;
            // Reads the table through a new unit of work to take its Ordinamento; the if/else
            // below sets CodiceTabella and DescrizioneTabella again, so that block decides the
            // final values.
            if (mastro.Mastro.Tabella != null)
            {
                TabellaMillesimale tab= session.GetObjectByKey<TabellaMillesimale>(mastro.Mastro.Tabella.Id);
                CodiceTabella = tab.Ordinamento;
            }
            else
            {
                CodiceTabella = 0;
            }
            DescrizioneTabella = mastro.Mastro.Tabella?.Descrizione ?? string.Empty;
            if (mastro.Mastro.Tabella== null)
            { 
             if (mastro.Mastro.Lettura!=null)
                {
                    // Meter-reading ledgers get the passed offset plus 90; for example, _Prog 0
                    // gives 90.
                    CodiceTabella =_Prog+90;
                    DescrizioneTabella = mastro.Mastro.Lettura.Descrizione;
                }
             else if (mastro.Mastro.CriterioRiparto==CriterioRiparto.AdPersonam)
                {
                    CodiceTabella = 999;
                    DescrizioneTabella = "Ad Personam";
                }
             else
                {
                    DescrizioneTabella = "tabella non trovata";
                    CodiceTabella = 99;
                }
            } else
                {
                    DescrizioneTabella = mastro.Mastro.Tabella.Descrizione;
                    CodiceTabella = mastro.Mastro.Tabella.Ordinamento;
                }
                        prog = 0;
            foreach (var c in Mastro.ContiPreventivo.OrderBy(x => x.Conto.Codice))
            {
                // The candidate lists the account's groupings first, then its bodies with category
                // "Corpo"; both kinds count when matching groups.
                GruppoPreventivoDS gruppo = new GruppoPreventivoDS();
                c.Conto.Raggruppamenti.ForEach(x => gruppo.Raggruppamenti.Add(new RipartizioneGruppoPreventivoDS()
                {
                    Tipo=TipoRaggruppamentoPreventivoConsuntivo.Gruppo,
                    Raggruppamento = x.Descrizione,
                    Categoria= x.Raggruppamento.CategoriaRaggruppamento.Descrizione
                }));

                
                c.Conto.Corpi.ForEach(x => gruppo.Raggruppamenti.Add(new RipartizioneGruppoPreventivoDS()
                {
                    Tipo = TipoRaggruppamentoPreventivoConsuntivo.Corpo,
                    Raggruppamento = x.Corpo.Descrizione,
                    Categoria = "Corpo"
                }));

                GruppoPreventivoDS g = null;

                // IndexOf uses GruppoPreventivoDS.Equals, so an account whose groupings match an
                // earlier group joins it; two accounts under the same single grouping share one
                // group.
                int i = Gruppi.IndexOf(gruppo);

                if (i == -1)
                {
                    var categorie = gruppo.Raggruppamenti
                        .Select(x => x.Categoria)
                        .Distinct()
                        .ToList();
                    
                    // Only new groups are numbered, 0, 1, 2 in order of first appearance by
                    // account code.
                    gruppo.Sort = prog++;
                    // One grouping gives its own name, several in one category give that category,
                    // none gives an empty label, and mixed categories give "gruppo". The empty
                    // case is reached after the category test, since an empty list has no
                    // categories.
                    if (gruppo.Raggruppamenti.Count == 1)
                    {
                        gruppo.Gruppo = gruppo.Raggruppamenti[0].Raggruppamento;
                    }
                    else if (categorie.Count==1)
                    {
                        gruppo.Gruppo = categorie[0];

                    }
                    else if (gruppo.Raggruppamenti.Count == 0)
                    {
                        gruppo.Gruppo = "";
                    }
                    else
                    {
                        gruppo.Gruppo = "gruppo";
                    }

                    Gruppi.Add(gruppo);
                    g = gruppo;
                }
                else
                {
                    g = Gruppi[i];
                }

                // Amounts are filtered by the same holder list passed to the constructor.
                g.AddConto(c, IntestatariId);
            }

            // Ungrouped groups get ForzaStampaTotale only when grouped ones also exist; if every
            // group is ungrouped, none is flagged.
            if (Gruppi.Any(x => x.Raggruppamenti.Count == 0))
            {
                if (Gruppi.Any(x => x.Raggruppamenti.Count > 0))
                {

                    Gruppi.Where(x => x.Raggruppamenti.Count == 0).ForEach(x =>
                    {
                        x.ForzaStampaTotale = true;
                    });

                 
                }
                                            
            }                             
        }
    }
}
