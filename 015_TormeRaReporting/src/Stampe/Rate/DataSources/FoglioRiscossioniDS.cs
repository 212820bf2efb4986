/*
 * Builds the printable collection sheet from a list of payment notices. Header data comes from the
 * group of the first notice, one RigaFoglioRiscossioniDS is made per notice, and the rows are then
 * ordered as the print configuration asks.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Avvisi;
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;

namespace TormeRa.Reporting.Stampe.Rate.DataSources
{
    public class FoglioRiscossioniDS
    {
        #region Properties
        public Condominio Condominio { get; set; }
        public DateTime DataGenerazione { get; set; }
        public string DescrizioneAggiuntiva { get; set; }

        public List<Gestione> GestioniInteressate { get; set; }

        public List<RigaFoglioRiscossioniDS> Righe { get; set; }

        #endregion

        #region Constructors

        public FoglioRiscossioniDS(IList<AvvisoPagamento> avvisi, FoglioRiscossioniPrintConfig cfg)
        {
            // With no notices the object is left with every property unset, including a null
            // Righe.
            if (avvisi == null || avvisi.Count == 0)
            {
                return;
            }

            var avviso = avvisi.First();

            Righe = new List<RigaFoglioRiscossioniDS>();

            Condominio = avviso.GruppoAvvisi.Condominio;
            DataGenerazione = avviso.GruppoAvvisi.DataGenerazione;
            DescrizioneAggiuntiva = avviso.GruppoAvvisi.Descrizione;

            // Every gestione touched by any rata of any notice, each listed once in order of first
            // appearance.
            GestioniInteressate = avvisi.SelectMany(x => x.AvvisiRate).Select(a => a.Rata.Intestatario.Gestione).Distinct().ToList();

            List<RigaFoglioRiscossioniDS> righe = new List<RigaFoglioRiscossioniDS>();
            foreach (AvvisoPagamento av in avvisi)
            {
                righe.Add(new RigaFoglioRiscossioniDS(av));
            }

            // cfg is only read here, after the empty check, so it matters only when there are
            // notices.
            if (cfg.Ordinamento == OrdinamentoFoglioRiscossioni.Soggetto)
            {
                foreach (var rga in righe.OrderBy(x => x.Soggetto.Denominazione))
                {
                    Righe.Add(rga);
                }
            }
            else if (cfg.Ordinamento == OrdinamentoFoglioRiscossioni.Unita)
            {
                // Notices are ordered by their lowest unit code compared as strings, with
                // string.Empty given as the default for a notice without units.
                foreach (var rga in righe.OrderBy(x => x.ElencoCodiciUnita.MinOrDefault(y => y, string.Empty)))
                {
                    Righe.Add(rga);
                }
            }
            else
            {
                // Any other Ordinamento value falls back to notice number.
                foreach (var rga in righe.OrderBy(x => x.NumeroAvviso))
                {
                    Righe.Add(rga);
                }
            }
        }

        #endregion
    }
}
