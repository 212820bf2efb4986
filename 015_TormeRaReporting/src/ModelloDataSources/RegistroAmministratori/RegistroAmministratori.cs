/*
 * Supplies a print template with a building's administrators register: the building's merge data
 * plus one row per register entry, sorted by date. FillMergeFields declares the matching field
 * tree. Rows are built from model entries or from TestData for an index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;

namespace TormeRa.Reporting.ModelloDataSources.RegistroAmministratori
{
    public class RegistroAmministratori : BaseModelloDataSource, IModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));

            RigaRegistroAmministratori.FillMergeFields(
                new MergeFieldDefinition(parent, "Righe", 
                "Righe", 
                MergeFieldType.Collection)
                );
        }

        /// <summary>
        /// Always produces ten rows, dated today plus 0 to 9 days.
        /// </summary>
        public RegistroAmministratori(int index)
        {
            Condominio = new Condominio(index);
            this.Righe = new List<RigaRegistroAmministratori>();
            for (int i = 0; i < 10; i++)
            {
                this.Righe.Add(new RigaRegistroAmministratori(i));
            }
        }
        
        public RegistroAmministratori(TormeRa.Model.Condomini.Condominio condominio)
        {
            this.Condominio = new Condominio(condominio);

            // Entries are sorted ascending by Data before conversion; an empty register gives an
            // empty Righe list.
            this.Righe = condominio.RegistroAmministratori.OrderBy(x => x.Data).Select(x => new RigaRegistroAmministratori(x)).ToList();
        }          




        public Condominio Condominio { get; set; }
        public List<RigaRegistroAmministratori> Righe { get; set; }
    }

    public class RigaRegistroAmministratori : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            // Dates print as day/month/four-digit year, e.g. 1 March prints as 01/03 followed by
            // the year.
            new MergeFieldDefinition(parent, "Data") { FormatExpression = "dd/MM/yyyy" };
            new MergeFieldDefinition(parent, "Evento");
            new MergeFieldDefinition(parent, "Nominativo");
            new MergeFieldDefinition(parent, "Note");
        }

        public RigaRegistroAmministratori(int index)
        {
            this.Data = DateTime.Today.AddDays(index);
            this.Evento = TestData("EVENTO", index);
            this.Nominativo = TestData("NOMINATIVO", index);
            this.Note = TestData("NOTE", index);
        }
        
        public RigaRegistroAmministratori(TormeRa.Model.Condomini.RegistroAmministratore riga)
        {
            // A null entry still yields a row: Data stays DateTime.MinValue and the text fields
            // stay null.
            if (riga == null) return;
            this.Data = riga.Data;
            this.Evento = riga.Evento;
            this.Nominativo = riga.Nominativo;
            this.Note = riga.Note;
        }


        public DateTime Data { get; set; }
        public string Evento { get; set; }
        public string Nominativo { get; set; }
        public string Note { get; set; }
    }
}
