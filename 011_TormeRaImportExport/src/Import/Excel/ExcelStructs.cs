/*
 * Maps single worksheet rows to plain objects by fixed column position, using the Get<T> worksheet
 * extension. Text cells are trimmed and most are cut to a maximum length. CorpoXls and GestioneXls
 * each have a second constructor for the multi-condominium layout. In that layout column 1 holds
 * the condominium name and every other field sits one column to the right. Each object keeps the
 * row number it was read from.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni;
using OfficeOpenXml;
using System;

namespace TormeRa.ImportExport.Import.Excel
{
    public class CondominioXls
    {
        public CondominioXls(ExcelWorksheet wks, int row)
        {
            // Indirizzo must exist before the address cells below write into its properties.
            Indirizzo = new IndirizzoXls();

            this.RowNumber = row;

            // Trimming runs before the length cap, so surrounding spaces never count toward the
            // limit.
            this.Dicitura = wks.Get<string>(row, 1).SafeTrim().SafeLeft(50);
            this.Denominazione = wks.Get<string>(row, 2).SafeTrim().SafeLeft(250);
            this.CodiceFiscale = wks.Get<string>(row, 3).SafeTrim().SafeLeft(16);
            this.Indirizzo.Via = wks.Get<string>(row, 4).SafeTrim().SafeLeft(200);
            this.Indirizzo.Civico = wks.Get<string>(row, 5).SafeTrim().SafeLeft(20);
            this.Indirizzo.Localita = wks.Get<string>(row, 6).SafeTrim().SafeLeft(200);
            this.Indirizzo.Cap = wks.Get<string>(row, 7).SafeTrim().SafeLeft(10);
            // Comune, CodiceSIA and CodiceCUC are only trimmed and get no length cap.
            this.Indirizzo.Comune = wks.Get<string>(row, 8).SafeTrim();
            this.Indirizzo.Provincia = wks.Get<string>(row, 9).SafeTrim().SafeLeft(2);
            // Spaces and hyphens are stripped from the IBAN, so a code typed in groups is stored
            // as one unbroken string.
            this.IBAN = wks.Get<string>(row, 10).SafeTrim().SafeReplace(" ", "").SafeReplace("-", "");
            this.CodiceSIA = wks.Get<string>(row, 11).SafeTrim();
            this.CodiceCUC = wks.Get<string>(row, 12).SafeTrim();
        }

        public int RowNumber { get; set; }
        public string Dicitura { get; set; }
        public string Denominazione { get; set; }
        public string CodiceFiscale { get; set; }

        public string IBAN { get; set; }
        public string CodiceSIA { get; set; }
        public string CodiceCUC { get; set; }
        public IndirizzoXls Indirizzo { get; set; }
    }

    public class CorpoXls
    {
        /// <summary>
        /// Single-condominium layout: columns 1 to 8, with Ord in column 1 and GruppoOrd in column
        /// 7 read as integers. Condominio is never set here and stays null. A call with only wks
        /// and row binds to this constructor, because C# prefers the overload that needs no omitted
        /// optional parameter.
        /// </summary>
        public CorpoXls(ExcelWorksheet wks, int row)
        {
            this.RowNumber = row;
            this.Ord = wks.Get<int>(row, 1);
            this.Codice = wks.Get<string>(row, 2).SafeTrim().SafeLeft(20);
            this.Descrizione = wks.Get<string>(row, 3).SafeTrim().SafeLeft(100);
            this.Classificazione = wks.Get<string>(row, 4).SafeTrim();
            this.Foglio = wks.Get<string>(row, 5).SafeTrim().SafeLeft(100);
            this.Mappale = wks.Get<string>(row, 6).SafeTrim().SafeLeft(100);
            this.GruppoOrd = wks.Get<int>(row, 7);
            this.GruppoDescrizione = wks.Get<string>(row, 8).SafeTrim().SafeLeft(50);
        }

        /// <summary>
        /// Multi-condominium layout: column 1 holds the condominium name, capped at 255. The
        /// remaining fields are those of the other constructor shifted one column right, e.g.
        /// Codice moves from column 2 to column 3.
        /// </summary>
        public CorpoXls(ExcelWorksheet wks, int row, bool multiCondom = false)
        {
            if (multiCondom == true)
            {
                this.RowNumber = row;
                this.Condominio = wks.Get<String>(row, 1).SafeTrim().SafeLeft(255);
                this.Ord = wks.Get<int>(row, 2);
                this.Codice = wks.Get<string>(row, 3).SafeTrim().SafeLeft(20);
                this.Descrizione = wks.Get<string>(row, 4).SafeTrim().SafeLeft(100);
                this.Classificazione = wks.Get<string>(row, 5).SafeTrim();
                this.Foglio = wks.Get<string>(row, 6).SafeTrim().SafeLeft(100);
                this.Mappale = wks.Get<string>(row, 7).SafeTrim().SafeLeft(100);
                this.GruppoOrd = wks.Get<int>(row, 8);
                this.GruppoDescrizione = wks.Get<string>(row, 9).SafeTrim().SafeLeft(50);
            }
        }

        public string Condominio { get; set; }
        public int RowNumber { get; set; }
        public int Ord { get; set; }
        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public string Classificazione { get; set; }
        public string Foglio { get; set; }
        public string Mappale { get; set; }
        public int GruppoOrd { get; set; }
        public string GruppoDescrizione { get; set; }
    }

    public class GestioneXls
    {
        public GestioneXls(ExcelWorksheet wks, int row)
        {
            this.RowNumber = row;
            // The type column is text and is mapped to the TipoGestione enum by GetTipoGestione.
            this.Tipo = this.GetTipoGestione(wks.Get<string>(row, 1).SafeTrim());
            this.Descrizione = wks.Get<string>(row, 2).SafeTrim().SafeLeft(300);

            // Start and end dates come from columns 3 and 4 as DateTime values.
            this.Inizio = wks.Get<DateTime>(row, 3);
            this.Fine = wks.Get<DateTime>(row, 4);
        }

        /// <summary>
        /// Multi-condominium variant: Condominio in column 1, then type, description, start and end
        /// in columns 2 to 5.
        /// </summary>
        public GestioneXls(ExcelWorksheet wks, int row, bool multiCondom = false)
        {
            if (multiCondom == true)
            {
                this.RowNumber = row;
                this.Condominio = wks.Get<String>(row, 1).SafeTrim().SafeLeft(255);
                this.Tipo = this.GetTipoGestione(wks.Get<string>(row, 2).SafeTrim());
                this.Descrizione = wks.Get<string>(row, 3).SafeTrim().SafeLeft(300);

                this.Inizio = wks.Get<DateTime>(row, 4);
                this.Fine = wks.Get<DateTime>(row, 5);
            }
        }

        /// <summary>
        /// The text is compared after upper-casing, so "Riscaldamento" becomes "RISCALDAMENTO" and
        /// maps to Riscaldamento. Any value other than the two listed words, such as "Ordinaria" or
        /// an unknown label, falls to Ordinaria.
        /// </summary>
        private TipoGestione GetTipoGestione(string tipo)
        {
            switch (tipo.SafeUpper())
            {
                case "STRAORDINARIA":
                    return TipoGestione.Straordinaria;

                case "RISCALDAMENTO":
                    return TipoGestione.Riscaldamento;

                default:
                    return TipoGestione.Ordinaria;
            }
        }

        public string Condominio { get; set; }
        public int RowNumber { get; set; }
        public TipoGestione Tipo { get; set; }

        public string Descrizione { get; set; }
        public DateTime Inizio { get; set; }
        public DateTime Fine { get; set; }
    }
}
