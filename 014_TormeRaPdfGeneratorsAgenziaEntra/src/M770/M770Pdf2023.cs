#region

using System;
using System.IO;
using System.Linq;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.AgenziaEntrate.M770.A2023;
using DevExpress.Xpo;

#endregion

namespace TormeRa.PdfGenerators.AgenziaEntrate.M770;

public class M770Pdf2023 : BasePDFGenerator, IM770PdfWriter
{
    #region Manage variables

    #region Manage images

    /// <summary>
    ///     Directory dove risiedono le immagini utilizzate nella creazione dell'oggetto PDF
    /// </summary>
    private readonly string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"770\2023\");

    /// <summary>
    ///     Percorso immagine Copertina
    /// </summary>
    private string COPERTINA => $"{BASE_IMAGE_FOLDER}{"COPERTINA"}.PNG";

    /// <summary>
    ///     Percorso immagine Pagina 1 - Frontespizio
    /// </summary>
    private string FRONTESPIZIO_1 => $"{BASE_IMAGE_FOLDER}{"FRONTESPIZIO_1"}.PNG";

    /// <summary>
    ///     Percorso immagine Pagina 2 - Frontespizio
    /// </summary>
    private string FRONTESPIZIO_2 => $"{BASE_IMAGE_FOLDER}{"FRONTESPIZIO_2"}.PNG";

    /// <summary>
    ///     Percorso immagine Pagina 1..n - Quadro ST
    /// </summary>
    private string QUADRO_ST => $"{BASE_IMAGE_FOLDER}{"QUADRO_ST"}.PNG";

    /// <summary>
    ///     Percorso immagine Pagina 1..n - Quadro SX
    /// </summary>
    private string QUADRO_SX => $"{BASE_IMAGE_FOLDER}{"QUADRO_SX_[NUMBER]"}.PNG";

    #endregion

    /// <summary>
    ///     Formato di scrittura dei numeri, due decimali e virgola come separatore decimale.
    /// </summary>
    private readonly string numberFormat = "{0:0.00}";

    /// <summary>
    ///     Numero di decimali previsti nel documento PDF.
    /// </summary>
    private readonly int decimalDigits = 2;

    #endregion

    /// <summary>
    ///     Indica se il generatore necessita di chiedere all'utente se utilizzare o meno i decimali nella compilazione.
    /// </summary>
    /// <returns>Restituisce 'false' se il generatore NON necessita.</returns>
    public bool AskForDecimali()
    {
        // Il nuovo tracciato NON utilizza decimali nella creazione del PDF (dalla versione 9.1 di TormeRa)
        return false;
    }

    #region Manage numbers

    /// <summary>
    ///     Restituisce il numero passato in formato {0:0.00}, con solo due decimali
    ///     e senza arrotondamenti verso l'alto se presenti decimali successivi
    ///     da eliminare.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    private string TruncAndFormat(decimal value)
    {
        // 10^2 = 100 is exact in double, so the cast to decimal keeps the scale factor exact.
        var pow = (decimal)Math.Pow(10, decimalDigits);
        // The value is truncated, not rounded: 7.999 * 100 = 799.9, which becomes 799. Negative
        // values are cut toward zero.
        var tVal = Math.Truncate(value * pow);
        // 799 / 100 gives exactly 7.99 in decimal, so formatting adds no rounding of its own.
        tVal = tVal / pow;
        return string.Format(numberFormat, tVal);
    }

    #endregion

    /// <summary>
    ///     Crea file PDF partendo da dati del modello 770 procedendo con
    ///     il riempimento delle caselle.
    /// </summary>
    /// <returns></returns>
    public string GeneraPdf(Modello770Base modBase)
    {
        // A model that is not the 2023 edition, or null, returns null without creating a document.
        if (modBase is not Modello770_2023 modello) return null;

        CreateDocument();

        AddBackgroundImage(COPERTINA);

        AddPage();

        AddBackgroundImage(FRONTESPIZIO_1);

        // Scrittura Codice Fiscale del Condominio.
        WriteText(110, 42, modello.Condominio.CodiceFiscale, true);

        // Tipo dichiarazione
        WriteText(155, 75, "X", modello.DichiarazioneCorrettiva);
        WriteText(220, 75, "X", modello.DichiarazioneIntegrativa);
        // The protocol box is filled only when the return is corrective or supplementary.
        WriteText(350, 75, modello.ProtocolloDichiarazioneGestSep,
            modello.DichiarazioneIntegrativa || modello.DichiarazioneCorrettiva);

        // Scrittura Denominazione del Condominio
        WriteText(116, 112, modello.Condominio.Denominazione, true);

        // Scrittura Codice Attività del condominio
        WriteText(355, 185, modello.Condominio.CodiceAttivita, true);

        // Scrittura Codice Fiscale del Condominio
        WriteText(118, 185, modello.Condominio.CodiceFiscale, true);

        // Indirizzo PEC di comunicazione
        WriteText(117, 221, modBase?.CondominioModello?.Studio?.EmailComunicazioniPEC, PdfTextAlign.Left, true);

        // Codice Stato
        WriteText(140, 265, modello.Condominio.Stato, true);

        // Codice Natura Giuridica
        WriteText(190, 265, modello.Condominio.NaturaGiuridica, true);

        // Situazione (vecchia colonna 765)
        WriteText(250, 265, modello.Condominio.Situazione, true);

        // Codice Fiscale Amministratore
        WriteText(118, 305, modello.Amministratore.CodiceFiscale, true);

        // Codice Carica Amministratore
        WriteText(305, 305, modello.Amministratore.CodiceCarica, true);

        // Data apertura fallimento Amministratore
        WriteText(350, 305, $"{modello.Amministratore.DataAperturaFallimento:dd}",
            modello.Amministratore.DataAperturaFallimento.HasValue);

        // Day, month and year go into separate boxes. They stay empty when the date has no value.
        WriteText(380, 305, $"{modello.Amministratore.DataAperturaFallimento:MM}",
            modello.Amministratore.DataAperturaFallimento.HasValue);

        WriteText(410, 305, $"{modello.Amministratore.DataAperturaFallimento:yyyy}",
            modello.Amministratore.DataAperturaFallimento.HasValue);

        // Data carica Amministratore
        WriteText(465, 305, $"{modello.Amministratore.DataCarica:dd}", modello.Amministratore.DataCarica.HasValue);
        WriteText(495, 305, $"{modello.Amministratore.DataCarica:MM}", modello.Amministratore.DataCarica.HasValue);
        WriteText(525, 305, $"{modello.Amministratore.DataCarica:yyyy}", modello.Amministratore.DataCarica.HasValue);

        // Scrittura Cognome Amministratore
        WriteText(118, 340, modello.Amministratore.Cognome, true);

        // Scrittura Nome Amministratore
        WriteText(355, 340, modello.Amministratore.Nome, true);

        // Scrittura Sesso - Maschio
        WriteText(517, 343, "X", modello.Amministratore.Sesso != null && modello.Amministratore.Sesso.ToUpper() == "M");

        // Scrittura Sesso - Femmina
        WriteText(550, 343, "X", modello.Amministratore.Sesso != null && modello.Amministratore.Sesso.ToUpper() == "F");

        // Data nascita
        WriteText(118, 378, $"{modello.Amministratore.DataNascita:dd}",
            modello.Amministratore.DataNascita.HasValue);
        WriteText(150, 378, $"{modello.Amministratore.DataNascita:MM}",
            modello.Amministratore.DataNascita.HasValue);
        WriteText(175, 378, $"{modello.Amministratore.DataNascita:yyyy}",
            modello.Amministratore.DataNascita.HasValue);

        // Comune Nascita
        WriteText(222, 378, modello.Amministratore.ComuneNascita, true);

        // Provvincia nascita
        WriteText(517, 378, modello.Amministratore.ProvinciaNascita, true);

        // Codice Fiscale dell'ente
        WriteChar(406, 448, modello.Amministratore.CodiceFiscaleEnte, 14.5, 0, true);


        // Presenza Quadro ST
        WriteText(439, 485, "X", modello.RigheST.Count > 0);
        // The SX presence box follows Compilato, but both SX pages are drawn in every case.
        WriteText(492, 485, "X", modello.ProspettoSX.Compilato);

        // Dichiarazione parziale
        if (modello.DichiarazioneParziale)
        {
            // "2" marks a partial return and adds the other party's tax code. "1" marks a complete
            // one. The box at (173, 508) is ticked in both cases.
            WriteText(60, 510, "2", true);
            WriteText(173, 508, "X", true);
            WriteText(120, 545, modello.CodiceFiscaleAltroSoggetto, true);
            WriteText(351, 545, "X", true);
        }
        else if (modello.DichiarazioneParziale == false)
        {
            WriteText(60, 510, "1", true);
            WriteText(173, 508, "X", true);
        }

        // Invio avviso telematico
        WriteText(550, 588, "X", modello.InvioAvvisoTelematicoIntermediario);

        AddPage();

        AddBackgroundImage(FRONTESPIZIO_2);

        // Shifts the intermediary block up by 610 points to fit the second front-page image. For
        // example, 685 - 610 = 75.
        var dCount = -610;
        var aCount = 0;
        WriteText(110, 42, modello.Condominio.CodiceFiscale, true);
        WriteText(400, 685 + dCount, modello.CodiceFiscaleIntermediario, true);
        WriteText(505, 685 + dCount, modello.NumeroIscrizioneAlboCaf, true);
        WriteText(547, 710 + dCount, modello.InvioImpegno, true);
        WriteText(547, 735 + dCount, "X", modello.RicezioneAvvisoTelematico);
        WriteText(180, 760 + dCount, $"{modello.DataImpegno:dd}", modello.DataImpegno.HasValue);
        WriteText(202, 760 + dCount, $"{modello.DataImpegno:MM}", modello.DataImpegno.HasValue);
        WriteText(225, 760 + dCount, $"{modello.DataImpegno:yyyy}", modello.DataImpegno.HasValue);
        WriteText(370, 760 + dCount, modello.InvioFirmaIntermediario, true);
        WriteText(235, 785 + dCount, modello.VistoCodiceFiscaleResponsabileCaf, true);
        WriteText(440, 785 + dCount, modello.VistoCodiceFiscaleCaf, true);
        WriteText(115, 820 + dCount, modello.VistoCodiceFiscaleProfessionista, true);

        dCount = 0;
        aCount = 0;

        // RigheST is sorted by year and then month, so the return lists the payments in
        // chronological order.
        var reList = modello.RigheST.OrderBy(x => x.Anno)
                                    .ThenBy(x => x.Mese)
                                    .ToList();

        for (var t = 1; t <= reList.Count; t++)
        {

            var re = reList[t - 1];

            // Each ST page holds twelve rows. Rows 1, 13, 25, … open a new page and reset the
            // offsets.
            if (t % 12 == 1)
            {
                AddPage();
                AddBackgroundImage(QUADRO_ST);
                
                WriteChar(260, 75, modello.Condominio.CodiceFiscale, 14, 0, true);
                
                // The page number is 1 for rows 1-12 and 2 for rows 13-24. It is written reversed
                // with a negative character step, so it fills its box from the right.
                WriteChar(475, 125, Reverse($"{t / 12 + 1}"), -15,0, true);

                dCount = 0;
                aCount = 0;
            }


            WriteText(135, 197 + dCount, $"{re.Mese}", true);
            WriteText(160, 197 + dCount, $"{re.Anno}", true);
            WriteText(285, 197 + dCount, TruncAndFormat(re.RitenuteOperate), PdfTextAlign.Right, true);
            WriteText(370, 197 + dCount, TruncAndFormat(re.CreditiScomputo), PdfTextAlign.Right, true);
            WriteText(457, 197 + dCount, TruncAndFormat(re.ImportoVersato), PdfTextAlign.Right, true);
            WriteText(544, 197 + dCount, TruncAndFormat(re.Interessi), PdfTextAlign.Right, true);
            WriteText(135, 232 + aCount, "X", re.Ravvedimento);
            WriteText(160, 232 + aCount, re.Note, true);
            WriteText(290, 232 + aCount, re.CodiceTributo, PdfTextAlign.Right, true);
            WriteText(305, 232 + aCount, $"{re.DataVersamento:dd}",
                re.DataVersamento.HasValue);
            WriteText(328, 232 + aCount, $"{re.DataVersamento:MM}",
                re.DataVersamento.HasValue);
            WriteText(350, 232 + aCount, $"{re.DataVersamento:yyyy}", re.DataVersamento.HasValue);

            // After the first row of a page the offsets grow by 60/50 points. After the other rows
            // they grow by 48.
            if (t % 12 == 1)
            {
                dCount += 60;
                aCount += 50;
            }
            else
            {
                dCount += 48;
                aCount += 48;
            }
        }

        var qSX = 1;

        AddPage();
        AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", qSX.ToString()));
        WriteChar(260, 75, modello.Condominio.CodiceFiscale, 14, 0, true);

        // The number "1" is padded to four characters and reversed, so the digit fills the
        // right-most position.
        WriteChar(477, 125, Reverse("   1"), -14, 0, true);

        // Rigo SX1
        var datRif = 185;
        WriteText(198, datRif, TruncAndFormat(modello.ProspettoSX.SX1_1), PdfTextAlign.Right, true);
        WriteText(270, datRif, TruncAndFormat(modello.ProspettoSX.SX1_2), PdfTextAlign.Right, true);
        WriteText(341, datRif, TruncAndFormat(modello.ProspettoSX.SX1_3), PdfTextAlign.Right, true);
        // In the 2023 layout, SX1 column 5 sits on the same line as columns 1-3, at x = 554.
        WriteText(554, datRif, TruncAndFormat(modello.ProspettoSX.SX1_5), PdfTextAlign.Right, true);

        // Righo SX4
        const int mdDif = -23;
        // 317 - 23 = 294. This is the 2023 position of SX4, higher up than in the 2024 layout.
        WriteText(200, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_1), PdfTextAlign.Right, true);
        WriteText(272, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_2), PdfTextAlign.Right, true);
        WriteText(343, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_3), PdfTextAlign.Right, true);
        WriteText(415, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_4), PdfTextAlign.Right, true);
        WriteText(488, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_5), PdfTextAlign.Right, true);
        WriteText(560, 317 + mdDif, TruncAndFormat(modello.ProspettoSX.SX4_6), PdfTextAlign.Right, true);

        // Riga SX33
        const int rD = -25;
        // 366 - 25 = 341. This is the 2023 position of the SX33 credit.
        WriteText(558, 366 + rD, TruncAndFormat(modello.ProspettoSX.SX33_Credito), PdfTextAlign.Right, true);

        qSX++;

        AddPage();
        // The second SX page carries only its background image.
        AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", qSX.ToString()));

        // TempFileName is returned as the output path, so it must only be read after Save has run.
        Save();

        return TempFileName;
    }
}
