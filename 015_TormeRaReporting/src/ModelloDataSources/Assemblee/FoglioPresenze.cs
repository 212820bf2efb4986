/*
 * Builds the data for an assembly attendance sheet: the condominium, the convocation, one numbered
 * row per convoked subject, and the sum of the rows' millesimi. The assembly constructor keeps
 * only convocations marked Convocato and orders them by one of three modes. For each one it
 * gathers that subject's units from the management's intestatari and joins their values into
 * comma-separated strings. When the template name contains a given phrase, it then appends
 * code-only rows read from technical configuration. FillMergeFields declares merge fields under
 * the same names as these properties, and the int constructor builds sample data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Utils;
using TormeRa.Components;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Services;

namespace TormeRa.Reporting.ModelloDataSources.Assemblee
{
    public class FoglioPresenze : BaseModelloDataSource, IModelloDataSource
    {
        /// <summary>
        /// The three orderings the assembly constructor handles by name; a null ordering, or any
        /// other value, falls to the default branch, which sorts by subject name. Each get returns
        /// a new array.
        /// </summary>
        public static DefinizioneOrdinamento[] OrdinamentiPossibili
        {
            get
            {
                return new DefinizioneOrdinamento[]
                {
                    new DefinizioneOrdinamento(ModalitaOrdinamento.Soggetto),
                    new DefinizioneOrdinamento(ModalitaOrdinamento.CodiceIntestatario),
                    new DefinizioneOrdinamento(ModalitaOrdinamento.InternoUnita)
                };
            }
        }

        /// <summary>
        /// Each merge field name matches a property of this class: two complex children, a
        /// collection whose item fields come from RigaFoglioPresenze, and the plain total.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            Assemblee.Convocazione.FillMergeFields(new MergeFieldDefinition(parent, "Convocazione", "Convocazione", MergeFieldType.Complex));
            RigaFoglioPresenze.FillMergeFields(new MergeFieldDefinition(parent, "Elenco", "Elenco", MergeFieldType.Collection));
            new MergeFieldDefinition(parent, "TotaleMillesimi", "Totale Millesimi");
        }

        public Condominio Condominio { get; set; }
        public Convocazione Convocazione { get; set; }

        public List<RigaFoglioPresenze> Elenco { get; set; }

        public decimal TotaleMillesimi { get; set; }

        /// <summary>
        /// Sample sheet of ten identical rows at 100 millesimi each, so TotaleMillesimi is 1000.
        /// </summary>
        public FoglioPresenze(int index)
        {
            Condominio = new Condominio(index);
            Convocazione = new Convocazione(index);
            Elenco = new List<RigaFoglioPresenze>();
            for (int x = 0; x < 10; x++)
            {
                Elenco.Add(new RigaFoglioPresenze(index));
            }

            TotaleMillesimi = Elenco.Sum(x => x.Millesimi);
        }

        public FoglioPresenze(Model.Assemblee.Assemblea item, DefinizioneOrdinamento ordinamento = null,string nomeModello="")
        {
            Condominio = new Condominio(item.Gestione.Condominio);
            Convocazione = new Convocazione(item);
            Elenco = new List<RigaFoglioPresenze>();
            // Numbering starts at 1 and continues through the delegate rows appended after the
            // loop.
            var numeroRiga = 1;

            var ordinamentoRiga = ordinamento?.Valore ?? ModalitaOrdinamento.Soggetto;
            var convocazioni = item.Convocazioni.Where(x => x.Convocato).ToList();
            IEnumerable<ConvocazioneSoggetto> convocazioniOrdinate = null;
            switch (ordinamentoRiga)
            {
                case ModalitaOrdinamento.InternoUnita:
                    {
                        // The counter is incremented inside Select while ToList enumerates, so
                        // each intestatario receives its position in the list sorted by Interno,
                        // starting at 0.
                        var idxInterno = 0;
                        var idSoggettiOrdinatiPerInterno =
                            item.Gestione.Intestatari
                                .Select(i => i)
                                .OrderBy(i => i.UnitaImmobiliare.Interno, new NaturalSortComparer<string>(true))
                                .Select(x => new { IdSoggetto = x.Soggetto.Id, Ord = idxInterno++ })
                                .ToList();

                        // A subject with several intestatari takes the position of its first
                        // entry, which is its lowest-sorted unit. A subject with none gets -1 and
                        // sorts first. Because OrderBy is stable, ties keep their convocation
                        // order.
                        Func<Model.Anagrafiche.Soggetto, int > getOrdinamentoPerInterno = soggetto =>
                        {
                            var posizione = idSoggettiOrdinatiPerInterno.FirstOrDefault(x => x.IdSoggetto == soggetto.Id);
                            return posizione == null ? -1 : posizione.Ord;
                        };

                        convocazioniOrdinate = convocazioni.OrderBy(x=> getOrdinamentoPerInterno(x.Soggetto)).ToList();
                        break;
                    }
                case ModalitaOrdinamento.CodiceIntestatario:
                {
                    // Same position lookup as the Interno case, but the list is sorted by the
                    // intestatario Codice with the default comparer.
                    var idxCodiceIntestatario = 0;
                    var idSoggettiOrdinatiPerCodiceIntestatario =
                        item.Gestione.Intestatari
                            .OrderBy(i => i.Codice)
                            .Select(x => new { IdSoggetto = x.Soggetto.Id, Ord = idxCodiceIntestatario++ })
                            .ToList();

                    Func<Model.Anagrafiche.Soggetto, int> getOrdinamentoPerCodiceIntestatrio = soggetto =>
                    {
                        var posizione = idSoggettiOrdinatiPerCodiceIntestatario.FirstOrDefault(x => x.IdSoggetto == soggetto.Id);
                        return posizione == null ? -1 : posizione.Ord;
                    };
                    convocazioniOrdinate = convocazioni.OrderBy(x => getOrdinamentoPerCodiceIntestatrio(x.Soggetto)).ToList();
                    break;
                }
                default:
                {
                    // Left lazy; the loop below enumerates it once.
                    convocazioniOrdinate = convocazioni.OrderBy(x => x.Soggetto.Denominazione);
                    break;
                }
            }

            foreach (var x in convocazioniOrdinate)
            {       string interni="", codiciUnita="",  corpiUnita="", descrizioniUnita="",  subalterni="";
                // One entry per unit the subject holds in this management. If there are none, all
                // five strings stay empty.
                var intestatariDellaConvocazione = item.Gestione.Intestatari.Where(i => i.Soggetto.Id == x.Soggetto.Id).ToList();
                //Interni
                if (intestatariDellaConvocazione.Any())
                {
                    // Blank values are filtered out first so no empty entries get joined. The Any
                    // check matters because Aggregate without a seed throws on an empty sequence.
                    // For example, interni "3" and "1" become "1, 3".
                    var conInterno = intestatariDellaConvocazione.Where(i => !string.IsNullOrWhiteSpace(i.UnitaImmobiliare.Interno)).ToList();
                    if (conInterno.Any())
                    {
                        // Interni are sorted by their own text, while the other four fields are
                        // sorted by CodiceUnitaInGestione.
                        interni = conInterno.OrderBy(i => i.UnitaImmobiliare.Interno).Select(i => i.UnitaImmobiliare.Interno).Aggregate((cur, next) => cur + ", " + next);
                    } 
                    //Corpo
                    var conCorpo = intestatariDellaConvocazione.Where(i => !string.IsNullOrWhiteSpace(i.UnitaImmobiliare.Corpo?.Descrizione)).ToList();
                    if (conCorpo.Any())
                    {
                        corpiUnita = conCorpo.OrderBy(i => i.CodiceUnitaInGestione).Select(i => i.UnitaImmobiliare.Corpo?.Descrizione).Aggregate((cur, next) => cur + ", " + next);
                    } 
                    //Subalterni
                    var conSubalterni = intestatariDellaConvocazione.Where(i => !string.IsNullOrWhiteSpace(i.UnitaImmobiliare.Subalterno)).ToList();
                    if (conSubalterni.Any())
                    {
                        subalterni = conSubalterni.OrderBy(i => i.CodiceUnitaInGestione).Select(i => i.UnitaImmobiliare.Subalterno).Aggregate((cur, next) => cur + ", " + next);
                    } 
                    //Descrizioni
                    var conDescrizioni = intestatariDellaConvocazione.Where(i => !string.IsNullOrWhiteSpace(i.DescrizioneUnitaInGestione)).ToList();
                    if (conDescrizioni.Any())
                    {
                        descrizioniUnita = conDescrizioni.OrderBy(i => i.CodiceUnitaInGestione).Select(i => i.DescrizioneUnitaInGestione).Aggregate((cur, next) => cur + ", " + next);
                    } 
                    //Codici unità
                    var conCodiciInterni = intestatariDellaConvocazione.Where(i => !string.IsNullOrWhiteSpace(i.CodiceUnitaInGestione)).ToList();
                    if (conCodiciInterni.Any())
                    {
                        codiciUnita = conCodiciInterni.OrderBy(i => i.CodiceUnitaInGestione).Select(i => i.CodiceUnitaInGestione).Aggregate((cur, next) => cur + ", " + next);
                    } 
                }
                // The joined strings are passed in the order interni, codici, descrizioni, corpi,
                // subalterni, which must match the row constructor's parameter order.
                Elenco.Add(new RigaFoglioPresenze(x, numeroRiga++,interni,codiciUnita,  descrizioniUnita,corpiUnita,subalterni));
            }
            // The comparison is case-insensitive because of ToLower. The default empty name never
            // matches.
            if (nomeModello != null && nomeModello.ToLower().Contains("con codice a barre per delegati esterni"))
            {
                // Codes come from the first ASSEMBLEA_CODICI configuration, split on ';'. Each
                // code becomes a row with no subject.
                var codiciDelegati = TechnicalConfigurationsService
                    .GetConfigs(Common.Enums.CategoryTC.ASSEMBLEA_CODICI).FirstOrDefault().GetCodiciDelegatiEsteriAssemblea(';');
                foreach (var codice in codiciDelegati)
                {
                    Elenco.Add(new RigaFoglioPresenze(codice, numeroRiga++));
                }
            }
            // Delegate rows leave Millesimi at the decimal default of 0, so only convoked subjects
            // contribute to the total.
            TotaleMillesimi = Elenco.Sum(x => x.Millesimi);
        }
    }
}
