/*
 * Builds one holder record from a single worksheet row, reading cells left to right with a running
 * column counter, so each field's column depends on the fields before it and on multiCondom. Text
 * values are trimmed and clipped with SafeLeft to fixed lengths, dates read as DateTime.MinValue
 * become null, role and contact-type codes are mapped to enums, and the trailing columns give one
 * millesimi value per name in tabelle, in the same order.
 */
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using TormeRa.Common.Extensions;

namespace TormeRa.ImportExport.Import.Excel
{
    public class IntestatarioXls
    {
        public IntestatarioXls(ExcelWorksheet wks, int row, List<string> tabelle, bool multiCondom = false)
        {
            RowNumber = row;
            // c is the next column to read and is incremented after every read, so adding or
            // removing a field shifts every later column. Without multiCondom, Codice is column 1,
            // CodiceUnita 2, Ingresso 3, Note 43 and the first millesimi column 44; with
            // multiCondom, Condominio at 2 and CodiceCorpo at 4 push every later field right by
            // two, so Note lands at 45.
            int c = 1;
            Contatti = new List<ContattoXls>();
            Codice = wks.Get<int>(row, c++);
            if (multiCondom)
                Condominio = wks.Get<string>(row, c++).SafeTrim();
            CodiceUnita = wks.Get<string>(row, c++).SafeTrim();
            if (multiCondom)
                CodiceCorpo = wks.Get<string>(row, c++).SafeTrim();
            Ingresso = wks.Get<DateTime>(row, c++);
            Uscita = wks.Get<DateTime>(row, c++);
            // A date read as DateTime.MinValue is stored as null, so callers see no date rather
            // than the year 1.
            if (Ingresso == DateTime.MinValue)
                Ingresso = null;
            if (Uscita == DateTime.MinValue)
                Uscita = null;
            RuoloPercentuale = wks.Get<decimal>(row, c++);
            // The code is trimmed and upper-cased before mapping, so a cell holding " p/i " still
            // matches "P/I".
            RuoloTipo = GetRuolo(wks.Get<string>(row, c++).SafeTrim().SafeUpper());
            Conduzione = wks.Get<decimal>(row, c++);
            Proprieta = wks.Get<decimal>(row, c++);
            Usufrutto = wks.Get<decimal>(row, c++);
            NudaProprieta = wks.Get<decimal>(row, c++);
            Saldo = wks.Get<decimal>(row, c++);
            TipologiaSoggetto = wks.Get<string>(row, c++).SafeTrim().SafeUpper();
            QuotaPossesso = wks.Get<decimal>(row, c++);
            Titolo = wks.Get<string>(row, c++).SafeTrim().SafeLeft(30);
            Denominazione = wks.Get<string>(row, c++).SafeTrim().SafeLeft(300);
            Presso = wks.Get<string>(row, c++).SafeTrim().SafeLeft(50);
            CodiceFiscale = wks.Get<string>(row, c++).SafeTrim().SafeLeft(16);
            PartitaIva = wks.Get<string>(row, c++).SafeTrim().SafeLeft(11);
            Indirizzo = new IndirizzoXls();
            IndirizzoCorrispondenza = new IndirizzoXls();
            Indirizzo.Via = wks.Get<string>(row, c++).SafeTrim().SafeLeft(200);
            Indirizzo.Civico = wks.Get<string>(row, c++).SafeTrim().SafeLeft(20);
            Indirizzo.Localita = wks.Get<string>(row, c++).SafeTrim().SafeLeft(200);
            Indirizzo.Cap = wks.Get<string>(row, c++).SafeTrim().SafeLeft(10);
            Indirizzo.Comune = wks.Get<string>(row, c++).SafeTrim();
            Indirizzo.Provincia = wks.Get<string>(row, c++).SafeTrim().SafeLeft(2);
            IndirizzoCorrispondenza.Via = wks.Get<string>(row, c++).SafeTrim().SafeLeft(200);
            IndirizzoCorrispondenza.Civico = wks.Get<string>(row, c++).SafeTrim().SafeLeft(20);
            IndirizzoCorrispondenza.Localita = wks.Get<string>(row, c++).SafeTrim().SafeLeft(200);
            IndirizzoCorrispondenza.Cap = wks.Get<string>(row, c++).SafeTrim().SafeLeft(10);
            IndirizzoCorrispondenza.Comune = wks.Get<string>(row, c++).SafeTrim();
            IndirizzoCorrispondenza.Provincia = wks.Get<string>(row, c++).SafeTrim().SafeLeft(2);
            // C# evaluates arguments left to right, so each call takes the contact type from
            // column c and the value from the next column; the six pairs span twelve columns, 31
            // to 42 without multiCondom.
            AddContatto(wks.Get<string>(row, c++), wks.Get<string>(row, c++));
            AddContatto(wks.Get<string>(row, c++), wks.Get<string>(row, c++));
            AddContatto(wks.Get<string>(row, c++), wks.Get<string>(row, c++));
            AddContatto(wks.Get<string>(row, c++), wks.Get<string>(row, c++));
            AddContatto(wks.Get<string>(row, c++), wks.Get<string>(row, c++));
            AddContatto(wks.Get<string>(row, c++), wks.Get<string>(row, c++));
            Note = wks.Get<string>(row, c++).SafeTrim();
            Millesimi = new Dictionary<string, decimal>();
            // Values equal to zero are left out of the dictionary, so a missing key means no share
            // for that table; a name repeated in tabelle would make Add throw.
            for (int i = 0; i < tabelle.Count; i++)
            {
                decimal m = wks.Get<decimal>(row, c++);
                if (m != 0)
                    Millesimi.Add(tabelle[i], m);
            }
        }

        /// <summary>
        /// A pair whose value is empty or whitespace is dropped whatever its type. The type is
        /// lower-cased and trimmed first, so "Cell. " becomes "cell." and maps to Cellulare; an
        /// unrecognised type is kept as Altro rather than rejected.
        /// </summary>
        private void AddContatto(string tipo, string riferimento)
        {
            if (string.IsNullOrWhiteSpace(riferimento))
                return;
            tipo = tipo.SafeLower().SafeTrim();
            TipoContatto tp;
            switch (tipo)
            {
                case "email":
                    tp = TipoContatto.Email;
                    break;
                case "pec":
                    tp = TipoContatto.EmailPec;
                    break;
                case "cell":
                case "cell.":
                    tp = TipoContatto.Cellulare;
                    break;
                case "fax":
                    tp = TipoContatto.Fax;
                    break;
                case "tel":
                case "tel.":
                    tp = TipoContatto.Telefono;
                    break;
                case "skype":
                    tp = TipoContatto.Skype;
                    break;
                case "web":
                    tp = TipoContatto.Web;
                    break;
                default:
                    tp = TipoContatto.Altro;
                    break;
            }
            Contatti.Add(new ContattoXls() { Riferimento = riferimento.SafeTrim(), Tipo = tp });
        }

        /// <summary>
        /// Expects the code already trimmed and upper-cased; "NP" and "N.P." both give
        /// NudoProprietario, and an empty or unknown code falls back to Proprietario without any
        /// error.
        /// </summary>
        private RuoloIntestatario GetRuolo(string codiceRuolo)
        {
            switch (codiceRuolo)
            {
                case "I":
                    return RuoloIntestatario.Inquilino;
                case "P":
                    return RuoloIntestatario.Proprietario;
                case "P/I":
                    return RuoloIntestatario.ProprietarioInquilino;
                case "U":
                    return RuoloIntestatario.Usufruttuario;
                case "NP":
                case "N.P.":
                    return RuoloIntestatario.NudoProprietario;
                case "L":
                    return RuoloIntestatario.Leasing;
                default:
                    return RuoloIntestatario.Proprietario;
            }
        }
        public int RowNumber { get; set; }
        public string Condominio { get; set; }
        public Dictionary<string, decimal> Millesimi { get; set; }
        public int Codice { get; set; }
        public string CodiceUnita { get; set; }
        public string CodiceCorpo { get; set; }
        public DateTime? Ingresso { get; set; }
        public DateTime? Uscita { get; set; }
        public decimal RuoloPercentuale { get; set; }
        public RuoloIntestatario RuoloTipo { get; set; }
        public decimal Conduzione { get; set; }
        public decimal Proprieta { get; set; }
        public decimal Usufrutto { get; set; }
        public decimal NudaProprieta { get; set; }
        public decimal Saldo { get; set; }
        public string TipologiaSoggetto { get; set; }
        /// <summary>
        /// Recomputed from TipologiaSoggetto on each read: only "V" gives Virtuale, and any other
        /// value, including empty, gives Reale.
        /// </summary>
        public TipoSoggetto TipoSoggettoEnum
        {
            get
            {
                if (TipologiaSoggetto == "V")
                    return TipoSoggetto.Virtuale;
                return TipoSoggetto.Reale;
            }
        }
        public decimal QuotaPossesso { get; set; }
        public string Titolo { get; set; }
        public string Denominazione { get; set; }
        public string Presso { get; set; }
        public string CodiceFiscale { get; set; }
        public string PartitaIva { get; set; }
        public IndirizzoXls Indirizzo { get; set; }
        public IndirizzoXls IndirizzoCorrispondenza { get; set; }
        public List<ContattoXls> Contatti { get; set; }
        public string Note { get; set; }
    }
}
