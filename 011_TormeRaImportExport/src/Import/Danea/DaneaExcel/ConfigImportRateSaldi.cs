/*
 * Holds the settings for importing opening balances and instalment amounts from a worksheet: the
 * file path, the first data row, 1-based column numbers, and a switch for each part. Every setter
 * goes through Observable.SetProperty with its property name, so bound views can be notified.
 * ExcelImportRateSaldi reads these values once per row.
 */
using TormeRa.Common.Extensions;
using TormeRa.Common;

namespace TormeRa.ImportExport.Import.Danea.DaneaExcel
{
    public class ConfigImportRateSaldi : Observable
    {
        string _file;
        public string File { get { return _file; } set { SetProperty(ref _file, value, "File"); } }

        /// <summary>
        /// Rows above this one are skipped; data rows start at row 8 by default.
        /// </summary>
        int _primaRigaProspetti;
        public int PrimaRigaProspetti { get { return _primaRigaProspetti; } set { SetProperty(ref _primaRigaProspetti, value, "PrimaRigaProspetti"); } }

        bool _importaSaldi;
        public bool ImportaSaldi { get { return _importaSaldi; } set { SetProperty(ref _importaSaldi, value, "ImportaSaldi"); } }

        /// <summary>
        /// When true the sheet balance is negated before it is stored, for example 150 becomes
        /// -150.
        /// </summary>
        bool _invertiSaldo;
        public bool InvertiSaldo { get { return _invertiSaldo; } set { SetProperty(ref _invertiSaldo, value, "InvertiSaldo"); } }

        int _colonnaSaldo;
        public int ColonnaSaldo { get { return _colonnaSaldo; } set { SetProperty(ref _colonnaSaldo, value, "ColonnaSaldo"); } }

        bool _importaRate;
        public bool ImportaRate { get { return _importaRate; } set { SetProperty(ref _importaRate, value, "ImportaRate"); } }

        /// <summary>
        /// With ColonnaUltimaRata this bounds an inclusive range in which column k fills instalment
        /// k - ColonnaPrimaRata + 1; both default to 7, which imports instalment 1 only.
        /// </summary>
        int _colonnaPrimaRata;
        public int ColonnaPrimaRata { get { return _colonnaPrimaRata; } set { SetProperty(ref _colonnaPrimaRata, value, "ColonnaPrimaRata"); } }

        int _colonnaUltimaRata;
        public int ColonnaUltimaRata { get { return _colonnaUltimaRata; } set { SetProperty(ref _colonnaUltimaRata, value, "ColonnaUltimaRata"); } }

        int _colonnaCodiceUnita;
        public int ColonnaCodiceUnita { get { return _colonnaCodiceUnita; } set { SetProperty(ref _colonnaCodiceUnita, value, "ColonnaCodiceUnita"); } }

        int _colonnaSoggetto;
        public int ColonnaSoggetto { get { return _colonnaSoggetto; } set { SetProperty(ref _colonnaSoggetto, value, "ColonnaSoggetto"); } }

        /// <summary>
        /// ImportaSaldi is left false, so by default only instalments are imported.
        /// </summary>
        public ConfigImportRateSaldi()
        {
            PrimaRigaProspetti = 8;
            ColonnaSaldo = 5;
            InvertiSaldo = true;
            ImportaRate = true;
            ColonnaPrimaRata = 7;
            ColonnaUltimaRata = 7;
            ColonnaSoggetto = 1;
            ColonnaCodiceUnita = 2;
        }
    }
}
