/*
 * Maps rows of the t_names_flat table onto XPO objects. Each object holds an integer key,
 * ID_UNITA, a short string Interno and two single integer slots. It also holds 28 numbered integer
 * slots in three groups (20 Comp, 6 Usufr, 2 Nudo), a decimal beside each numbered slot, and four
 * further strings. The three Has* properties treat 0 as an empty slot and report whether any slot
 * of their group is filled. Slot numbers in property names do not follow the column codes in the
 * Persistent attributes, so only the attribute decides which column a property reads.
 */
using DevExpress.Spreadsheet;
using DevExpress.Xpo;
using System.Linq;

namespace TormeRa.ImportExport.Pigc {
    /// <summary>
    /// XPLiteObject adds no optimistic-lock or deferred-deletion column, so the table needs only
    /// the columns mapped below, and deletes through XPO remove the row.
    /// </summary>
    [Persistent("t_names_flat")]
    public class PIGC_Unita : XPLiteObject {

        public PIGC_Unita(Session session) : base(session) { }

        /// <summary>
        /// Copies the 20 Comp values into a new array on each read and returns true once any is
        /// nonzero; Proprietario and Inquilino are not part of the check. Example: Comp01 to Comp19
        /// all 0 and Comp20 = 57 gives true; all 20 at 0 gives false. A negative value also counts
        /// as filled. With no setter, XPO does not map this property to a column.
        /// </summary>
        public bool HasCompreoprietari => new int[] { Comp01, Comp02, Comp03, Comp04, Comp05, Comp06, Comp07, Comp08, Comp09, Comp10, Comp11, Comp12, Comp13, Comp14, Comp15, Comp16, Comp17, Comp18, Comp19, Comp20 }.Any(x => x != 0);
        /// <summary>
        /// Same test over the six Usufr slots only: all six at 0 gives false, while Usufr04 = 12
        /// with the rest 0 gives true. Comp and Nudo values never affect it.
        /// </summary>
        public bool HasUsufruttuari => new int[] { Usufr01, Usufr02, Usufr03, Usufr04, Usufr05, Usufr06 }.Any(x => x != 0);
        /// <summary>
        /// Checks only Nudo01 and Nudo02 and is true when either is nonzero, e.g. Nudo01 = 0 and
        /// Nudo02 = 3 gives true.
        /// </summary>
        public bool HasNudiProprietari => new int[] { Nudo01, Nudo02 }.Any(x => x != 0);
        private int fID;
        /// <summary>
        /// Key without AutoGenerate: XPO will not assign ID, so a new unit must get it set before
        /// saving.
        /// </summary>
        [Key]
        public int ID {
            get { return fID; }
            set { SetPropertyValue(nameof(ID), ref fID, value); }
        }

        private int fID_UNITA;
        /// <summary>
        /// No Persistent attribute, so XPO reads the column named ID_UNITA. It is a plain int, so
        /// nothing here checks it against another table or loads a related object.
        /// </summary>
        public int ID_UNITA {
            get { return fID_UNITA; }
            set { SetPropertyValue(nameof(ID_UNITA), ref fID_UNITA, value); }
        }

        private string fInterno;
        /// <summary>
        /// Size(9) sets the column length used when XPO builds the schema; the setter itself
        /// neither trims nor rejects a longer string.
        /// </summary>
        [Size(9), Persistent("INQA")]
        public string Interno {
            get { return fInterno; }
            set { SetPropertyValue(nameof(Interno), ref fInterno, value); }
        }

        private int fProprietario;
        /// <summary>
        /// Proprietario (UI01_01) and Inquilino (UI01_02) are single slots. They have no matching
        /// decimal property and are outside all three Has* checks.
        /// </summary>
        [Persistent("UI01_01")]
        public int Proprietario {
            get { return fProprietario; }
            set { SetPropertyValue(nameof(Proprietario), ref fProprietario, value); }
        }

        private int fInquilino;
        [Persistent("UI01_02")]
        public int Inquilino {
            get { return fInquilino; }
            set { SetPropertyValue(nameof(Inquilino), ref fInquilino, value); }
        }

        private int fComp01;
        /// <summary>
        /// Comp01 to Comp10 map in order to UI01_03 to UI01_12, the codes right after Inquilino's
        /// UI01_02.
        /// </summary>
        [Persistent("UI01_03")]
        public int Comp01 {
            get { return fComp01; }
            set { SetPropertyValue(nameof(Comp01), ref fComp01, value); }
        }

        private int fComp02;
        [Persistent("UI01_04")]
        public int Comp02 {
            get { return fComp02; }
            set { SetPropertyValue(nameof(Comp02), ref fComp02, value); }
        }

        private int fComp03;
        [Persistent("UI01_05")]
        public int Comp03 {
            get { return fComp03; }
            set { SetPropertyValue(nameof(Comp03), ref fComp03, value); }
        }

        private int fComp04;
        [Persistent("UI01_06")]
        public int Comp04 {
            get { return fComp04; }
            set { SetPropertyValue(nameof(Comp04), ref fComp04, value); }
        }

        private int fComp05;
        [Persistent("UI01_07")]
        public int Comp05 {
            get { return fComp05; }
            set { SetPropertyValue(nameof(Comp05), ref fComp05, value); }
        }

        private int fComp06;
        [Persistent("UI01_08")]
        public int Comp06 {
            get { return fComp06; }
            set { SetPropertyValue(nameof(Comp06), ref fComp06, value); }
        }

        private int fComp07;
        [Persistent("UI01_09")]
        public int Comp07 {
            get { return fComp07; }
            set { SetPropertyValue(nameof(Comp07), ref fComp07, value); }
        }

        private int fComp08;
        [Persistent("UI01_10")]
        public int Comp08 {
            get { return fComp08; }
            set { SetPropertyValue(nameof(Comp08), ref fComp08, value); }
        }

        private int fComp09;
        [Persistent("UI01_11")]
        public int Comp09 {
            get { return fComp09; }
            set { SetPropertyValue(nameof(Comp09), ref fComp09, value); }
        }

        private int fComp10;
        [Persistent("UI01_12")]
        public int Comp10 {
            get { return fComp10; }
            set { SetPropertyValue(nameof(Comp10), ref fComp10, value); }
        }

        private int fComp11;
        /// <summary>
        /// From Comp11 the columns switch to the UI01N_ series: Comp11 to Comp20 are UI01N_01 to
        /// UI01N_10. Comp11 therefore does not continue at UI01_13, which belongs to Usufr01.
        /// </summary>
        [Persistent("UI01N_01")]
        public int Comp11 {
            get { return fComp11; }
            set { SetPropertyValue(nameof(Comp11), ref fComp11, value); }
        }

        private int fComp12;
        [Persistent("UI01N_02")]
        public int Comp12 {
            get { return fComp12; }
            set { SetPropertyValue(nameof(Comp12), ref fComp12, value); }
        }

        private int fComp13;
        [Persistent("UI01N_03")]
        public int Comp13 {
            get { return fComp13; }
            set { SetPropertyValue(nameof(Comp13), ref fComp13, value); }
        }

        private int fComp14;
        [Persistent("UI01N_04")]
        public int Comp14 {
            get { return fComp14; }
            set { SetPropertyValue(nameof(Comp14), ref fComp14, value); }
        }

        private int fComp15;
        [Persistent("UI01N_05")]
        public int Comp15 {
            get { return fComp15; }
            set { SetPropertyValue(nameof(Comp15), ref fComp15, value); }
        }

        private int fComp16;
        [Persistent("UI01N_06")]
        public int Comp16 {
            get { return fComp16; }
            set { SetPropertyValue(nameof(Comp16), ref fComp16, value); }
        }

        private int fComp17;
        [Persistent("UI01N_07")]
        public int Comp17 {
            get { return fComp17; }
            set { SetPropertyValue(nameof(Comp17), ref fComp17, value); }
        }

        private int fComp18;
        [Persistent("UI01N_08")]
        public int Comp18 {
            get { return fComp18; }
            set { SetPropertyValue(nameof(Comp18), ref fComp18, value); }
        }

        private int fComp19;
        [Persistent("UI01N_09")]
        public int Comp19 {
            get { return fComp19; }
            set { SetPropertyValue(nameof(Comp19), ref fComp19, value); }
        }

        private int fComp20;
        [Persistent("UI01N_10")]
        public int Comp20 {
            get { return fComp20; }
            set { SetPropertyValue(nameof(Comp20), ref fComp20, value); }
        }

        private int fUsufr01;
        /// <summary>
        /// Usufr01 takes UI01_13, but Usufr02 jumps to UI01_24 and Usufr03 to Usufr06 take UI01_27
        /// to UI01_30. Adding or moving a slot means checking these codes one by one.
        /// </summary>
        [Persistent("UI01_13")]
        public int Usufr01 {
            get { return fUsufr01; }
            set { SetPropertyValue(nameof(Usufr01), ref fUsufr01, value); }
        }

        private int fUsufr02;
        [Persistent("UI01_24")]
        public int Usufr02 {
            get { return fUsufr02; }
            set { SetPropertyValue(nameof(Usufr02), ref fUsufr02, value); }
        }

        private int fUsufr03;
        [Persistent("UI01_27")]
        public int Usufr03 {
            get { return fUsufr03; }
            set { SetPropertyValue(nameof(Usufr03), ref fUsufr03, value); }
        }

        private int fUsufr04;
        [Persistent("UI01_28")]
        public int Usufr04 {
            get { return fUsufr04; }
            set { SetPropertyValue(nameof(Usufr04), ref fUsufr04, value); }
        }

        private int fUsufr05;
        [Persistent("UI01_29")]
        public int Usufr05 {
            get { return fUsufr05; }
            set { SetPropertyValue(nameof(Usufr05), ref fUsufr05, value); }
        }

        private int fUsufr06;
        [Persistent("UI01_30")]
        public int Usufr06 {
            get { return fUsufr06; }
            set { SetPropertyValue(nameof(Usufr06), ref fUsufr06, value); }
        }

        private int fNudo01;
        /// <summary>
        /// Nudo01 and Nudo02 use UI01_25 and UI01_26, which fall between Usufr02's UI01_24 and
        /// Usufr03's UI01_27 even though the properties are declared after all Usufr slots.
        /// </summary>
        [Persistent("UI01_25")]
        public int Nudo01 {
            get { return fNudo01; }
            set { SetPropertyValue(nameof(Nudo01), ref fNudo01, value); }
        }

        private int fNudo02;
        [Persistent("UI01_26")]
        public int Nudo02 {
            get { return fNudo02; }
            set { SetPropertyValue(nameof(Nudo02), ref fNudo02, value); }
        }

        /// <summary>
        /// Comp01Perc to Comp20Perc map in order to UI07_01 to UI07_20, one continuous run unlike
        /// the Comp slots. Nothing in the class ties a Perc value to its slot or checks that the
        /// values add up to any total; the pairing is by name only. Unset values read as 0.
        /// </summary>
        private decimal fComp01Perc;
        [Persistent("UI07_01")]
        public decimal Comp01Perc {
            get { return fComp01Perc; }
            set { SetPropertyValue(nameof(Comp01Perc), ref fComp01Perc, value); }
        }

        private decimal fComp02Perc;
        [Persistent("UI07_02")]
        public decimal Comp02Perc {
            get { return fComp02Perc; }
            set { SetPropertyValue(nameof(Comp02Perc), ref fComp02Perc, value); }
        }

        private decimal fComp03Perc;
        [Persistent("UI07_03")]
        public decimal Comp03Perc {
            get { return fComp03Perc; }
            set { SetPropertyValue(nameof(Comp03Perc), ref fComp03Perc, value); }
        }

        private decimal fComp04Perc;
        [Persistent("UI07_04")]
        public decimal Comp04Perc {
            get { return fComp04Perc; }
            set { SetPropertyValue(nameof(Comp04Perc), ref fComp04Perc, value); }
        }

        private decimal fComp05Perc;
        [Persistent("UI07_05")]
        public decimal Comp05Perc {
            get { return fComp05Perc; }
            set { SetPropertyValue(nameof(Comp05Perc), ref fComp05Perc, value); }
        }

        private decimal fComp06Perc;
        [Persistent("UI07_06")]
        public decimal Comp06Perc {
            get { return fComp06Perc; }
            set { SetPropertyValue(nameof(Comp06Perc), ref fComp06Perc, value); }
        }

        private decimal fComp07Perc;
        [Persistent("UI07_07")]
        public decimal Comp07Perc {
            get { return fComp07Perc; }
            set { SetPropertyValue(nameof(Comp07Perc), ref fComp07Perc, value); }
        }

        private decimal fComp08Perc;
        [Persistent("UI07_08")]
        public decimal Comp08Perc {
            get { return fComp08Perc; }
            set { SetPropertyValue(nameof(Comp08Perc), ref fComp08Perc, value); }
        }

        private decimal fComp09Perc;
        [Persistent("UI07_09")]
        public decimal Comp09Perc {
            get { return fComp09Perc; }
            set { SetPropertyValue(nameof(Comp09Perc), ref fComp09Perc, value); }
        }

        private decimal fComp10Perc;
        [Persistent("UI07_10")]
        public decimal Comp10Perc {
            get { return fComp10Perc; }
            set { SetPropertyValue(nameof(Comp10Perc), ref fComp10Perc, value); }
        }

        private decimal fComp11Perc;
        [Persistent("UI07_11")]
        public decimal Comp11Perc {
            get { return fComp11Perc; }
            set { SetPropertyValue(nameof(Comp11Perc), ref fComp11Perc, value); }
        }

        private decimal fComp12Perc;
        [Persistent("UI07_12")]
        public decimal Comp12Perc {
            get { return fComp12Perc; }
            set { SetPropertyValue(nameof(Comp12Perc), ref fComp12Perc, value); }
        }

        private decimal fComp13Perc;
        [Persistent("UI07_13")]
        public decimal Comp13Perc {
            get { return fComp13Perc; }
            set { SetPropertyValue(nameof(Comp13Perc), ref fComp13Perc, value); }
        }

        private decimal fComp14Perc;
        [Persistent("UI07_14")]
        public decimal Comp14Perc {
            get { return fComp14Perc; }
            set { SetPropertyValue(nameof(Comp14Perc), ref fComp14Perc, value); }
        }

        private decimal fComp15Perc;
        [Persistent("UI07_15")]
        public decimal Comp15Perc {
            get { return fComp15Perc; }
            set { SetPropertyValue(nameof(Comp15Perc), ref fComp15Perc, value); }
        }

        private decimal fComp16Perc;
        [Persistent("UI07_16")]
        public decimal Comp16Perc {
            get { return fComp16Perc; }
            set { SetPropertyValue(nameof(Comp16Perc), ref fComp16Perc, value); }
        }

        private decimal fComp17Perc;
        [Persistent("UI07_17")]
        public decimal Comp17Perc {
            get { return fComp17Perc; }
            set { SetPropertyValue(nameof(Comp17Perc), ref fComp17Perc, value); }
        }

        private decimal fComp18Perc;
        [Persistent("UI07_18")]
        public decimal Comp18Perc {
            get { return fComp18Perc; }
            set { SetPropertyValue(nameof(Comp18Perc), ref fComp18Perc, value); }
        }

        private decimal fComp19Perc;
        [Persistent("UI07_19")]
        public decimal Comp19Perc {
            get { return fComp19Perc; }
            set { SetPropertyValue(nameof(Comp19Perc), ref fComp19Perc, value); }
        }

        private decimal fComp20Perc;
        [Persistent("UI07_20")]
        public decimal Comp20Perc {
            get { return fComp20Perc; }
            set { SetPropertyValue(nameof(Comp20Perc), ref fComp20Perc, value); }
        }

        /// <summary>
        /// Usufr01Perc and Usufr02Perc follow on at UI07_21 and UI07_22, but Usufr03Perc to
        /// Usufr06Perc are UI07_25 to UI07_28. UI07_23 and UI07_24 are used by the Nudo decimals
        /// below.
        /// </summary>
        private decimal fUsufr01Perc;
        [Persistent("UI07_21")]
        public decimal Usufr01Perc {
            get { return fUsufr01Perc; }
            set { SetPropertyValue(nameof(Usufr01Perc), ref fUsufr01Perc, value); }
        }

        private decimal fUsufr02Perc;
        [Persistent("UI07_22")]
        public decimal Usufr02Perc {
            get { return fUsufr02Perc; }
            set { SetPropertyValue(nameof(Usufr02Perc), ref fUsufr02Perc, value); }
        }

        private decimal fUsufr03Perc;
        [Persistent("UI07_25")]
        public decimal Usufr03Perc {
            get { return fUsufr03Perc; }
            set { SetPropertyValue(nameof(Usufr03Perc), ref fUsufr03Perc, value); }
        }

        private decimal fUsufr04Perc;
        [Persistent("UI07_26")]
        public decimal Usufr04Perc {
            get { return fUsufr04Perc; }
            set { SetPropertyValue(nameof(Usufr04Perc), ref fUsufr04Perc, value); }
        }

        private decimal fUsufr05Perc;
        [Persistent("UI07_27")]
        public decimal Usufr05Perc {
            get { return fUsufr05Perc; }
            set { SetPropertyValue(nameof(Usufr05Perc), ref fUsufr05Perc, value); }
        }

        private decimal fUsufr06Perc;
        [Persistent("UI07_28")]
        public decimal Usufr06Perc {
            get { return fUsufr06Perc; }
            set { SetPropertyValue(nameof(Usufr06Perc), ref fUsufr06Perc, value); }
        }

        /// <summary>
        /// Nudo01Perc and Nudo02Perc take UI07_23 and UI07_24, between Usufr02Perc and Usufr03Perc
        /// in column order though declared last.
        /// </summary>
        private decimal fNudo01Perc;
        [Persistent("UI07_23")]
        public decimal Nudo01Perc {
            get { return fNudo01Perc; }
            set { SetPropertyValue(nameof(Nudo01Perc), ref fNudo01Perc, value); }
        }

        private decimal fNudo02Perc;
        [Persistent("UI07_24")]
        public decimal Nudo02Perc {
            get { return fNudo02Perc; }
            set { SetPropertyValue(nameof(Nudo02Perc), ref fNudo02Perc, value); }
        }

        private string fFolgioUI20;
        /// <summary>
        /// These four strings map to UI20, UI21, UI22 and UI24 with no Size attribute, so they get
        /// XPO's default string length when the schema is built. No property here maps UI23.
        /// </summary>
        [Persistent("UI20")]
        public string FolgioUI20 {
            get { return fFolgioUI20; }
            set { SetPropertyValue(nameof(FolgioUI20), ref fFolgioUI20, value); }
        }

        private string fMappUI21;
        [Persistent("UI21")]
        public string MappUI21 {
            get { return fMappUI21; }
            set { SetPropertyValue(nameof(MappUI21), ref fMappUI21, value); }
        }

        private string fSubUI22;
        [Persistent("UI22")]
        public string SubUI22 {
            get { return fSubUI22; }
            set { SetPropertyValue(nameof(SubUI22), ref fSubUI22, value); }
        }

        /// <summary>
        /// CatUI24 reads UI24. As with the other three strings, a missing value is null rather than
        /// an empty string.
        /// </summary>
        private string fCatUI24;
        [Persistent("UI24")]
        public string CatUI24 {
            get { return fCatUI24; }
            set { SetPropertyValue(nameof(CatUI24), ref fCatUI24, value); }
        }
    }
}
