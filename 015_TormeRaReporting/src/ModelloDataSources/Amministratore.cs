/*
 * Turns an administrator record from the studio model into the merge values a report template
 * reads, or fills placeholders from an index for previews. FillMergeFields declares five fields by
 * property name, matching the properties the constructors set.
 */
using System.Drawing;
using TormeRa.Model.Studi;
using TormeRa.Utils;

namespace TormeRa.Reporting.ModelloDataSources
{
    public class Amministratore : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Titolo));
            new MergeFieldDefinition(parent, nameof(Cognome));
            new MergeFieldDefinition(parent, nameof(Nome));
            new MergeFieldDefinition(parent, nameof(Firma));
            new MergeFieldDefinition(parent, nameof(ImmagineFirma));
        }

        /// <summary>
        /// Preview data sets only the four text fields, so ImmagineFirma stays null.
        /// </summary>
        public Amministratore(int index)
        {
            Titolo = TestData("TITOLO", index);
            Cognome = TestData("COGNOME", index);
            Nome = TestData("NOME", index);
            Firma = TestData("FIRMA", index);
        }

        public Amministratore(Model.Studi.Amministratore item)
        {
            // A null record leaves every property null.
            if (item == null) return;
            Titolo = item.Titolo;
            Cognome = item.Cognome;
            Nome = item.Nome;
            Firma = item.Firma;
            // The signature image is scaled to a third of its stored width and height with integer
            // division, so 600 by 150 becomes 200 by 50.
            if (item.FirmaDigitale != null) ImmagineFirma = item.FirmaDigitale.ResizeImage(new Size(item.FirmaDigitaleLarghezza / 3, item.FirmaDigialeAltezza / 3));
        }


        public string Titolo { get; set; }

        public string Cognome { get; set; }

        public string Nome { get; set; }

        public string Firma { get; set; }

        public Image ImmagineFirma { get; set; }
    }
}
