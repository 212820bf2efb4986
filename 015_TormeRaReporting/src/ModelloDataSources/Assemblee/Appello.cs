/*
 * Builds the data that a document merge template reads for an assembly roll call: who chairs and
 * takes minutes, who counts toward the quorum, who attends only for other kinds of resolution, and
 * whether the quorum is reached. The constructor that takes an assembly picks one resolution type
 * from the agenda, stores it in tipoDelibera, and then calls CostituzioneAssembleaDelibere. That
 * method sorts each attendee into Costituzione or AltrePresenze. It then fills Costituzione's
 * totals through the millesimi and headcount methods, which read righeAppello and tipoDelibera.
 * The quorum text is set last, from those totals.
 */
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Dto.Assemblee;
using MoreLinq;
using DevExpress.Utils;

namespace TormeRa.Reporting.ModelloDataSources.Assemblee
{
    public class Appello : BaseModelloDataSource
    {
        /// <summary>
        /// Declares the merge fields that mirror the public properties. The nested Costituzione and
        /// AltrePresenze objects are declared as Complex fields and fill their own children.
        /// TipoAltreDelibere is declared as a Collection because a template iterates over it.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            var t = new MergeFieldDefinition(parent, "Presidente");
            var t1 = new MergeFieldDefinition(parent, "Segretario");
            CostituzioneAssemblea.FillMergeFields(new MergeFieldDefinition(parent, "Costituzione", "Costituzione",
                MergeFieldType.Complex));
            AltrePresenzeAssemblea.FillMergeFields(new MergeFieldDefinition(parent, "AltrePresenze", "Altre Presenze",
                MergeFieldType.Complex));
            var t4 = new MergeFieldDefinition(parent, "TipoAltreDelibere", "Tipo Altre Delibere",
                MergeFieldType.Collection);
            var t5 = new MergeFieldDefinition(parent, "StatoCostituzione", "Stato Costituzione");
        }

        public string Presidente { get; set; }
        public string Segretario { get; set; }

        public List<string> TipoAltreDelibere { get; set; }
        public CostituzioneAssemblea Costituzione { get; set; }
        public AltrePresenzeAssemblea AltrePresenze { get; set; }

        public string StatoCostituzione { get; set; }
        /// <summary>
        /// Get-only, so only a constructor assigns it. The index-based constructor leaves it null,
        /// and the totals methods then hit their catch blocks and return 0.
        /// </summary>
        public List<RigaAppello> righeAppello { get; }

        public TipoDelibera tipoDelibera { get; set; }

        /// <summary>
        /// Fills the object with sample data for template design. Presidente and Segretario come
        /// from TestData, and Add is called with indexes 0 to 9 on Costituzione and 0 to 4 on
        /// AltrePresenze. tipoDelibera and StatoCostituzione are left unset here.
        /// </summary>
        public Appello(int index)
        {
            TipoAltreDelibere = new List<string>();
            Presidente = TestData("PRESIDENTE", index);
            Segretario = TestData("SEGRETARIO", index);

            Costituzione = new CostituzioneAssemblea();
            AltrePresenze = new AltrePresenzeAssemblea();

            for (int i = 0; i < 10; i++)
            {
                Costituzione.Add(i);
            }

            for (int i = 0; i < 5; i++)
            {
                AltrePresenze.Add(i);
            }
        }

        public Appello(Assemblea assemblea, TipoSvolgimento tipoSvolgimento, List<RigaAppello> righeAppello)
        {
            TipoAltreDelibere = new List<string>();
            Presidente = assemblea.Presidente;
            Segretario = assemblea.Segretario;
            // righeAppello and the tipoDelibera chosen below must both be set before
            // CostituzioneAssembleaDelibere runs, because the totals it computes read both of
            // them.
            this.righeAppello = righeAppello;
            Costituzione = new CostituzioneAssemblea();
            AltrePresenze = new AltrePresenzeAssemblea();

            // Priority order is Ordinaria, then Straordinaria, then Conduzione, and Conduzione is
            // also the result when the agenda has no rows. For example, an agenda with one
            // straordinaria item and one conduzione item selects Straordinaria, and "conduzione"
            // then ends up in TipoAltreDelibere.
            if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Ordinaria))
            {
                tipoDelibera = TipoDelibera.Ordinaria;
                CostituzioneAssembleaDelibere(assemblea, TipoDelibera.Ordinaria);
            }
            else if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Straordinaria))
            {
                tipoDelibera = TipoDelibera.Straordinaria;
                CostituzioneAssembleaDelibere(assemblea, TipoDelibera.Straordinaria);
            }
            else
            {
                tipoDelibera = TipoDelibera.Conduzione;
                CostituzioneAssembleaDelibere(assemblea, TipoDelibera.Conduzione);
            }

            // The required share is about two thirds for a first convocation and one third
            // otherwise. How it is compared with the totals is left to IsCostituita.
            decimal quorum = (tipoSvolgimento == TipoSvolgimento.PrimaConvocazione)
                ? 0.6666666666666666666666666667m
                : 0.3333333333333333333333333333m;

            StatoCostituzione = Costituzione.IsCostituita(quorum)
                ? $"costituita l'assemblea e apre la discussione sull'ordine del giorno"
                : "non costituita l'assemblea";
        }

        /// <summary>
        /// Sorts each attendee into Costituzione or AltrePresenze for the chosen type, then writes
        /// millesimi and headcounts of convoked and present people into Costituzione. It appends to
        /// TipoAltreDelibere and to both collections and never clears them, so it expects to run
        /// once per instance.
        /// </summary>
        private void CostituzioneAssembleaDelibere(Assemblea assemblea, TipoDelibera tipoDelibera)
        {
            //In base al tipo delibera in decide in quale se Costituzione o altre presenze condomini

            TipoDelibera tipoDelibera1, tipoDelibera2;
            string d1 = string.Empty;
            string d2 = string.Empty;

            // Picks the two resolution types other than the chosen one, together with the labels
            // shown in the template. The default branch covers Conduzione.
            switch (tipoDelibera)
            {
                case TipoDelibera.Ordinaria:
                    tipoDelibera1 = TipoDelibera.Conduzione;
                    tipoDelibera2 = TipoDelibera.Straordinaria;
                    d1 = "conduzione";
                    d2 = "straordinarie";
                    break;

                case TipoDelibera.Straordinaria:
                    tipoDelibera1 = TipoDelibera.Ordinaria;
                    tipoDelibera2 = TipoDelibera.Conduzione;
                    d1 = "ordinarie";
                    d2 = "conduzione";

                    break;

                default:
                    tipoDelibera1 = TipoDelibera.Ordinaria;
                    tipoDelibera2 = TipoDelibera.Straordinaria;
                    d1 = "ordinarie";
                    d2 = "straordinarie";
                    break;
            }

            // Becomes true when at least one of the other two types is on the agenda. Only then
            // can an attendee be listed in AltrePresenze.
            bool controlloLabel = false;

            if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == tipoDelibera1))
            {
                TipoAltreDelibere.Add(d1);
                controlloLabel = true;
            }

            if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == tipoDelibera2))
            {
                TipoAltreDelibere.Add(d2);
                controlloLabel = true;
            }

            // Attendees are visited in name order, so both collections receive them alphabetically
            // by Denominazione.
            foreach (var item in assemblea.Presenze.OrderBy(x => x.Soggetto.Denominazione))
            {
                // Entry into Costituzione is decided by the DirittoVoto flags, but the millesimi
                // added are summed over units whose Delibere flag matches. Example for Ordinaria:
                // unit A has the voting right but not DelibereOrdinarie, with 50 millesimi, and
                // unit B has both, with 30. The attendee is added with 30. If no unit has the
                // Delibere flag, the attendee is added with 0.
                if (item.Unita.Any(x =>
                    (x.DirittoVotoConduzione && tipoDelibera == TipoDelibera.Conduzione) |
                    (x.DirittoVotoOrdinarie && tipoDelibera == TipoDelibera.Ordinaria) |
                    (x.DirittoVotoStraordinarie && tipoDelibera == TipoDelibera.Straordinaria)))
                {
                    Costituzione.Add(item, item.Unita.Where(x =>
                            (x.DelibereConduzione && tipoDelibera == TipoDelibera.Conduzione) |
                            (x.DelibereOrdinarie && tipoDelibera == TipoDelibera.Ordinaria) |
                            (x.DelibereStraordinarie && tipoDelibera == TipoDelibera.Straordinaria))
                        .Sum(x => x.Millesimi));
                }
                else
                {
                    if (controlloLabel)
                    {
                        // Checks for a voting right on either of the two other types, whether or
                        // not that particular type is on the agenda. controlloLabel only requires
                        // that at least one of them is. The continue keeps the attendee out of the
                        // no-rights check below.
                        if(item.Unita.Any(x => (x.DirittoVotoConduzione && (tipoDelibera2 == TipoDelibera.Conduzione || tipoDelibera1==TipoDelibera.Conduzione))  || (x.DirittoVotoOrdinarie && (tipoDelibera2==TipoDelibera.Ordinaria ||  tipoDelibera1 == TipoDelibera.Ordinaria)) || (x.DirittoVotoStraordinarie && (tipoDelibera2== TipoDelibera.Straordinaria || tipoDelibera1 == TipoDelibera.Straordinaria)))) {
                            AltrePresenze.Add(item);
                            continue;
                        }
                    }

                    // An attendee with at least one unit that has no voting right of any kind is
                    // still listed in Costituzione, with 0 millesimi. An attendee who matches none
                    // of the branches is left out of both collections.
                    if (item.Unita.Any(x => !x.DirittoVotoConduzione && !x.DirittoVotoOrdinarie && !x.DirittoVotoStraordinarie))
                    {
                        Costituzione.Add(item, 0m);
                    }
                }
            }

            // These totals are computed from righeAppello, the full roll call, and not from the
            // attendees sorted above. So they also count convoked people who did not attend.
            Costituzione.MmConvocati = MillesimiConvocati();
            Costituzione.MmPresenti = MillesimiPresenti();
            Costituzione.NrPresenti = ConvocatiPresenti();
            Costituzione.NrConvocati = ConvocatiTotali();
        }

        private void CostituzioneOrdinaria(Assemblea assemblea)
        {
            bool controlloLabel = false;
            if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Straordinaria))
            {
                TipoAltreDelibere.Add("straordinarie");
                controlloLabel = true;
            }

            if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Conduzione))
            {
                TipoAltreDelibere.Add("conduzione");
                controlloLabel = true;
            }

            foreach (var item in assemblea.Presenze.OrderBy(x => x.Soggetto.Denominazione))
            {
                if (item.Unita.Any(x => x.DelibereOrdinarie))
                {
                    Costituzione.Add(item, item.Unita.Where(x => x.DelibereOrdinarie).Sum(x => x.Millesimi));
                }
                else
                {
                    if (controlloLabel)
                    {
                        if (item.Unita.Any(x => x.DelibereConduzione || x.DelibereStraordinarie))
                        {
                            AltrePresenze.Add(item);
                        }
                    }
                }
            }
        }

        private void CostituzioneStraordinaria(Assemblea assemblea)
        {
            bool controlloLabel = false;
            if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Ordinaria))
            {
                TipoAltreDelibere.Add("ordinarie");
                controlloLabel = true;
            }

            if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Conduzione))
            {
                TipoAltreDelibere.Add("conduzione");
                controlloLabel = true;
            }

            foreach (var item in assemblea.Presenze.OrderBy(x => x.Soggetto.Denominazione))
            {
                if (item.Unita.Any(x => x.DelibereStraordinarie))
                {
                    Costituzione.Add(item, item.Unita.Where(x => x.DelibereStraordinarie).Sum(x => x.Millesimi));
                }
                else
                {
                    if (controlloLabel)
                    {
                        if (item.Unita.Any(x => x.DelibereOrdinarie || x.DelibereConduzione))
                        {
                            AltrePresenze.Add(item);
                        }
                    }
                }
            }
        }

        private void CostituzioneConduzione(Assemblea assemblea)
        {
            bool controlloLabel = false;
            if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Ordinaria))
            {
                TipoAltreDelibere.Add("ordniarie");
                controlloLabel = true;
            }

            if (assemblea.RigheOrdineDelGiorno.Any(x => x.TipoDelibera == TipoDelibera.Straordinaria))
            {
                TipoAltreDelibere.Add("straordinarie");
                controlloLabel = true;
            }


            foreach (var item in assemblea.Presenze.OrderBy(x => x.Soggetto.Denominazione))
            {
                if (item.Unita.Any(x => x.DelibereConduzione))
                {
                    Costituzione.Add(item, item.Unita.Where(x => x.DelibereConduzione).Sum(x => x.Millesimi));
                }
                else
                {
                    if (controlloLabel)
                    {
                        if (item.Unita.Any(x => x.DelibereOrdinarie || x.DelibereStraordinarie))
                        {
                            AltrePresenze.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flattens every roll-call row into its units, keeps those flagged for the current type,
        /// and sums millesimi once per unit Id. DistinctBy keeps the first occurrence. For example,
        /// unit 7 listed under both an owner row and a tenant row with 120 each contributes 120,
        /// not 240. Any exception yields 0.
        /// </summary>
        public decimal MillesimiConvocati()
        {
            try
            {
                if (tipoDelibera == TipoDelibera.Ordinaria)
                {
                    return righeAppello.SelectMany(x => x.Unita).Where(u => u.DelibereOrdinarie).DistinctBy(y => y.Unita.Id).Sum(x => x.Millesimi);
                }

                if (tipoDelibera == TipoDelibera.Straordinaria)
                {
                    return righeAppello.SelectMany(x => x.Unita).Where(u => u.DelibereStraordinarie).DistinctBy(y => y.Unita.Id).Sum(x => x.Millesimi);
                }

                if (tipoDelibera == TipoDelibera.Conduzione)
                {
                    return righeAppello.SelectMany(x => x.Unita).Where(u => u.DelibereConduzione).DistinctBy(y => y.Unita.Id).Sum(x => x.Millesimi);
                }
                // Reached only when tipoDelibera is none of the three types, as with the
                // index-based constructor.
                return 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Counts convoked people rather than units. Units are grouped by unit Id and TipoRuolo.
        /// Each group gets a JSON array of its subjects' Ids in row order, and the count is the
        /// number of distinct arrays among the groups flagged for the current type. Example:
        /// subject 5 alone holds units 1 and 2, giving ["5"] twice, and subjects 5 and 6 jointly
        /// hold unit 3, giving ["5","6"]. The result is 2.
        /// </summary>
        private int ConvocatiTotali()
        {
            try
            {
                // Comparing serialized strings makes the same subjects listed in a different order
                // count as a different entry.
                var righeAppelloUnita = righeAppello.ToList().SelectMany(x => x.Unita).GroupBy(xRigaUnita => new { xRigaUnita.Unita.Id, xRigaUnita.TipoRuolo }).Select(x => new { x.Key, righeAppelloUnita = x.ToList(), ids = JsonConvert.SerializeObject(x.ToList().Select(y => y.RigaAppello.Soggetto.Id.ToString())) }).ToList().ToList();

                switch (this.tipoDelibera)
                {
                    case TipoDelibera.Ordinaria:
                        righeAppelloUnita = righeAppelloUnita.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereOrdinarie)).ToList();
                        break;
                    case TipoDelibera.Straordinaria:
                        righeAppelloUnita = righeAppelloUnita.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereStraordinarie)).ToList();
                        break;
                    case TipoDelibera.Conduzione:
                        righeAppelloUnita = righeAppelloUnita.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereConduzione)).ToList();
                        break;
                    default:
                        // Clearing the list makes any other type return a count of 0.
                        righeAppelloUnita.Clear();
                        break;
                }

                return righeAppelloUnita.DistinctBy(xRigaUnita => xRigaUnita.ids).ToList().Count;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Uses the same grouping as ConvocatiTotali, but a group is kept only if some row flagged
        /// for the type is not Assente. The ids string still includes the absent co-holders, so a
        /// group with one present and one absent subject counts separately from the present
        /// subject's own groups.
        /// </summary>
        private int ConvocatiPresenti()
        {
            try
            {
                var righeAppelloUnita = righeAppello.ToList().SelectMany(x => x.Unita).GroupBy(xRigaUnita => new { xRigaUnita.Unita.Id, xRigaUnita.TipoRuolo }).Select(x => new { x.Key, righeAppelloUnita = x.ToList(), ids = JsonConvert.SerializeObject(x.ToList().Select(y => y.RigaAppello.Soggetto.Id.ToString())) }).ToList().ToList();

                switch (this.tipoDelibera)
                {
                    case TipoDelibera.Ordinaria:
                        righeAppelloUnita = righeAppelloUnita.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereOrdinarie && !rau.RigaAppello.Assente)).ToList();
                        break;
                    case TipoDelibera.Straordinaria:
                        righeAppelloUnita = righeAppelloUnita.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereStraordinarie && !rau.RigaAppello.Assente)).ToList();
                        break;
                    case TipoDelibera.Conduzione:
                        righeAppelloUnita = righeAppelloUnita.Where(xRigaUnita => xRigaUnita.righeAppelloUnita.Any(rau => rau.DelibereConduzione && !rau.RigaAppello.Assente)).ToList();
                        break;
                    default:
                        righeAppelloUnita.Clear();
                        break;
                }

                return righeAppelloUnita.DistinctBy(xRigaUnita => xRigaUnita.ids).ToList().Count;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Differs from MillesimiConvocati only in dropping Assente rows before flattening. A unit
        /// therefore counts if any present row holds it, and its millesimi come from the first
        /// present row. For example, if the owner of unit 7 is absent but the tenant is present,
        /// the tenant row's 120 is counted.
        /// </summary>
        private decimal MillesimiPresenti()
        {
            try
            {
                if (tipoDelibera == TipoDelibera.Ordinaria)
                {
                    return righeAppello.Where(x => !x.Assente).SelectMany(x => x.Unita).Where(u => u.DelibereOrdinarie).DistinctBy(y => y.Unita.Id).Sum(x => x.Millesimi);
                }
                if (tipoDelibera == TipoDelibera.Straordinaria)
                {
                    return righeAppello.Where(x => !x.Assente).SelectMany(x => x.Unita).Where(u => u.DelibereStraordinarie).DistinctBy(y => y.Unita.Id).Sum(x => x.Millesimi);
                }
                if (tipoDelibera == TipoDelibera.Conduzione)
                {
                    return righeAppello.Where(x => !x.Assente).SelectMany(x => x.Unita).Where(u => u.DelibereConduzione).DistinctBy(y => y.Unita.Id).Sum(x => x.Millesimi);
                }
                return 0;
            }
            catch
            {
                // Any exception, including a null righeAppello, makes the present millesimi 0.
                return 0;
            }
        }
    }
}
