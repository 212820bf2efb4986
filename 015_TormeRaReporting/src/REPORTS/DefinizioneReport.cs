/*
 * Defines a fixed set of report identifiers, each wrapping a folder-relative path, with no
 * extension, under which a layout file is looked up. The instances are static readonly fields, and
 * the private setter means the path set by the constructor cannot be changed from outside.
 * ReportLayoutUtils joins TipoModello with its REPORTS folder and a ".REPX" suffix to find the
 * file.
 */
namespace TormeRa.Reporting.REPORTS
{
    /// <summary>
    /// ATTENZIONE, non cambiare il nome dell'istanza, finisce ovunque nel DB e non si riesce ad aggiornare..
    /// </summary>
    public class DefinizioneReport
    {
        /// <summary>
        /// Takes the path relative to the REPORTS folder, with backslash separators; it is not
        /// checked, so null or empty is stored as given.
        /// </summary>
        public DefinizioneReport(string tipoModello)
        {
            TipoModello = tipoModello;
        }

        /// <summary>
        /// GetModello appends an optional "2" and then ".REPX", so BUSTE\ETICHETTE becomes
        /// BUSTE\ETICHETTE.REPX or BUSTE\ETICHETTE2.REPX.
        /// </summary>
        public string TipoModello { get; private set; }

        #region "Moduli Arrivo causale e Etichette"

        /// <summary>
        /// The "2" variant is chosen in GetModello by a global setting and applies to every
        /// definition, not only this one.
        /// </summary>
        public static readonly DefinizioneReport ETICHETTE = new DefinizioneReport(@"BUSTE\ETICHETTE");
        #endregion



        public static readonly DefinizioneReport DISTINTA_GESTIONE_INCASSI = new DefinizioneReport(@"DISTINTA\GESTIONE_INCASSI");

        #region "BilancioPreventivoConsuntivo"
        /// <summary>
        /// The "_v1" suffix is part of the name, so the file on disk must carry it too.
        /// </summary>
        public static readonly DefinizioneReport COMPARAZONE_PREVENTIVO_CONSUNTIVO = new DefinizioneReport(@"PREVENTIVI_CONSUNTIVI\COMPARAZONE_PREVENTIVO_CONSUNTIVO_v1");

        public static readonly DefinizioneReport BOLLETTINO_DUE_COPIE = new DefinizioneReport(@"BOLLETTINI\BOLLETTINO_DUE_COPIE");

        public static readonly DefinizioneReport BOLLETTINO_TRE_COPIE = new DefinizioneReport(@"BOLLETTINI\BOLLETTINO_TRE_COPIE");
        #endregion

        #region "Consuntivo"

        /// <summary>
        /// The Consuntivo entries share one subfolder, one level deeper than the other definitions.
        /// </summary>
        public static readonly DefinizioneReport CONSUNTIVO_DETTAGLIO_SPESE = new DefinizioneReport(@"PREVENTIVI_CONSUNTIVI\CONSUNTIVO\DETTAGLIO_SPESE");
        public static readonly DefinizioneReport CONSUNTIVO_STATO_PATRIMONIALE = new DefinizioneReport(@"PREVENTIVI_CONSUNTIVI\CONSUNTIVO\STATO_PATRIMONIALE_v1");
        public static readonly DefinizioneReport CONSUNTIVO_RIEPILOGO = new DefinizioneReport(@"PREVENTIVI_CONSUNTIVI\CONSUNTIVO\RIEPILOGO");

        public static readonly DefinizioneReport CONSUNTIVO_RIEPILOGO_TABELLA = new DefinizioneReport(@"PREVENTIVI_CONSUNTIVI\CONSUNTIVO\RIEPILOGOTABELLA");
        /// <summary>
        /// Appending ".REPX" gives the DETTAGLIO_SPESE_TABELLA.REPX file in the
        /// CONSUNTIVO folder.
        /// </summary>
        public static readonly DefinizioneReport CONSUNTIVO_DETTAGLIO_SPESE_TABELLA = new DefinizioneReport(@"PREVENTIVI_CONSUNTIVI\CONSUNTIVO\DETTAGLIO_SPESE_TABELLA");

        #endregion

    }
}
