/*
 * Lists the intervention types used for tax-deduction expenses. Each member carries a Description
 * for display, an XmlDescription short code and a TipologiaInterventoDetrazioneConfig attribute.
 * SpesaDetrazione.SetPercentualeDetrazione reads that attribute through GetAttribute and uses its
 * Config's IsEnabled, InterventoSuperbonus, IsTrainante, ParentList and PercentualeDetrazione to
 * choose each ripartizione's percentage. The letter members take the implicit values 1 to 22, and
 * all later members carry explicit values from 23 upward, with gaps. XPO stores persisted enum
 * properties such as TipoIntervento by their numeric value, so changing a value changes the
 * meaning of saved records.
 */
using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// Several members share an XmlDescription code (18, 21, 28 and 32 each appear twice), so the
    /// code alone does not identify one member; the enum value does.
    /// </summary>
    public enum TipologiaInterventoDetrazione
    {
        /// <summary>
        /// Letter series A to X, numbered implicitly from TIPO_A = 1. Each of these passes only
        /// false to the config attribute, a shorter form than the numbered types use.
        /// </summary>
        [Description("DISABILITATO - A = Intervento di recupero del patrimonio edilizio")]
        [XmlDescription("A")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_A = 1,
        [Description("DISABILITATO - B = Arredo degli immobili ristrutturati")]
        [XmlDescription("B")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_B,
        /// <summary>
        /// SetPercentualeDetrazione singles out TIPO_C, together with TIPO_3, as the types for
        /// which an invoice expense takes its percentage from Fattura.PercentualeDetrazione. It
        /// compares the expense's InfoTipologiaDetrazione for this, not the ripartizione's type.
        /// </summary>
        [Description("DISABILITATO - C = Intervento di riqualificazione energetica su edificio esistente")]
        [XmlDescription("C")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_C,
        [Description("DISABILITATO - D = Intervento su involucro di edificio esistente, tranne serramenti ed infissi")]
        [XmlDescription("D")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_D,
        [Description("DISABILITATO - E = Intervento di istallazione di pannelli solari")]
        [XmlDescription("E")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_E,
        [Description("DISABILITATO - F = Sostituzione impianti di climatizzazione invernale con caldaie a condensazione")]
        [XmlDescription("F")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_F,
        [Description("DISABILITATO - G = Acquisto e posa in opera di schermature solari")]
        [XmlDescription("G")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_G,
        [Description("DISABILITATO - H = Acquisto e posa in opera di impianti di climatizzazione invernale a biomasse")]
        [XmlDescription("H")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_H,
        [Description("DISABILITATO - I = Acquisto, installazione e messa in opera di dispositivi multimediali per controllo da remoto")]
        [XmlDescription("I")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_I,
        /// <summary>
        /// TIPO_L is 10 by implicit numbering. Each letter member's value depends on its position,
        /// so inserting or reordering members before TIPO_X would renumber stored values.
        /// </summary>
        [Description("DISABILITATO - L = Intervento antisismico in zona ad alta pericolosità")]
        [XmlDescription("L")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_L,
        /// <summary>
        /// The percentages in these descriptions are text only; any percentage
        /// SetPercentualeDetrazione assigns comes from the config attribute's
        /// Config.PercentualeDetrazione.
        /// </summary>
        [Description("DISABILITATO - M = ECOBONUS - Detrazione al 70%")]
        [XmlDescription("M")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_M,
        [Description("DISABILITATO - N = ECOBONUS - Detrazione al 75%")]
        [XmlDescription("N")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_N,
        [Description("DISABILITATO - O = SISMABONUS - Detrazione al 75%")]
        [XmlDescription("O")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_O,
        [Description("DISABILITATO - P = SISMABONUS - Detrazione al 85%")]
        [XmlDescription("P")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_P,
        [Description("DISABILITATO - Q =  Riqualificazione energetica e SISMABONUS(detrazione dell'80%)")]
        [XmlDescription("Q")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_Q,
        [Description("DISABILITATO - R =  Riqualificazione energetica e SISMABONUS(detrazione dell'85%) ")]
        [XmlDescription("R")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_R,
        [Description("DISABILITATO - S = BONUS VERDE - Detrazione al 36%")]
        [XmlDescription("S")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_S,
        [Description("DISABILITATO - T = Acquisto e posa in opera di finestre comprensive di infissi (detrazione del 50 %) ")]
        [XmlDescription("T")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_T,
        [Description("DISABILITATO - U = Sostituzione impianti climatizzazione invernale con caldaie a condensazione[+sistemi termoregolazione] o generatori ibridi o pompe di calore(detrazione del 65 %)")]
        [XmlDescription("U")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_U,
        [Description("DISABILITATO - V = Acquisto e posa in opera di micro generatori in sostituzione di impianti esistenti(detrazione del 65 %)")]
        [XmlDescription("V")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_V,
        [Description("DISABILITATO - Z = Intervento di riqualificazione energetica - installazione di impianti basati sull'impiego delle fonti rinnovabili di energia")]
        [XmlDescription("Z")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_Z,
        /// <summary>
        /// TIPO_X takes the last implicit value, 22, which makes TIPO_1 = 23 the next number in
        /// sequence.
        /// </summary>
        [Description("DISABILITATO - ? = 90% da definire")]
        [XmlDescription("X")]
        [TipologiaInterventoDetrazioneConfig(false)]
        TIPO_X,
        /// <summary>
        /// From here on, values are explicit, so a new member can be added anywhere without
        /// shifting existing ones, provided it gets an unused number.
        /// </summary>
        [Description("1 - Intervento di isolamento termico delle superfici opache verticali, orizzontali o inclinate che interessano l'involucro dell'edificio con un'incidenza superiore al 25%")]
        [XmlDescription("1")]
        [TipologiaInterventoDetrazioneConfig(true, true, 0, 110, true, true, 1, 0)]
        TIPO_1 = 23,
        /// <summary>
        /// TIPO_1 and TIPO_2 are the only eight-argument members that pass true as the fifth
        /// argument.
        /// </summary>
        [Description("2 - Intervento per la sostituzione degli impianti di climatizzazione invernale esistenti")]
        [XmlDescription("2")]
        [TipologiaInterventoDetrazioneConfig(true, true, 0, 110, true, true, 2, 0)]
        TIPO_2 = 24,
        /// <summary>
        /// The second type checked by SetPercentualeDetrazione for the invoice percentage,
        /// alongside TIPO_C.
        /// </summary>
        [Description("3 - Intervento di riqualificazione energetica su edificio esistente")]
        [XmlDescription("3")]
        [TipologiaInterventoDetrazioneConfig(true, false, 65, 0, false, true, 3, 0)]
        TIPO_3 = 25,
        /// <summary>
        /// TIPO_4 to TIPO_12, TIPO_21 and TIPO_21_2022 pass a comma-separated string where most
        /// members pass an integer, which selects a different config constructor. Otherwise their
        /// arguments differ only in the third and last values.
        /// </summary>
        [Description("4 - Intervento su involucro di edificio esistente (tranne l'acquisto e posa in opera di finestre comprensive di infissi) (detrazione del 65 %)")]
        [XmlDescription("4")]
        [TipologiaInterventoDetrazioneConfig(true, true, 65, 110, false, true, "23,24", 4)]
        TIPO_4 = 26,
        [Description("5 - Intervento di acquisto e posa in opera di finestre comprensive di infissi (detrazione del 50 %)")]
        [XmlDescription("5")]
        [TipologiaInterventoDetrazioneConfig(true, true, 50, 110, false, true, "23,24", 5)]
        TIPO_5 = 27,
        [Description("6 - Intervento di sostituzione di impianti di climatizzazione invernale con caldaie a condensazione ≥ classe A (detrazione del 50 %)")]
        [XmlDescription("6")]
        [TipologiaInterventoDetrazioneConfig(true, true, 50, 110, false, true, "23,24", 6)]
        TIPO_6 = 28,
        [Description("7 - Intervento di sostituzione di impianti di climatizzazione invernale con caldaie a condensazione ≥ classe A+ sistemi di termoregolazione o con generatori ibridi o con pompe di calore; intervento di sostituzione di scaldacqua  (detrazione del 65 %)")]
        [XmlDescription("7")]
        [TipologiaInterventoDetrazioneConfig(true, true, 65, 110, false, true, "23,24", 7)]
        TIPO_7 = 29,
        [Description("8 - Intervento di installazione di pannelli solari/collettori solari (detrazione del 65 %)")]
        [XmlDescription("8")]
        [TipologiaInterventoDetrazioneConfig(true, true, 65, 110, false, true, "23,24", 8)]
        TIPO_8 = 30,
        [Description("9 - Acquisto e posa in opera di schermature solari (detrazione del 65 %)")]
        [XmlDescription("9")]
        [TipologiaInterventoDetrazioneConfig(true, true, 65, 110, false, true, "23,24", 9)]
        TIPO_9 = 31,
        [Description("10 - Acquisto e posa in opera di impianti di climatizzazione invernale a biomasse combustibili (detrazione del 50 %)")]
        [XmlDescription("10")]
        [TipologiaInterventoDetrazioneConfig(true, true, 50, 110, false, true, "23,24", 10)]
        TIPO_10 = 32,
        [Description("11 - Acquisto e posa in opera di sistemi di microcogenerazione in sostituzione di impianti esistenti (detrazione del 65 %)")]
        [XmlDescription("11")]
        [TipologiaInterventoDetrazioneConfig(true, true, 65, 110, false, true, "23,24", 11)]
        TIPO_11 = 33,
        [Description("12 - Acquisto, installazione e messa in opera di dispositivi multimediali per controllo da remoto (Sistemi building automation) (detrazione del 65 %)")]
        [XmlDescription("12")]
        [TipologiaInterventoDetrazioneConfig(true, true, 65, 110, false, true, "23,24", 12)]
        TIPO_12 = 34,
        /// <summary>
        /// TIPO_13 to TIPO_16 follow the same argument pattern as TIPO_4 to TIPO_12, but pass an
        /// integer and a trailing 0 instead of the comma-separated string.
        /// </summary>
        [Description("13 - Intervento antisismico (detrazione del 50 %)")]
        [XmlDescription("13")]
        [TipologiaInterventoDetrazioneConfig(true, true, 50, 110, false, true, 13, 0)]
        TIPO_13 = 35,
        [Description("14 - Intervento antisismico da cui deriva una riduzione del rischio sismico che determini il passaggio a una classe di rischio inferiore (detrazione del 75 %)")]
        [XmlDescription("14")]
        [TipologiaInterventoDetrazioneConfig(true, true, 75, 110, false, true, 14, 0)]
        TIPO_14 = 36,
        [Description("15 - Intervento antisismico da cui deriva una riduzione del rischio sismico che determini il passaggio a due classi di rischio inferiore (detrazione del 85 %)")]
        [XmlDescription("15")]
        [TipologiaInterventoDetrazioneConfig(true, true, 85, 110, false, true, 15, 0)]
        TIPO_15 = 37,
        [Description("16 - Intervento per il conseguimento di risparmi energetici, con l'installazione di impianti basati sull'impiego delle fonti rinnovabili di energia (detrazione del 50 %)")]
        [XmlDescription("16")]
        [TipologiaInterventoDetrazioneConfig(true, true, 50, 110, false, true, 16, 0)]
        TIPO_16 = 38,
        [Description("17 - Intervento di manutenzione straordinaria, restauro e recupero conservativo o ristrutturazione edilizia e intervento di manutenzione ordinaria effettuato sulle parti comuni di un edificio (detrazione del 50 %)")]
        [XmlDescription("17")]
        [TipologiaInterventoDetrazioneConfig(true, false, 50, 0, false, true, 17, 0)]
        TIPO_17 = 39,
        /// <summary>
        /// TIPO_18 and TIPO_18_2022 share XML code 18 and are told apart by their enum values, 40
        /// and 52. Both pass 18 as the last config argument, whereas every other integer-form
        /// member passes 0 there.
        /// </summary>
        [Description("18 - Al  31/12/2021 - Intervento di recupero o restauro della facciata degli edifici esistenti (detrazione del 90 %)")]
        [XmlDescription("18")]
        [TipologiaInterventoDetrazioneConfig(true, false, 90, 0, false, true, 19, 18)]
        TIPO_18 = 40,
        [Description("18 - Dal 01/01/2022 - Intervento di recupero o restauro della facciata degli edifici esistenti (detrazione del 60 %)")]
        [XmlDescription("18")]
        [TipologiaInterventoDetrazioneConfig(true, false, 60, 0, false, true, 20, 18)]
        TIPO_18_2022 = 52,
        /// <summary>
        /// TIPO_19 and TIPO_20 carry the longest comma-separated list of any member.
        /// </summary>
        [Description("19 - Intervento per l'installazione di impianti solari fotovoltaici connessi alla rete elettrica su edifici")]
        [XmlDescription("19")]
        [TipologiaInterventoDetrazioneConfig(true, true, 0, 110, false, true, "23,24,35,36,37", 21)]
        TIPO_19 = 41,
        [Description("20 - Intervento per l'installazione contestuale o successiva di sistemi di accumulo integrati negli impianti solari fotovoltaici agevolati")]
        [XmlDescription("20")]
        [TipologiaInterventoDetrazioneConfig(true, true, 0, 110, false, true, "23,24,35,36,37", 22)]
        TIPO_20 = 42,
        /// <summary>
        /// TIPO_21 and TIPO_21_2022 share code 21; the later variant passes 0 as the third argument
        /// where TIPO_21 passes 50.
        /// </summary>
        [Description("21 - Al  31/12/2021 - Intervento per l'installazione di colonnine per la ricarica di veicoli elettrici negli edifici (detrazione del 50 %)")]
        [XmlDescription("21")]
        [TipologiaInterventoDetrazioneConfig(true, true, 50, 110, false, true, "23,24", 23)]
        TIPO_21 = 43,
        [Description("21 - Dal 01/01/2022 - Intervento per l'installazione di colonnine per la ricarica di veicoli elettrici negli edifici")]
        [XmlDescription("21")]
        [TipologiaInterventoDetrazioneConfig(true, true, 0, 110, false, true, "23,24", 24)]
        TIPO_21_2022 = 53,
        /// <summary>
        /// TIPO_22 to TIPO_25 pass false as the second argument and 0 as the fourth, like TIPO_3
        /// and TIPO_17, whereas most numbered types pass true and 110 there.
        /// </summary>
        [Description("22 - Intervento di efficienza energetica di isolamento che interessa l'involucro dell'edificio con un incidenza superiore al 25% della superficie (detrazione del 70 %)")]
        [XmlDescription("22")]
        [TipologiaInterventoDetrazioneConfig(true, false, 70, 0, false, true, 25, 0)]
        TIPO_22 = 44,
        [Description("23 - Intervento di efficienza energetica finalizzato a migliorare la prestazione energetica invernale ed estiva e che consegua almeno la qualità media di cui al decreto del MISE 26 giugno 2015 (detrazione del 75 %)")]
        [XmlDescription("23")]
        [TipologiaInterventoDetrazioneConfig(true, false, 75, 0, false, true, 26, 0)]
        TIPO_23 = 45,
        [Description("24 - Intervento combinato antisismico e di riqualificazione energetica (passaggio a una classe di rischio inferiore) (detrazione del 80 %)")]
        [XmlDescription("24")]
        [TipologiaInterventoDetrazioneConfig(true, false, 80, 0, false, true, 27, 0)]
        TIPO_24 = 46,
        [Description("25 - Intervento combinato antisismico e di riqualificazione energetica (passaggio a due classi di rischio inferiori) (detrazione del 85 %)")]
        [XmlDescription("25")]
        [TipologiaInterventoDetrazioneConfig(true, false, 85, 0, false, true, 28, 0)]
        TIPO_25 = 47,
        /// <summary>
        /// Values here break declaration order: TIPO_26 is 60 and TIPO_27 is 58, with 59 unused, so
        /// sorting by value does not follow the displayed numbering.
        /// </summary>
        [Description("26 - Acquisto di un’unità immobiliare antisismica in zone a rischio sismico 1, 2 e 3 (passaggio a una classe di rischio inferiore)")]
        [XmlDescription("26")]
        [TipologiaInterventoDetrazioneConfig(true, true, 75, 110, false, true, 29, 0)]
        TIPO_26 = 60,
        [Description("27 - Acquisto di un’unità immobiliare antisismica in zone a rischio sismico 1, 2 e 3 (passaggio a due classi di rischio inferiori)")]
        [XmlDescription("27")]
        [TipologiaInterventoDetrazioneConfig(true, true, 85, 110, false, true, 30, 0)]
        TIPO_27 = 58,
        /// <summary>
        /// TIPO_28 shares code 28 with TIPO_28_2022. Its description is marked DISABILITATO, but
        /// whether it can be chosen depends on its Config's IsEnabled, which
        /// SetPercentualeDetrazione checks, not on the description text.
        /// </summary>
        [Description("DISABILITATO - 28 - Al  31/12/2021 - Intervento di recupero del patrimonio edilizio  (tranne gli interventi identificati dai codici 16 e 17) (detrazione del 50 %)")]
        [XmlDescription("28")]
        [TipologiaInterventoDetrazioneConfig(true, false, 50, 0, false, false, 31, 0)]
        TIPO_28 = 48,
        /// <summary>
        /// TIPO_28_2022 has value 54, so in the numbering it sits between TIPO_18_2022 and TIPO_31
        /// rather than next to TIPO_28 (48).
        /// </summary>
        [Description("28 - Rimozione barriere architettoniche")]
        [XmlDescription("28")]
        [TipologiaInterventoDetrazioneConfig(true, true, 0, 110, false, true, 32, 0)]
        TIPO_28_2022 = 54,
        /// <summary>
        /// TIPO_28, TIPO_29, TIPO_30, TIPO_31 and TIPO_99 pass false as the sixth argument; the
        /// other eight-argument members pass true there.
        /// </summary>
        [Description("29 - Arredi degli immobili ristrutturati (detrazione del 50 %)")]
        [XmlDescription("29")]
        [TipologiaInterventoDetrazioneConfig(true, false, 50, 0, false, false, 33, 0)]
        TIPO_29 = 49,
        [Description("30 - Bonus verde (detrazione del 36 %)")]
        [XmlDescription("30")]
        [TipologiaInterventoDetrazioneConfig(true, false, 36, 0, false, false, 34, 0)]
        TIPO_30 = 50,
        /// <summary>
        /// The blank line before TIPO_31 = 55 is only visual; the attributes above still apply to
        /// TIPO_31.
        /// </summary>
        [Description("31 - Intervento del patrimonio edilizio (tranne gli interventi identificati dai codici 16-17 e 28)")]
        [XmlDescription("31")]
        [TipologiaInterventoDetrazioneConfig(true, false, 50, 0, false, false, 35, 0)]

        TIPO_31 = 55,
        /// <summary>
        /// TIPO_32 and TIPO_32_2023 have identical config arguments and XML code 32; they differ
        /// only in value (56 and 57) and description.
        /// </summary>
        [Description("DISABILITATO - 32 - Al 31/12/2023 - Superamento ed eliminazione barriere architettoniche ex art. 119-ter Dl n.34/2020 (solo spese anno 2022)")]
        [XmlDescription("32")]
        [TipologiaInterventoDetrazioneConfig(true, false, 75, 0, false, true, 36, 0)]
        TIPO_32 = 56,
        [Description("32 - Superamento ed eliminazione barriere architettoniche ex art. 119-ter DL n. 34/2020")]
        [XmlDescription("32")]
        [TipologiaInterventoDetrazioneConfig(true, false, 75, 0, false, true, 36, 0)]
        TIPO_32_2023 = 57,

        /// <summary>
        /// TIPO_0 uses yet another config overload, with four booleans and one integer.
        /// </summary>
        [Description("0 - Su più spese")]
        [XmlDescription("0")]
        [TipologiaInterventoDetrazioneConfig(true, true, true, true, 37)]
        TIPO_0 = 51,

        // Types named only by the PROG_INTERVENTO_UNICO lists of the 2021 and 2023 file writers (018);
        // no current code corresponds to them, so they are kept as disabled entries.
        [Description("DISABILITATO - Conto termico / incentivi fuori effetto")]
        [TipologiaInterventoDetrazioneConfig(false)]
        ContoTermicoIncentiviFuorieffetto = 61,
        /// <summary>
        /// These entries have no XmlDescription, unlike every member before them, so no short code
        /// exists for them. Their values, 61 to 67, continue after TIPO_26 = 60.
        /// </summary>
        [Description("DISABILITATO - Sismabonus in forma di perizia")]
        [TipologiaInterventoDetrazioneConfig(false)]
        SismabonusInformePerizia = 62,
        [Description("DISABILITATO - Recupero storico")]
        [TipologiaInterventoDetrazioneConfig(false)]
        RecuperoSatorito = 63,
        [Description("DISABILITATO - Acquisto abitazioni IACP")]
        [TipologiaInterventoDetrazioneConfig(false)]
        AcquistoAbitazioniIACP = 64,
        /// <summary>
        /// This member named Superbonus is itself a disabled type. Superbonus handling in
        /// SetPercentualeDetrazione comes from each type's InterventoSuperbonus config flag and the
        /// gestione's Superbonus flag, not from this member.
        /// </summary>
        [Description("DISABILITATO - Superbonus")]
        [TipologiaInterventoDetrazioneConfig(false)]
        Superbonus = 65,
        [Description("DISABILITATO - Lavori condominiali su parti comuni (65 %)")]
        [TipologiaInterventoDetrazioneConfig(false)]
        LAV_COND_PARTI_COMUNI_65 = 66,
        [Description("DISABILITATO - Lavori su parti comuni del condominio in zona sismica (superbonus)")]
        [TipologiaInterventoDetrazioneConfig(false)]
        LAV_PARTI_COMUNI_CONDOMINIO_ZONA_SISMICA_SUPERABONUS = 67,

        /// <summary>
        /// TIPO_99 has value 99, leaving 68 to 98 free. It uses the integer-form config with false
        /// as its second argument.
        /// </summary>
        [Description("99 - Non Detraibile")]
        [XmlDescription("99")]
        [TipologiaInterventoDetrazioneConfig(true, false, 0, 0, false, false, 38, 0)]
        TIPO_99 = 99
    }
}
