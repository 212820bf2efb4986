/*
 * Maps the semicolon-separated invoice export to records and groups them by supplier VAT number.
 * FatturaCsv declares one field per column, in column order, with converters for dd/MM/yyyy dates,
 * 1/0 flags and comma-decimal amounts. TracciatoFattureCsv.LeggiFile fills an array of these
 * records. FatturaCsvUtils.ReadCsv then turns each row into a Fattura attached to the
 * DecodificaFatture of its supplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;

namespace TormeRa.ImportExport.Import.Fatture.Drarotor
{
    /// <summary>
    /// FileHelpers binds columns to the public fields by declaration order, so reordering or
    /// inserting a field shifts every later column.
    /// </summary>
    [DelimitedRecord(";")]
    [IgnoreEmptyLines]
    public class FatturaCsv
    {
        public string CodiceAgente;
        public string Agente;
        public string CodiceAmministratore;
        public string Amministratore;
        public string TipoFornitore;
        public string FornitoreCF;
        public string FornitorePIVA;
        public string CondominioCF;
        public string CondominioDenominazione;

        [FieldConverter(ConverterKind.Date, "dd/MM/yyyy")]
        public DateTime Data;
        public string Numero;
        public string Serie;

        [FieldConverter(ConverterKind.Date, "dd/MM/yyyy")]
        public DateTime Scadenza;

        [FieldConverter(ConverterKind.Boolean, "1", "0")]
        public bool AddebitoAutomatico;

        /// <summary>
        /// Comma is the decimal separator, so "1234,56" reads as 1234.56, and an empty cell becomes
        /// 0 through FieldNullValue. The same pair of attributes applies to every amount below.
        /// </summary>
        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal ImponibileIva;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal RimborsiRitenuteIva;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal RimborsiIva;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal SpeseIva;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal CassaPrevidenziale;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal RimborsiRitenute;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal Rimborsi;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal Spese;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal Ritenute;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal Iva;

        [FieldConverter(ConverterKind.Decimal, ",")]
        [FieldNullValue(typeof(decimal), "0")]
        public decimal Totale;

        public string Descrizione;
        public string Note;
        public string NomeFile;
    }

    public class FatturaCsvUtils
    {
        /// <summary>
        /// Returns one DecodificaFatture per distinct FornitorePIVA, in order of first appearance,
        /// each holding its invoices in file order. Only the supplier's VAT number is filled.
        /// Columns such as agent, administrator, supplier tax code and Note are not carried over.
        /// </summary>
        public static List<DecodificaFatture> ReadCsv(string fileName)
        {
            var result = new List<DecodificaFatture>();
            var righe = TracciatoFattureCsv.LeggiFile(fileName);
            for (var i = 0; i < righe.Length; i++)
            {
                var item = righe[i];

                // cerco fornitore
                var fornitore = result.FirstOrDefault(x => x.Fornitore.PartitaIva == item.FornitorePIVA);
                if (fornitore == null)
                {
                    // Relies on a new DecodificaFatture already holding a Fornitore and a Fatture
                    // list, since both are used straight away.
                    fornitore = new DecodificaFatture();
                    fornitore.Fornitore.PartitaIva = item.FornitorePIVA;
                    result.Add(fornitore);
                }

                // Amounts are copied one to one, except NettoAPagare, which is derived: Totale
                // 1220 with Ritenute 200 gives 1020.
                var fattura = new Fattura
                {
                    CodiceFiscale = item.CondominioCF,
                    Denominazione = item.CondominioDenominazione,
                    Data = item.Data,
                    Numero = item.Numero,
                    Serie = item.Serie,
                    Scadenza = item.Scadenza,
                    AddebitoAutomatico = item.AddebitoAutomatico,
                    Imponibile = item.ImponibileIva,
                    RimborsiRitenuteConIva = item.RimborsiRitenuteIva,
                    RimborsiConIva = item.RimborsiIva,
                    SpeseConIva = item.SpeseIva,
                    CassaPrevidenziale = item.CassaPrevidenziale,
                    RimborsiSenzaIva = item.Rimborsi,
                    SpeseSenzaIva = item.Spese,
                    Ritenute = item.Ritenute,
                    TotaleIva = item.Iva,
                    TotaleImportoLordo = item.Totale,
                    NettoAPagare = item.Totale - item.Ritenute,
                    Descrizione = item.Descrizione,
                    NomeFile = item.NomeFile
                };

                fornitore.Fatture.Add(fattura);
            }

            return result;
        }
    }
}
