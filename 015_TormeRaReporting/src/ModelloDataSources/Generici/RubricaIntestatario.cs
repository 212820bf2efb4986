/*
 * Builds a condominium's address book of unit holders, one row per holder with the condominium as
 * header; the int constructor fills fifty sample rows instead. The ForEach applied to the sorted
 * sequences comes from MoreLinq.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Reporting;
using TormeRa.Reporting.ModelloDataSources;
using MoreLinq;

namespace TormeRa.Reporting.ModelloDataSources.Generici
{
    public class RubricaIntestatario : BaseRubricaCondominio<RigaRubricaIntestatario>
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));
            RigaRubricaIntestatario.FillMergeFields(new MergeFieldDefinition(parent, "Righe", "Righe", MergeFieldType.Collection));
        }

        public RubricaIntestatario(int index)
        {
            Condominio = new Condominio(index);
            Righe = new List<RigaRubricaIntestatario>();
            for (int i = 0; i < 50; i++)
            {
                Righe.Add(new RigaRubricaIntestatario(i));
            }
        }

        /// <summary>
        /// condominio is dereferenced for its type, so it must be non-null.
        /// </summary>
        public RubricaIntestatario(Model.Condomini.Condominio condominio, List<IntestatarioUnitaImmobiliare> intestatari)
        {
            Condominio = new Condominio(condominio);
            Righe = new List<RigaRubricaIntestatario>();

            // For condominiums of type Corpi the building order comes first, and a unit without a
            // Corpo sorts as order 0. Within a building, rows follow the unit code and then the
            // holder's name, so co-holders of one unit end up next to each other.
            if (condominio.TipoCondominio == TipoCondominio.Corpi)
            {
                intestatari
                    .OrderBy(x => x.UnitaImmobiliare.Corpo?.Ordinamento ?? 0)
                    .ThenBy(x => x.CodiceUnitaInGestione)
                    .ThenBy(x => x.Soggetto.Denominazione)
                    .ForEach(x => Righe.Add(new RigaRubricaIntestatario(x)));
            }
            else
            {
                intestatari
                    .OrderBy(x => x.CodiceUnitaInGestione)
                    .ThenBy(x => x.Soggetto.Denominazione)
                    .ForEach(x => Righe.Add(new RigaRubricaIntestatario(x)));
            }
        }
    }
}
