/*
 * Builds a condominium's address book of subjects, one RigaRubrica per soggetto sorted by name
 * with the condominium as header, or fifty sample rows from the index constructor.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Reporting;
using TormeRa.Reporting.ModelloDataSources;

namespace TormeRa.Reporting.ModelloDataSources.Generici
{
    public class RubricaSoggetto : BaseRubricaCondominio<RigaRubrica>
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            RigaRubrica.FillMergeFields(new MergeFieldDefinition(parent, "Righe", "Righe", MergeFieldType.Collection));
        }

        /// <summary>
        /// Both arguments are used directly, so neither may be null; soggetti is enumerated in
        /// Denominazione order, and equal names keep the list's order because OrderBy is stable.
        /// </summary>
        public RubricaSoggetto(Model.Condomini.Condominio condominio, List<Soggetto> soggetti)
        {
            Condominio = new Condominio(condominio);
            Righe = new List<RigaRubrica>();
            foreach (var element in soggetti
                .OrderBy(x => x.Denominazione)
            )
            {
                Righe.Add(new RigaRubrica(element));
            }
        }

        public RubricaSoggetto(int index)
        {
            Condominio = new Condominio(index);
            Righe = new List<RigaRubrica>();
            for (int i = 0; i < 50; i++)
            {
                Righe.Add(new RigaRubrica(i));
            }
        }
    }
}
