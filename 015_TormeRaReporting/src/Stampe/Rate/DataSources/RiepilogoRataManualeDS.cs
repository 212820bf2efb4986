/*
 * Builds the data source for a manual installment group summary report from a GruppoRate. It
 * copies the group's header fields, wraps each split amount and each installment in flat report
 * objects, and totals the split amounts by description into Tabelle. When accorpaPosizioni is set,
 * installment rows sharing a subject id are merged into one row per subject. Each installment row
 * also carries its own partial amounts, grouped by the description of the linked partial.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Model.Gestioni;

namespace TormeRa.Reporting.Stampe.Rate.DataSources
{
    public class RiepilogoRataManualeDS
    {
        public Guid IdGruppo { get; set; }

        public DateTime DataEmissione { get; set; }

        public DateTime DataScadenza { get; set; }

        public string Descrizione { get; set; }

        public string DescrizioneBreve { get; set; }

        public string TipoRata { get; set; }

        public string Detrazione { get; set; }

        public Gestione Gestione { get; set; }

        public List<ImportiSuddivisiDS> ImportiSuddivisi { get; set; }

        public List<RataGruppoDS> Rate { get; set; }

        public List<TabellaDetailDS> Tabelle { get; set; }

        public RiepilogoRataManualeDS(Model.Gestioni.Rate.GruppoRate gruppo, bool accorpaPosizioni)
        {
            ImportiSuddivisi = new List<ImportiSuddivisiDS>();
            Rate = new List<RataGruppoDS>();
            Tabelle = new List<TabellaDetailDS>();

            IdGruppo = gruppo.Id;
            Gestione = gruppo.Gestione;
            DataScadenza = gruppo.DataScadenza;
            DataEmissione = gruppo.DataEmissione;
            Descrizione = gruppo.Descrizione;
            DescrizioneBreve = gruppo.DescrizioneBreve;
            TipoRata = gruppo.TipoRata.ToString();
            // The flag is turned into the printable text "SI" or "NO" rather than kept as a bool.
            Detrazione = gruppo.Detrazione ? "SI" : "NO";

            foreach (var sudd in gruppo.ImportiSuddivisi)
            {
                ImportiSuddivisi.Add(new ImportiSuddivisiDS(sudd));
                // Tabelle is matched by description with a linear search, so split amounts sharing
                // a description add up into one row: "Pulizie" 100 and "Pulizie" 50 give a single
                // row of 150.
                var det = Tabelle.FirstOrDefault(t => t.Name == sudd.Descrizione);
                if (det == null)
                {
                    det = new TabellaDetailDS { Name = sudd.Descrizione };
                    Tabelle.Add(det);
                }
                det.Importo += sudd.Importo;
            }

            foreach (var rata in gruppo.Rate)
            {
                Rate.Add(new RataGruppoDS(rata));
            }

            // Merging happens after every installment row has been built, because the merged rows
            // are summed from those per-installment rows.
            if (accorpaPosizioni)
            {
                // The grouping is materialized with ToList before Rate is replaced. Intestatario
                // is the string maximum of the group's names, which matters only if one subject id
                // appears under different names.
                var sIntestatari = Rate.GroupBy(r => r.IdSoggetto).Select(rG => new
                {
                    rG.Key,
                    Intestatario = rG.Max(x => x.Intestatario),
                    Rate = rG.ToList()
                }).ToList();

                Rate = new List<RataGruppoDS>();

                foreach (var sistema in sIntestatari)
                {
                    // Merged rows get only the name, the four sums and the partial amounts.
                    // IdSoggetto, CodiceIntestatario, Corpo and CodiceUnita keep their default
                    // values.
                    Rate.Add(new RataGruppoDS(sistema.Intestatario, sistema.Rate));
                }
            }
        }
    }

    public class ImportiSuddivisiDS
    {
        public decimal Importo { get; set; }

        public string Descrizione { get; set; }

        public bool Conduzione { get; set; }

        public bool Proprieta { get; set; }

        public bool Usufrutto { get; set; }

        public bool NudaProprieta { get; set; }

        public ImportiSuddivisiDS(Model.Gestioni.Rate.GruppoRateImportoParziale sudd)
        {
            Importo = sudd.Importo;
            Descrizione = sudd.Descrizione;

            Conduzione = sudd.Conduzione;
            Proprieta = sudd.Proprieta;
            Usufrutto = sudd.Usufrutto;
            NudaProprieta = sudd.NudaProprieta;
        }
    }

    public class RataGruppoDS
    {
        public Guid IdSoggetto { get; set; }

        public string CodiceIntestatario { get; set; }

        public string Corpo { get; set; }

        public string CodiceUnita { get; set; }

        public string Intestatario { get; set; }

        public decimal Importo { get; set; }

        public decimal Conguaglio { get; set; }

        public decimal Arrotondamento { get; set; }

        public decimal Totale { get; set; }

        public List<TabellaDetailDS> ImportiParziali { get; set; }

        /// <summary>
        /// Sums Importo, Conguaglio, Arrotondamento and Totale across the rows. It appends their
        /// partial amounts without combining them, so one description can appear once per merged
        /// installment.
        /// </summary>
        public RataGruppoDS(string intestatario, IList<RataGruppoDS> rateDaAccorpare)
        {
            ImportiParziali = new List<TabellaDetailDS>();
            Intestatario = intestatario;
            Importo = rateDaAccorpare.Sum(x => x.Importo);
            Conguaglio = rateDaAccorpare.Sum(x => x.Conguaglio);
            Arrotondamento = rateDaAccorpare.Sum(x => x.Arrotondamento);
            Totale = rateDaAccorpare.Sum(x => x.Totale);
            ImportiParziali.AddRange(rateDaAccorpare.SelectMany(r => r.ImportiParziali));
        }

        public RataGruppoDS(Model.Gestioni.Rate.Rata rata)
        {
            ImportiParziali = new List<TabellaDetailDS>();
            CodiceIntestatario = rata.Intestatario.Codice.ToString();
            // A dash is printed when the unit has no Corpo.
            Corpo = rata.Intestatario.UnitaImmobiliare.Corpo != null ? rata.Intestatario.UnitaImmobiliare.Corpo.Codice : "-";
            CodiceUnita = rata.Intestatario.CodiceUnitaInGestione;
            Intestatario = rata.Intestatario.Soggetto.Denominazione;
            Importo = rata.Importo;
            Conguaglio = rata.Conguaglio;
            Arrotondamento = rata.Arrotondamenti;
            Totale = rata.TotaleRata;
            IdSoggetto = rata.Intestatario.Soggetto.Id;
            // Produces one TabellaDetailDS for each distinct linked-partial description.
            foreach (var importoParzialeGruppato in rata.ImportoParziali.GroupBy(@is => @is.ParzialeCollegato.Descrizione))
            {
                var difPar = new TabellaDetailDS();
                difPar.Name = importoParzialeGruppato.Key;
                if (rata.ImportoParziali != null)
                {
                    // This selects the entries with the group's description and leaves out those
                    // flagged Conguaglio, so adjustment entries add nothing to Importo or Quota.
                    var iP = rata.ImportoParziali.Where(ip => !ip.Conguaglio && importoParzialeGruppato.Select(isG => isG.ParzialeCollegato.Descrizione).Contains(ip.ParzialeCollegato.Descrizione))
                        .ToList();
                    difPar.Importo = iP.Sum(ip => ip.ImportoParziale);
                    // Quota is the plain average over the selected entries: quotas 10 and 20 give
                    // 15. It is 0 when every entry with that description is an adjustment.
                    var qPar = iP.Count > 0 ? iP.Sum(rp => rp.QuotaParziale) / iP.Count : 0m;
                    difPar.Quota = qPar;
                }
                ImportiParziali.Add(difPar);
            }

        }
    }

    /// <summary>
    /// A named amount and quota pair, used both for the group-level totals and for each
    /// installment's partial amounts.
    /// </summary>
    public class TabellaDetailDS
    {
        public string Name { get; set; }
        public decimal Importo { get; set; }
        public decimal Quota { get; set; }
    }
}
