/*
 * Exposes a bank account's description and IBAN to templates, as sample text built from an index
 * or copied from a model account; a null account leaves both null.
 */
namespace TormeRa.Reporting.ModelloDataSources
{
    /// <summary>A bank account as templates see it.</summary>
    public class ContoCorrente : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Descrizione));
            new MergeFieldDefinition(parent, nameof(Iban));
        }

        public ContoCorrente(int index)
        {
            Descrizione = TestData("CONTO CORRENTE", index);
            Iban = TestData("IT00X0000000000000000000000", index);
        }

        public ContoCorrente(Model.Anagrafiche.ContoCorrente item)
        {
            if (item == null) return;
            Descrizione = item.Descrizione;
            Iban = item.Iban;
        }

        public string Descrizione { get; set; }
        public string Iban { get; set; }
    }
}
