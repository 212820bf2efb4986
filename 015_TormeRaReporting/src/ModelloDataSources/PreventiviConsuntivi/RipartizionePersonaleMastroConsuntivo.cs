/*
 * Groups account lines under a ledger heading for the same budget-versus-actual report.
 * FillMergeFields declares the heading's fields and nests the account-line fields beneath a
 * collection field named after Conti. The ledger constructor starts with an empty Conti list that
 * has to be filled afterwards. The three totals are summed from Conti on every read, so they
 * follow whatever lines it holds at that moment. Conti must not be null, since every total reads
 * it.
 */
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;

using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi
{
    public class RipartizionePersonaleMastroConsuntivo : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, nameof(Codice));
            new MergeFieldDefinition(parent, nameof(Descrizione));
            new MergeFieldDefinition(parent, nameof(Tabella));

            MergeFieldDefinition field;

            field = new MergeFieldDefinition(parent, nameof(Millesimi));
            // Millesimi is shown with four decimals, while the heading amounts carry a euro prefix
            // that the account lines lack.
            field.FormatExpression = "#,##0.0000";
            
            field = new MergeFieldDefinition(parent, nameof(ImportoPreventivo));
            field.FormatExpression = "€ #,##0.00";

            field = new MergeFieldDefinition(parent, nameof(ImportoConsuntivo));
            field.FormatExpression = "€ #,##0.00";

            field = new MergeFieldDefinition(parent, nameof(ImportoComparativo));
            field.FormatExpression = "€ #,##0.00";

            // The account fields become children of the Conti collection definition, so the merge
            // repeats them once per line.
            RipartizionePersonaleContoConsuntivo.FillMergeFields(
                new MergeFieldDefinition(parent, nameof(Conti), nameof(Conti), MergeFieldType.Collection));
        }

        /// <summary>
        /// Preview heading: Millesimi is 10 times the index, and the lines built with indexes 0, 1
        /// and 2 give actuals of 0, 100 and 200, an actual total of 300.
        /// </summary>
        public RipartizionePersonaleMastroConsuntivo(int index)
        {
            Codice = TestData("CODICE", index);
            Descrizione = TestData("DESCRIZIONE", index);
            Tabella = TestData("TABELLA", index);
            Millesimi = (decimal)10 * index;

            Conti = new List<RipartizionePersonaleContoConsuntivo>();

            for (int i = 0; i < 3; i++)
            {
                Conti.Add(new RipartizionePersonaleContoConsuntivo(i));
            }
            
        }


        /// <summary>
        /// Millesimi is left at zero here, and the totals stay zero until lines are added to Conti.
        /// </summary>
        public RipartizionePersonaleMastroConsuntivo(Mastro mastro)
        {
            Conti = new List<RipartizionePersonaleContoConsuntivo>();

            Mastro = mastro;
            Codice = string.Format("{0:00}", mastro.Codice);
            Descrizione = mastro.Descrizione;
            Tabella = mastro.RiferimentoCriterioRipartoPerStampe;
            

        }

        /// <summary>The ledger of the heading (null in preview data); headings are ordered by its code.</summary>
        public Mastro Mastro { get; }
        public String Codice { get; set; }
        public String Descrizione { get; set; }
        public String Tabella { get; set; }
        public Decimal Millesimi { get; set; }
        public decimal ImportoPreventivo
        {
            get { return Conti.Sum(x => x.ImportoPreventivo); }    
        }
        public decimal ImportoConsuntivo
        {
            get { return Conti.Sum(x => x.ImportoConsuntivo); }    
        }

        /// <summary>
        /// Because each line's value is its actual minus its budget, this sum equals the actual
        /// total minus the budget total.
        /// </summary>
        public decimal ImportoComparativo
        {
            get { return Conti.Sum(x => x.ImportoComparativo); }    
        }

        
        public List<RipartizionePersonaleContoConsuntivo> Conti { get; set; }
    }
}
