/*
 * Builds the report data for one MastroConsuntivo: its code, its description, a table code and
 * label, and a list of account groups. The constructor first resolves the table. It then walks the
 * accounts and builds, for each one, a candidate GruppoConsuntivoDS from the account's grouping
 * and body entries. The candidate is either added as a new group or replaced by an equal group
 * already in the list, and AddConto then adds the account to whichever group was chosen. Importo
 * sums the groups, which in turn sum their accounts. When Tabella is set, the description becomes
 * the table label and the accounts are walked in table order instead of by code.
 */
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using DevExpress.Xpo;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public class MastroConsuntivoDS

    {
        public MastroConsuntivo Mastro { get; set; }


        public int Codice { get; set; }

        public string Descrizione { get; set; }

        public decimal Importo
        {
            get
            {
                return Gruppi.Sum(x => x.Importo);
            }
        }

        public List<GruppoConsuntivoDS> Gruppi { get; set; }



        public string DescrizioneTabella { get; set; }



        public int CodiceTabella { get; set; }

        /// <summary>
        /// Tabella selects which of the two loops runs. IntestatariId is passed to every AddConto
        /// call to filter amounts by holder. _Prog changes CodiceTabella only when there is a
        /// Lettura but no Tabella.
        /// </summary>
        public MastroConsuntivoDS(MastroConsuntivo mastro, List<Guid> IntestatariId = null, bool Tabella = false, int _Prog = 0)
        {
            Gruppi = new List<GruppoConsuntivoDS>();


            Mastro = mastro;
            Codice = mastro.Mastro.Codice;
            Descrizione = mastro.Mastro.Descrizione;

            // The table code is chosen in this order: the Tabella's Ordinamento if a Tabella
            // exists; otherwise _Prog + 90 when a Lettura exists (for example, _Prog 3 gives 93);
            // otherwise 999 for AdPersonam; otherwise 99 with a not-found label.
            if (mastro.Mastro.Tabella == null)
            {
                if (mastro.Mastro.Lettura != null)
                {
                    CodiceTabella = _Prog + 90;
                    DescrizioneTabella = mastro.Mastro.Lettura.Descrizione;
                }
                else
                {
                    if (mastro.Mastro.CriterioRiparto == CriterioRiparto.AdPersonam)
                    {
                        CodiceTabella = 999;
                        DescrizioneTabella = "Ad Personam";
                    }
                    else
                    {
                        DescrizioneTabella = "tabella non trovata";
                        CodiceTabella = 99;
                    }
                }
            }
            else
            {

                DescrizioneTabella = mastro.Mastro.Tabella.Descrizione;
                CodiceTabella = mastro.Mastro.Tabella.Ordinamento;
            }
            // One counter is shared by both loops and advances only when a new group is created,
            // so Sort follows the order in which each distinct group first appears.
            var sort = 0;
            if (!Tabella)
            {

                // Accounts are visited in ascending order of Conto code. Accounts whose grouping
                // and body entries form the same set end up in the same group.
                foreach (var c in Mastro.ContiConsuntivo.OrderBy(x => x.Conto.Codice))
                {
                    var gruppo = new GruppoConsuntivoDS();
                    //Aggiunta delle ripartizioni di raggruppamento
                    c.Conto.Raggruppamenti.ForEach(x =>
                    {
                        gruppo.Raggruppamenti.Add(new RipartizioneGruppoConsuntivoDS
                        {
                            Tipo = TipoRaggruppamentoPreventivoConsuntivo.Gruppo,
                            Raggruppamento = x.Descrizione,
                            Categoria = x.Raggruppamento.CategoriaRaggruppamento.Descrizione
                        });
                    });
                    //Aggiunta delle ripartizioni di corpo
                    c.Conto.Corpi.ForEach(x =>
                    {
                        gruppo.Raggruppamenti.Add(new RipartizioneGruppoConsuntivoDS
                        {
                            Tipo = TipoRaggruppamentoPreventivoConsuntivo.Corpo,
                            Raggruppamento = x.Corpo.Descrizione,
                            Categoria = "Corpo",
                        });
                    });

                    GruppoConsuntivoDS groupToAddConto = null;
                    // IndexOf relies on GruppoConsuntivoDS.Equals. When an equal group already
                    // exists, the freshly built gruppo is dropped and the account is added to the
                    // existing group.
                    if (Gruppi.IndexOf(gruppo) == -1)
                    {
                        List<string> distinctGroups = gruppo.Raggruppamenti.Select(x => x.Categoria).Distinct().ToList();
                        gruppo.Sort = sort++;
                        // How the label is chosen: one entry gives its Raggruppamento; two body
                        // entries give their shared category "Corpo"; no entries give an empty
                        // label; entries from different categories give the literal "gruppo".
                        if (gruppo.Raggruppamenti.Count == 1)
                        {
                            gruppo.Gruppo = gruppo.Raggruppamenti[0].Raggruppamento;
                        }
                        else if (distinctGroups.Count == 1)
                        {
                            gruppo.Gruppo = distinctGroups[0];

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
                        groupToAddConto = gruppo;
                    }
                    else
                    {
                        groupToAddConto = Gruppi[Gruppi.IndexOf(gruppo)];
                    }
                    groupToAddConto.AddConto(c, IntestatariId);
                }
            }
            if (Tabella)
            {
                // In table mode the description is replaced by the table label resolved above.
                // Group building below follows the same steps as the loop for non-table mode.
                Descrizione = DescrizioneTabella;
                // Accounts are ordered by the Tabella of their Conto's Mastro rather than by
                // account code.
                foreach (var c in Mastro.ContiConsuntivo.OrderBy(x => x.Conto.Mastro.Tabella))
                {
                    var gruppoTabella = new GruppoConsuntivoDS();
                    //Aggiunta delle ripartizioni di raggruppamento
                    c.Conto.Raggruppamenti.ForEach(x =>
                    {
                        gruppoTabella.Raggruppamenti.Add(new RipartizioneGruppoConsuntivoDS
                        {
                            Tipo = TipoRaggruppamentoPreventivoConsuntivo.Gruppo,
                            Raggruppamento = x.Descrizione,
                            Categoria = x.Raggruppamento.CategoriaRaggruppamento.Descrizione
                        });
                    });
                    //Aggiunta delle ripartizioni di corpo
                    c.Conto.Corpi.ForEach(x =>
                    {
                        gruppoTabella.Raggruppamenti.Add(new RipartizioneGruppoConsuntivoDS
                        {
                            Tipo = TipoRaggruppamentoPreventivoConsuntivo.Corpo,
                            Raggruppamento = x.Corpo.Descrizione,
                            Categoria = "Corpo",
                        });
                    });

                    GruppoConsuntivoDS groupToAddConto = null;
                    if (Gruppi.IndexOf(gruppoTabella) == -1)
                    {
                        List<string> distinctGroups = gruppoTabella.Raggruppamenti.Select(x => x.Categoria).Distinct().ToList();
                        gruppoTabella.Sort = sort++;
                        if (gruppoTabella.Raggruppamenti.Count == 1)
                        {
                            gruppoTabella.Gruppo = gruppoTabella.Raggruppamenti[0].Raggruppamento;
                        }
                        else if (distinctGroups.Count == 1)
                        {
                            gruppoTabella.Gruppo = distinctGroups[0];

                        }
                        else if (gruppoTabella.Raggruppamenti.Count == 0)
                        {
                            gruppoTabella.Gruppo = "";
                        }
                        else
                        {
                            gruppoTabella.Gruppo = "gruppo";
                        }
                        Gruppi.Add(gruppoTabella);
                        groupToAddConto = gruppoTabella;
                    }
                    else
                    {
                        groupToAddConto = Gruppi[Gruppi.IndexOf(gruppoTabella)];
                    }
                    groupToAddConto.AddConto(c, IntestatariId);
                }
            }
            // Groups with no entries are flagged with ForzaStampaTotale only when they appear
            // alongside groups that have entries. If every group is ungrouped, or every group has
            // entries, no flag is set.
            if (Gruppi.Any(x => x.Raggruppamenti.Count == 0))
                if (Gruppi.Any(x => x.Raggruppamenti.Count > 0))
                {
                    Gruppi.Where(x => x.Raggruppamenti.Count == 0).ForEach(x => x.ForzaStampaTotale = true);
                }
        }


    }


}
