/*
 * Represents one account line of a report comparing budgeted and actual amounts, exposed to
 * document merging through named fields. FillMergeFields registers those fields under a parent
 * definition, and the two constructors build either a preview line from an index or a real line
 * from an account and its two amounts. The difference between actual and budget is computed on
 * each read rather than stored.
 */
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;

using System;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public class RipartizionePersonaleContoConsuntivo : BaseModelloDataSource
    {
        /// <summary>
        /// Field names come from nameof, so they stay equal to the property names the merge reads;
        /// the three amounts share a two-decimal, thousands-grouped format.
        /// </summary>
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Codice));
            new MergeFieldDefinition(parent, nameof(Descrizione));

            MergeFieldDefinition field;

            field = new MergeFieldDefinition(parent, nameof(ImportoPreventivo));
            field.FormatExpression = "#,##0.00";

            field = new MergeFieldDefinition(parent, nameof(ImportoConsuntivo));
            field.FormatExpression = "#,##0.00";

            field = new MergeFieldDefinition(parent, nameof(ImportoComparativo));
            field.FormatExpression = "#,##0.00";
        }

        /// <summary>
        /// Preview line: the budget stays zero, so index 2 gives an actual of 200 and a comparative
        /// of 200.
        /// </summary>
        public RipartizionePersonaleContoConsuntivo(int index)
        {
            Codice = TestData("CODICE", index);
            Descrizione = TestData("DESCRIZIONE", index);
            ImportoConsuntivo = (decimal)100 * index;
        }


        public RipartizionePersonaleContoConsuntivo(Conto conto, 
            decimal importoConsuntivo, decimal importoPreventivo
           )
        {
            Conto = conto;
            // With numeric codes, ledger 5 and account 12 give "05/012".
            Codice = string.Format("{0:00}/{1:000}",conto.Mastro.Codice,conto.Codice);
            Descrizione = conto.Descrizione;
            ImportoConsuntivo = importoConsuntivo;
            ImportoPreventivo = importoPreventivo;

        }

        /// <summary>The account of the line (null in preview data); lines are matched and ordered by it.</summary>
        public Conto Conto { get; }
        public String Codice { get; set; }
        public String Descrizione { get; set; }
        public decimal ImportoPreventivo { get; set; }
        public decimal ImportoConsuntivo { get; set; }
        public decimal ImportoComparativo
        {
            // Actual 150 against budget 100 gives 50; the result is negative when actual is below
            // budget.
            get { return ImportoConsuntivo - ImportoPreventivo; }
        }
    }
}
