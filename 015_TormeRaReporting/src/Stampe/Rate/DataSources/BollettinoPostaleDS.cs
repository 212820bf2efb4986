/*
 * Holds the fields of one postal payment slip and spells amounts in Italian words. The constructor
 * rounds the amount to two decimals and stores its uppercase spelling via EurToLet. NumToLet pads
 * the integer part into seven three-digit groups, spells each with RisolviTerzina and appends the
 * scale word from GrpToParola. EurToLet appends the cents as "/NN". The overloads taking a format
 * only change letter case.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.PdfGenerators;

namespace TormeRa.Reporting.Stampe.Rate.DataSources {
    public class BollettinoPostaleDS {

        public BollettinoPostaleDS(Soggetto s, string intestazioneConto, decimal importo, string causale, string numeroConto, string barcodeValue) {
            this.Soggetto = s;
            this.IntestazioneConto = intestazioneConto;
            this.Importo = importo;
            this.Causale = causale;
            this.NumeroConto = numeroConto;
            // Rounding first matters because EurToLet throws NotSupportedException when more than
            // two decimals remain.
            this.ImportoLettere = EurToLet(Math.Round(importo, 2), EnumNumToLetFormat.Maiuscolo);
            this.BarcodeValue = barcodeValue;
        }

        public Soggetto Soggetto { get; set; }
        public string IntestazioneConto { get; set; }
        public string NumeroConto { get; set; }
        public decimal Importo { get; set; }
        public string ImportoLettere { get; set; }
        public string Causale { get; set; }
        public string BarcodeValue { get; set; }

        public static string NumToLet(decimal numero) {
            string s = "";
            string snum = numero.ToString("G21");
            
            // An exponent in the formatted string means the value can't be split into digit
            // groups, so conversion stops with OverflowException.
            var p = snum.IndexOf("E");
            if (p != -1) {
                throw new OverflowException("Numero troppo lungo per essere convertito");
            }

            var decimali = decimal.Subtract(numero, decimal.Truncate(numero));

            // Integer and fractional digits are spelled as two separate whole numbers joined by "
            // e "; Substring(2) skips the leading zero and separator.
            if (decimali > 0) { //ci sono decimali
                snum = decimali.ToString().Substring(2);
                s = NumToLet(decimal.Truncate(numero)) + " e " + NumToLet((decimal.Parse(snum)));
            } else if (numero == 0) {
                s = "zero";
            } else {

                // Padding to 21 digits gives exactly seven groups, read from the largest scale
                // down, with i running 1 to 7 as the GrpToParola index.
                snum = snum.PadLeft(21, '0');

                byte i = 0;

                for (p = 0; p <= 18; p += 3) {

                    string tempString;
                    i++; //aumenta il numero di triplette

                    tempString = snum.Substring(p, 3);

                    // Zero groups add nothing; a group equal to 1 relies on the singular scale
                    // word, e.g. 1000 gives "Mille" while 2000 gives "Due" + "mila".
                    if (int.Parse(tempString) > 0) {
                        s = s + RisolviTerzina(tempString) + GrpToParola(i, (int.Parse(tempString) == 1));
                    }

                }//fine ciclo

            }
            return s;
        }

        /// <summary>
        /// A format value not handled by the switch returns an empty string.
        /// </summary>
        public static string NumToLet(decimal numero, EnumNumToLetFormat outputFormat) {
            string str1 = "";
            switch (outputFormat) {
                case EnumNumToLetFormat.Maiuscolo:
                    return NumToLet(numero).ToUpper();
                case EnumNumToLetFormat.Capitalizzato:
                    return ToProper(NumToLet(numero));
                case EnumNumToLetFormat.Minuscolo:
                    return NumToLet(numero).ToLower();
            }
            return str1;
        }

        public static string EurToLet(decimal numero) {
            string str1 = "";
            string str2 = numero.ToString("F");

            int index = str2.IndexOf("E");
            if (index != -1) {
                throw new OverflowException("Numero troppo lungo per essere convertito");
            }

            var decimali = decimal.Subtract(numero, decimal.Truncate(numero));
            if (decimali <= 0) {
                // Whole amounts always end in "/00", e.g. 12 becomes "Dodici/00".
                return NumToLet(decimal.Truncate(numero)) + "/00";

            } else {
                str2 = decimali.ToString().Substring(2);

                //NOTIFICO ERRORE SE I DECIMALI SONO PIU' DI DUE
                if (str2.Length > 2) {
                    throw new NotSupportedException("I decimali non possono essere più di due");
                }

                //SE CI SONO -SOLO- DECIMALI (inferiori a 10) AGGIUNGO ZERO ALLA CIFRA
                str2 = str2.PadRight(2, '0');

                str1 = NumToLet(decimal.Truncate(numero)) + "/" + str2;
                return str1;
            }
        }

        public static string EurToLet(decimal numero, EnumNumToLetFormat outputFormat) {
            string OutputString = "";
            switch (outputFormat) {
                case EnumNumToLetFormat.Maiuscolo:
                    return EurToLet(numero).ToUpper();
                case EnumNumToLetFormat.Capitalizzato:
                    return ToProper(EurToLet(numero));
                case EnumNumToLetFormat.Minuscolo:
                    return EurToLet(numero).ToLower();
            }
            return OutputString;
        }

        /// <summary>
        /// Capitalises only the first letter and lowercases the rest; the input must be non-empty,
        /// since Substring(0, 1) throws on an empty string.
        /// </summary>
        private static string ToProper(string stringa) {
            return stringa.Substring(0, 1).ToUpper() + stringa.Substring(1).ToLower();
        }

        /// <summary>
        /// Spells one three-digit group, capitalised so that groups joined together each start with
        /// a capital. A group of exactly 1 returns empty because the scale word already says "one".
        /// </summary>
        private static string RisolviTerzina(string cifre) {

            if (int.Parse(cifre) == 1) {
                return "";
            }

            byte cento = byte.Parse(cifre.Substring(0, 1));
            byte decine = byte.Parse(cifre.Substring(1, 1));
            byte unita = byte.Parse(cifre.Substring(2, 1));

            string stringa = "";

            string parolaTemp = "cento";

            if (cento == 1) {
                stringa = parolaTemp;
            }

            if (cento > 1) {
                stringa = NumToParola(cento) + parolaTemp;
            }

            parolaTemp = NumToParola((byte)(decine * 10));

            // Italian drops the tens' final vowel before "uno" and "otto": 21 gives "vent" + "uno"
            // = "ventuno", 28 gives "ventotto".
            if ((decine > 1) && ((unita == 1) || (unita == 8))) {
                stringa = stringa + parolaTemp.Substring(0, parolaTemp.Length - 1);
            } else if ((decine > 1) && (unita > 1)) {
                stringa += parolaTemp;
            } else if ((decine > 0)) {
                stringa += NumToParola((byte)((decine * 10) + unita));
                unita = 0;
            }

            if (unita > 0) {
                stringa += NumToParola(unita);
            }

            return ToProper(stringa);

        }

        /// <summary>
        /// Values above 19 are expected to be exact tens and index the tens table; 0 returns an
        /// empty string.
        /// </summary>
        private static string NumToParola(byte cifra) {

            if (cifra > 19) {
                return (new[] { "venti", "trenta", "quaranta", "cinquanta", "sessanta", "settanta", "ottanta", "novanta" })[(cifra / 10) - 2];
            } else {
                return (new[] { "", "uno", "due", "tre", "quattro", "cinque", "sei", "sette", "otto", "nove", "dieci", "undici", "dodici", "tredici", "quattordici", "quindici", "sedici", "diciassette", "diciotto", "diciannove" })[cifra];
            }
        }

        /// <summary>
        /// grp runs from 1 for the largest scale to 7 for units; uno picks the singular form, which
        /// already includes the word for one.
        /// </summary>
        private static string GrpToParola(byte grp, bool uno) {
            if (uno) {
                return (new[] { "Unmiliardodimiliardi", "Unmilionedimiliardi", "Millemiliardi", "Unmiliardo", "Unmilione", "Mille", "Uno" })[grp - 1];
            } else {
                return (new[] { "miliardidimiliardi", "milionidimiliardi", "milamiliardi", "miliardi", "milioni", "mila", "" })[grp - 1];
            }
        }

    }
}
