/*
 * Builds a studio's supplier address book, with one RigaRubrica per supplier sorted by name, and
 * declares Studio and Righe as merge fields.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Studi;
using TormeRa.Reporting;
using TormeRa.Reporting.ModelloDataSources;

namespace TormeRa.Reporting.ModelloDataSources.Generici
{
    public class RubricaFornitore : BaseRubricaStudio<RigaRubrica>
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            StudioAmministratori.FillMergeFields(new MergeFieldDefinition(parent, "Studio", "Studio", MergeFieldType.Complex));
            RigaRubrica.FillMergeFields(new MergeFieldDefinition(parent, "Righe", "Righe", MergeFieldType.Collection));
        }

        public RubricaFornitore(Model.Studi.StudioAmministratori studio, List<Fornitore> fornitori)
        {
            Studio = new StudioAmministratori(studio);
            Righe = new List<RigaRubrica>();
            // fornitori is enumerated, so it must be non-null; because OrderBy is stable,
            // suppliers with the same name keep their input order.
            foreach (var element in fornitori
                .OrderBy(x => x.Denominazione)
            )
            {
                Righe.Add(new RigaRubrica(element));
            }
        }

        /// <summary>
        /// Preview data: a sample studio with fifty sample rows.
        /// </summary>
        public RubricaFornitore(int index)
        {
            Studio = new StudioAmministratori(index);
            Righe = new List<RigaRubrica>();
            for (int i = 0; i < 50; i++)
            {
                Righe.Add(new RigaRubrica(i));
            }
        }
    }
}
