/*
 * Exposes a management's description and its linked bank account (bank, branch, IBAN) as four
 * merge fields for report templates, with an index-based constructor supplying placeholder text
 * for previews. FillMergeFields names the same properties the constructors fill.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;

namespace TormeRa.Reporting.ModelloDataSources
{
    public class ContoGestione : BaseModelloDataSource
    {

        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Gestione));
            new MergeFieldDefinition(parent, nameof(Istituto));
            new MergeFieldDefinition(parent, nameof(Filiale));
            new MergeFieldDefinition(parent, nameof(IBAN));
        }

        public ContoGestione(int index)
        {
            Gestione = TestData("GESTIONE", index);
            Istituto = TestData("ISTITUTO", index);
            Filiale = TestData("FILIALE", index);
            IBAN = TestData("CODICE IBAN", index);
        }

        public ContoGestione(Model.Gestioni.Gestione item)
        {
            // A null management leaves every field null.
            if (item == null) return;

            // The description is upper-cased through SafeUpper, and a null description stays null.
            Gestione = item.Descrizione?.SafeUpper();
            // The explicit cast throws if the associated account is some other type, while a null
            // account leaves all three bank fields null.
            Istituto = ((Model.Anagrafiche.ContoCorrente)item.ContoCorrenteAssociato)?.Istituto;
            Filiale = ((Model.Anagrafiche.ContoCorrente)item.ContoCorrenteAssociato)?.Filiale;
            IBAN = ((Model.Anagrafiche.ContoCorrente)item.ContoCorrenteAssociato)?.Iban;
        }

        public string Gestione
        {
            get;
            set;
        }


        public string Istituto
        {
            get;
            set;
        }

        public string Filiale
        {
            get;
            set;
        }


        public string IBAN
        {
            get;
            set;
        }
    }
}
