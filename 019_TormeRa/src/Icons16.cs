/*
 * Exposes every 16-pixel icon as a static read-only property whose getter calls
 * BlankImages.Create(16). Nothing is cached here, so each read calls Create again, and whether two
 * reads share one Bitmap is up to BlankImages.
 */
using System.Drawing;

namespace TormeRa
{
    /// <summary>
    /// The 16x16 icons of the suite. The original image resources are not in the tree: every icon
    /// is a blank (transparent) placeholder of the right size.
    /// </summary>
    public static class Icons16
    {
        /// <summary>
        /// All properties below share this body. A new icon is one more line of the same form with
        /// size 16, and callers must use these exact names, mixed casing included.
        /// </summary>
        public static Bitmap Alert_Giallo => BlankImages.Create(16);
        public static Bitmap Alert_Rosso => BlankImages.Create(16);
        public static Bitmap Alert_Verde => BlankImages.Create(16);
        public static Bitmap Aperto => BlankImages.Create(16);
        public static Bitmap Banca => BlankImages.Create(16);
        public static Bitmap CasaSingola => BlankImages.Create(16);
        public static Bitmap CaseMultiple => BlankImages.Create(16);
        public static Bitmap CheckboxChecked => BlankImages.Create(16);
        public static Bitmap CheckboxGrayed => BlankImages.Create(16);
        public static Bitmap CheckboxUnchecked => BlankImages.Create(16);
        public static Bitmap Chiuso => BlankImages.Create(16);
        public static Bitmap Compila => BlankImages.Create(16);
        public static Bitmap Contatore => BlankImages.Create(16);
        public static Bitmap ContattoGenerico => BlankImages.Create(16);
        public static Bitmap Descrizione => BlankImages.Create(16);
        public static Bitmap Details => BlankImages.Create(16);
        public static Bitmap Dipendente => BlankImages.Create(16);
        public static Bitmap Document => BlankImages.Create(16);
        public static Bitmap DocumentiPostali => BlankImages.Create(16);
        public static Bitmap Duplica => BlankImages.Create(16);
        public static Bitmap Elimina => BlankImages.Create(16);
        public static Bitmap Email => BlankImages.Create(16);
        public static Bitmap EmailEPec => BlankImages.Create(16);
        public static Bitmap EmailNoPec => BlankImages.Create(16);
        public static Bitmap EmailPec => BlankImages.Create(16);
        public static Bitmap Empty => BlankImages.Create(16);
        public static Bitmap Errore => BlankImages.Create(16);
        public static Bitmap Excel => BlankImages.Create(16);
        public static Bitmap Exclamation => BlankImages.Create(16);
        public static Bitmap Fax => BlankImages.Create(16);
        public static Bitmap FilePdf => BlankImages.Create(16);
        public static Bitmap FlagBianca => BlankImages.Create(16);
        public static Bitmap FlagBlue => BlankImages.Create(16);
        public static Bitmap FlagGialla => BlankImages.Create(16);
        public static Bitmap FlagRossa => BlankImages.Create(16);
        public static Bitmap FlagScacchi => BlankImages.Create(16);
        public static Bitmap FlagVerde => BlankImages.Create(16);
        public static Bitmap Formula => BlankImages.Create(16);
        public static Bitmap Informazione => BlankImages.Create(16);
        public static Bitmap Ingresso => BlankImages.Create(16);
        public static Bitmap MobilePhone => BlankImages.Create(16);
        public static Bitmap Modifica => BlankImages.Create(16);
        public static Bitmap Next => BlankImages.Create(16);
        public static Bitmap NuovoIngresso => BlankImages.Create(16);
        public static Bitmap Ok => BlankImages.Create(16);
        public static Bitmap PedoneRosso => BlankImages.Create(16);
        public static Bitmap PedoneVerde => BlankImages.Create(16);
        public static Bitmap PieChart => BlankImages.Create(16);
        public static Bitmap PieChartCalendar => BlankImages.Create(16);
        public static Bitmap Print => BlankImages.Create(16);
        public static Bitmap Rata => BlankImages.Create(16);
        public static Bitmap Salva => BlankImages.Create(16);
        public static Bitmap Selected => BlankImages.Create(16);
        public static Bitmap Skype => BlankImages.Create(16);
        public static Bitmap Toolbox => BlankImages.Create(16);
        public static Bitmap Uscita => BlankImages.Create(16);
        public static Bitmap Warning => BlankImages.Create(16);
        public static Bitmap WebDisabled => BlankImages.Create(16);
        public static Bitmap WebEnabled => BlankImages.Create(16);
        public static Bitmap Www => BlankImages.Create(16);
        /// <summary>
        /// From here on the names are lower case with underscores. They stay as written, since
        /// callers reach each icon by this identifier.
        /// </summary>
        public static Bitmap add_button => BlankImages.Create(16);
        public static Bitmap application => BlankImages.Create(16);
        public static Bitmap autocertificazione => BlankImages.Create(16);
        public static Bitmap cancel => BlankImages.Create(16);
        public static Bitmap computer => BlankImages.Create(16);
        public static Bitmap comunicazioni => BlankImages.Create(16);
        public static Bitmap delete => BlankImages.Create(16);
        public static Bitmap error2 => BlankImages.Create(16);
        public static Bitmap folder => BlankImages.Create(16);
        public static Bitmap folder_open => BlankImages.Create(16);
        public static Bitmap intervento => BlankImages.Create(16);
        public static Bitmap intervento_gestisci => BlankImages.Create(16);
        public static Bitmap intervento_personale => BlankImages.Create(16);
        public static Bitmap intervento_privato => BlankImages.Create(16);
        public static Bitmap intervento_pubblico => BlankImages.Create(16);
        public static Bitmap mail_info => BlankImages.Create(16);
        public static Bitmap mail_info_disabled => BlankImages.Create(16);
        public static Bitmap mail_user => BlankImages.Create(16);
        public static Bitmap mobypay16 => BlankImages.Create(16);
        public static Bitmap mobypay_green16 => BlankImages.Create(16);
        public static Bitmap mobypay_red16 => BlankImages.Create(16);
        public static Bitmap mobypay_yellow16 => BlankImages.Create(16);
        public static Bitmap movimento_cbi_entrata => BlankImages.Create(16);
        public static Bitmap movimento_cbi_saldo => BlankImages.Create(16);
        public static Bitmap movimento_cbi_uscita => BlankImages.Create(16);
        public static Bitmap print_save => BlankImages.Create(16);
        public static Bitmap print_share => BlankImages.Create(16);
        public static Bitmap refresh => BlankImages.Create(16);
        public static Bitmap reload_rotate => BlankImages.Create(16);
        public static Bitmap reset_layout => BlankImages.Create(16);
        public static Bitmap residente_no => BlankImages.Create(16);
        public static Bitmap residente_si => BlankImages.Create(16);
        public static Bitmap riconciliazione_errore => BlankImages.Create(16);
        public static Bitmap riconciliazione_nessuna => BlankImages.Create(16);
        public static Bitmap riconciliazione_ok => BlankImages.Create(16);
        public static Bitmap riconciliazione_sospesa => BlankImages.Create(16);
        public static Bitmap riconciliazione_warning => BlankImages.Create(16);
        public static Bitmap scadenza => BlankImages.Create(16);
        public static Bitmap secure_alert => BlankImages.Create(16);
        public static Bitmap select_all => BlankImages.Create(16);
        public static Bitmap select_invert => BlankImages.Create(16);
        public static Bitmap select_none => BlankImages.Create(16);
        public static Bitmap sort2 => BlankImages.Create(16);
        public static Bitmap transport_customer => BlankImages.Create(16);
    }
}
