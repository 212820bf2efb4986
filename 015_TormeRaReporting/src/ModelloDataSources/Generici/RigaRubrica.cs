/*
 * Provides address-book rows for templates: a name, a main address, a correspondence address and a
 * collection of contacts. RigaRubrica can be built from a Soggetto, a Fornitore or a sample index.
 * RigaRubricaIntestatario adds the building block, unit and floor of a property-unit holder and
 * builds the inherited part from that holder's Soggetto. Both classes declare their template
 * fields through a static FillMergeFields that mirrors their properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Reporting.ModelloDataSources.Generici
{
    public class RigaRubrica : BaseModelloDataSource
    {
        /// <summary>
        /// Each address group reuses Indirizzo's own field list. Contatti is declared as a
        /// collection whose row fields come from InfoContatto.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Denominazione");
            Indirizzo.FillMergeFields(new MergeFieldDefinition(parent, "Indirizzo", "Indirizzo",
                MergeFieldType.Complex));
            Indirizzo.FillMergeFields(new MergeFieldDefinition(parent, "IndirizzoCorrispondenza", "Indirizzo Corrispondenza",
                MergeFieldType.Complex));
            InfoContatto.FillMergeFields(new MergeFieldDefinition(parent, "Contatti", "Contatti",
                MergeFieldType.Collection));
        }

        /// <summary>
        /// Sample row: both addresses are built from the same index, and exactly four sample
        /// contacts are added, with indices 0 to 3.
        /// </summary>
        public RigaRubrica(Int32 index)
        {
            Denominazione = TestData("DENOMINAZIONE", index);
            Indirizzo = new Indirizzo(index);
            IndirizzoCorrispondenza = new Indirizzo(index);
            Contatti = new List<InfoContatto>();
            for (Int32 i = 0; i < 4; i++)
            {
                Contatti.Add(new InfoContatto(i));
            }
        }

        public RigaRubrica(Soggetto soggetto)
        {
            Denominazione = soggetto.Denominazione;
            Indirizzo = new Indirizzo(soggetto.Indirizzo);
            IndirizzoCorrispondenza = new Indirizzo(soggetto.IndirizzoPerCorrispondenza);
            Contatti = new List<InfoContatto>();
            // Contacts are ordered by their type so that rows of the same kind sit together. The
            // Fornitore constructor below orders them the same way.
            foreach (var contatto in soggetto.Contatti.OrderBy(x => x.Tipologia))
            {
                Contatti.Add(new InfoContatto(contatto));
            }
        }

        public RigaRubrica(Fornitore fornitore)
        {
            Denominazione = fornitore.Denominazione;
            Indirizzo = new Indirizzo(fornitore.Indirizzo);
            IndirizzoCorrispondenza = new Indirizzo(fornitore.IndirizzoPerCorrispondenza);
            Contatti = new List<InfoContatto>();
            foreach (var contatto in fornitore.Contatti.OrderBy(x => x.Tipologia))
            {
                Contatti.Add(new InfoContatto(contatto));
            }
        }

        public String Denominazione { get; set; }
        public Indirizzo Indirizzo { get; set; }
        public Indirizzo IndirizzoCorrispondenza { get; set; }
        public List<InfoContatto> Contatti { get; set; }
    }

    public class RigaRubricaIntestatario : RigaRubrica
    {
        /// <summary>
        /// Hides the base method rather than overriding it, so callers reach this version only
        /// through this type's name. The unit fields go on the same parent before the inherited
        /// ones, which gives one flat field list instead of a nested group.
        /// </summary>
        public new static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Corpo");
            new MergeFieldDefinition(parent, "Unita");
            new MergeFieldDefinition(parent, "Piano");
            RigaRubrica.FillMergeFields(parent);
        }

        public RigaRubricaIntestatario(IntestatarioUnitaImmobiliare intestatario) : base(intestatario.Soggetto)
        {
            // A unit without a Corpo yields an empty string instead of null.
            Corpo = intestatario.UnitaImmobiliare.Corpo != null
            ? intestatario.UnitaImmobiliare.Corpo.Codice : String.Empty;
            Unita = intestatario.CodiceUnitaInGestione;
            Piano = intestatario.UnitaImmobiliare.Piano;
        }

        public RigaRubricaIntestatario(Int32 index) : base(index)
        {
            Corpo = TestData("CORPO", index);
            Unita = TestData("UNITA", index);
            // The sample floor equals the index, so index 2 gives floor 2.
            Piano = index;
        }

        public String Corpo { get; set; }
        public String Unita{ get; set; }
        public Decimal Piano { get; set; }
    }
}
