/*
 * Supplies fund statements to templates. Estrattoconto holds the condominium, the fund name and a
 * collection of RigaFondo movements, and it computes the balance from those rows on every read.
 * The two register classes reuse the statement's data unchanged and differ only by type.
 * FillMergeFields declares Righe as a collection node whose children are the fields of one row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.Fondi
{
    /// <summary>One movement of a fund.</summary>
    public class RigaFondo : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            CreateDateMergeField(parent, nameof(Data), "Data");
            new MergeFieldDefinition(parent, nameof(Descrizione));
            // Amounts use the .NET pattern #,##0.00, which gives thousands separators and two
            // decimals.
            new MergeFieldDefinition(parent, nameof(Dare)) { FormatExpression = "#,##0.00" };
            new MergeFieldDefinition(parent, nameof(Avere)) { FormatExpression = "#,##0.00" };
        }

        public RigaFondo(int index)
        {
            // Sample rows fall on consecutive days from today and are all credits: index 0 has 100
            // in Avere and index 1 has 200, with Dare left at 0.
            Data = DateTime.Today.AddDays(index);
            Descrizione = TestData("MOVIMENTO", index);
            Avere = 100m * (index + 1);
        }

        public DateTime Data { get; set; }
        public string Descrizione { get; set; }
        public decimal Dare { get; set; }
        public decimal Avere { get; set; }
    }

    /// <summary>Statement of a condominium fund: its movements and balance.</summary>
    public class Estrattoconto : BaseModelloDataSource, IModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            Condominio.FillMergeFields(new MergeFieldDefinition(parent, nameof(Condominio), "Condominio", MergeFieldType.Complex));
            new MergeFieldDefinition(parent, nameof(Fondo));
            RigaFondo.FillMergeFields(new MergeFieldDefinition(parent, nameof(Righe), "Righe", MergeFieldType.Collection));
            new MergeFieldDefinition(parent, nameof(Saldo)) { FormatExpression = "#,##0.00" };
        }

        public Estrattoconto(int index)
        {
            Condominio = new Condominio(index);
            Fondo = TestData("FONDO", index);
            // Saldo is never set here; it is always computed from these rows.
            Righe = GetTestData<RigaFondo>();
        }

        public Condominio Condominio { get; set; }
        public string Fondo { get; set; }
        public List<RigaFondo> Righe { get; set; }
        /// <summary>
        /// Credits minus debits summed over the rows: sample rows with Avere 100 and 200 and no
        /// Dare give 300. A null Righe gives 0, and so does an empty list.
        /// </summary>
        public decimal Saldo => Righe?.Sum(r => r.Avere - r.Dare) ?? 0;
    }

    /// <summary>Accounting register of a fund.</summary>
    public class RegistroContabilita : Estrattoconto
    {
        /// <summary>
        /// Adds nothing to Estrattoconto; only the type differs.
        /// </summary>
        public RegistroContabilita(int index) : base(index) { }
    }

    /// <summary>Accounting register of a fund with the detail of each movement.</summary>
    public class RegistroContabilitaDettaglio : Estrattoconto
    {
        public RegistroContabilitaDettaglio(int index) : base(index) { }
    }
}
