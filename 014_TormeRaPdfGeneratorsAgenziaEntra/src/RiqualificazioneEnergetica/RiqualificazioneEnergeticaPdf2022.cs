/*
 * Builds a PDF for a 2022 energy-renovation credit transfer model by drawing text at fixed page
 * coordinates over background images. GeneraPdf picks a temporary output path if none is set,
 * creates the document, fills a cover page, then adds certification pages for each property unit,
 * and finally saves the file and returns its path. ScriviDatiTestata writes the header on every
 * certification page. The drawing calls come from the base class and share its current document,
 * so CreateDocument must run before any drawing and Save must run last. The overloads for the
 * other model versions only throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TormeRa.Common;
using TormeRa.Utils;
using TormeRa.Model;
using TormeRa.Model.DetrazioniFiscali;

namespace TormeRa.PdfGenerators.AgenziaEntrate.RiqualificazioneEnergetica
{
    public class RiqualificazioneEnergeticaPdf2022 : BasePDFGenerator, IRiqualificazioneEnergeticaPdfWriter
    {
        #region Variabili statiche
        /// <summary>
        /// Root folder for this year's background images. The trailing backslash lets the page
        /// properties below append a file name such as "01.PNG" by plain string concatenation.
        /// </summary>
        string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"DetrazioneFiscale\2022\");
        /// <summary>
        /// Background image for the cover page, drawn once at the start of GeneraPdf.
        /// </summary>
        string FRONTESPIZIO { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "01"); } }
        /// <summary>
        /// Background image repeated on every certification page.
        /// </summary>
        string CERTIFICAZIONE { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "02"); } }
        string LAVORO_AUTONOMO { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "03"); } }

        /// <summary>
        /// Used together with decimalDigits by TruncAndFormat. The format always shows two
        /// decimals, which matches decimalDigits = 2.
        /// </summary>
        string numberFormat = "{0:0.00}";
        int decimalDigits = 2;
        /// <summary>
        /// Cuts a value to decimalDigits places without rounding and then formats it. For example,
        /// 12.349 becomes 12.34, not 12.35. The decimal separator follows the current culture.
        /// </summary>
        string TruncAndFormat(decimal value)
        {
            // Math.Pow returns a double, so the result is cast to decimal. With 2 digits the
            // factor is 100.
            var factor = (decimal)Math.Pow(10, decimalDigits);
            // Truncate drops the fraction toward zero. For example, 12.349 × 100 = 1234.9 becomes
            // 1234, which is then divided back to 12.34.
            var temp = Math.Truncate(value * factor);
            value = temp / factor;
            return string.Format(numberFormat, value);
        }
        void ScriviDatiTestata(CessioneCreditoRiqualificazioneEnergetica2022 model)
        {
            // Only TipologiaInvio values 1 and 2 get the tax code and the protocol line, written
            // as identifier-progressive. Any other value leaves these header positions empty.
            if (model.TipologiaInvio == 1 || model.TipologiaInvio == 2)
            {
                WriteText(27f, 32f, $"Cod. Fiscale: {model.CodiceFiscaleCondominio}", PdfTextAlign.Left);
                WriteText(27f, 42f, $"Protocollo: {model.ProtocolloTelematicoIdentificativo}-{model.ProtocolloTelematicoProgressivo}", PdfTextAlign.Left);
            }

            // Adds the label for the send type under the protocol line. Values other than 1 and 2
            // write no label.
            switch (model.TipologiaInvio)
            {
                case 1:
                    WriteText(27f, 52f, "SOSTITUZIONE", PdfTextAlign.Left);
                    break;
                case 2:
                    WriteText(29f, 52f, "ANNULLAMENTO", PdfTextAlign.Left);
                    break;
            }
        }
        #endregion

        #region GeneraPDF
        public string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2022 model)
        {
            //Ccecco se è stato impostato il path del PDF di TEMP ed in caso non sia stato fatto lo imposto
            if (string.IsNullOrWhiteSpace(TempFileName))
            {
                // A path the caller has already set is reused. Only a missing or blank path is
                // replaced with a new temporary file ending in .pdf.
                TempFileName = FileUtils.GetTempFile(".pdf");
            }

            // Must come before AddBackgroundImage and WriteText, which draw into the document
            // created here.
            CreateDocument();

            var now = DateTime.Now;

            // Page 1
            AddBackgroundImage(FRONTESPIZIO);

            // These fields are written with empty strings, so their boxes stay blank on the cover
            // page.
            WriteText(110F, 193F, "", PdfTextAlign.Left); //Anno imposta  
            WriteText(110F, 218F, "", PdfTextAlign.Left); //Mese imposta
            WriteText(307F, 218F, "", PdfTextAlign.Left); //Soggetto imposta C-condominio D-condomino
            WriteText(110F, 279F, "", PdfTextAlign.Left); //Codice fiscale dichiarante (se diverso dal condominio)
            WriteText(405F, 279F, "", PdfTextAlign.Left); //Codice carica                
            WriteText(363F, 323F, "", PdfTextAlign.Left); //Firma dichiarante (se diverso dal condominio)               
            WriteText(140F, 410F, model.CodiceFiscaleCondominio, PdfTextAlign.Left); //Codice fiscale condominio
            WriteText(445F, 410F, model.CondominioMinimoString, PdfTextAlign.Left); //Condominio minimo                
            WriteText(305F, 435F, model.CodiceFiscaleAmministratoreOIncaricato, PdfTextAlign.Left); //Codice fiscale amministratore condominio/incaricato comunicazioni
            WriteText(60F, 460F, model.EMailAmministratoreOIncaricato, PdfTextAlign.Left); //Email comunicazioni
            WriteText(365F, 460F, model.FirmaAmministratoreOIncaricato, PdfTextAlign.Left); //Firma amministratore condominio
            WriteText(140F, 532F, model.CodiceFiscaleIncaricato, PdfTextAlign.Left); //Codice fiscale incaricato
            // The date goes to WriteChar as an eight-digit string rather than as text. For
            // example, 5 March 2022 becomes "05032022".
            WriteChar(104F, 556F, model.DataImpegno.ToString("ddMMyyyy"), 14.5d, 0, true); //Data dell'impegno
            WriteText(365F, 556F, model.FirmaIncaricato, PdfTextAlign.Left); //Firma incaricato  
            WriteText(170F, 640F, model.CodiceFiscaleResponsabileCAF, PdfTextAlign.Left); //Codice fiscale responsabile CAF          
            WriteText(415F, 640F, model.CodiceFiscaleCAF, PdfTextAlign.Left); //Codice fiscale CAF                
            WriteText(170F, 665F, model.CodiceFiscaleProfessionista, PdfTextAlign.Left); //Codice fiscale professionista
            WriteText(365F, 687F, model.FirmaResponsabileCAFOProfessionista, PdfTextAlign.Left); //Firma Responsabile CAF, del professionista o del responsabile del sostituto d'imposta            
            WriteText(126F, 735F, model.CodiceIdentificativoENEA, PdfTextAlign.Left); //Codice identificativo        
            WriteText(450F, 735F, model.PolizzaAssicurativaString, PdfTextAlign.Left); //Polizza assicurativa       
            WriteText(112F, 785F, model.CodiceIdentificativoAsseverazione, PdfTextAlign.Left); //Codice identificativo        
            WriteText(342F, 785F, model.CodiceFiscaleProfessionistaAsseverazioneRischioSismico, PdfTextAlign.Left); //Codice fiscale del professionista asseverante
            WriteText(551F, 785F, model.PolizzaAssicurativaRischioSismicoString, PdfTextAlign.Left); //Polizza assicurativa asseverante          

            // Certification pages are produced per unit. With no units, the PDF holds only the
            // cover page.
            var lstUI = model.GetUnitaImmobiliari();

            // Both page sizes equal the four row positions in the switch blocks below. Changing
            // either value means adding or removing row coordinates.
            var righeBen = 4;
            var righeCessionari = 4;

            foreach (var ui in lstUI)
            {

                var NumeroPagine = 0;
                // Each beneficiary block of four is paired with each transferee block of four, and
                // every pair gets its own page. For example, 6 beneficiaries and 5 transferees
                // give i = 1, 5 and j = 1, 5, which makes 4 pages. A unit with zero beneficiaries
                // or zero transferees gets no page.
                for (int i = 1; i <= ui.Beneficiari.Count(); i += righeBen)
                {
                    for (int j = 1; j <= ui.Cessionari.Count(); j += righeCessionari)
                    {
                        // A new page must exist before its background and text are drawn,
                        // otherwise they would land on the previous page.
                        AddPage();

                        AddBackgroundImage(CERTIFICAZIONE);

                        // The header is repeated because every certification page carries it.
                        ScriviDatiTestata(model);

                        WriteText(60F, 123F, model.TipologiaInterventoDetrazioneString, PdfTextAlign.Left);
                        WriteText(124F, 123F, model.InterventoSuperbonusString, PdfTextAlign.Left);
                        WriteText(186F, 123F, model.ImmobileConRestrizioniEdilizieString, PdfTextAlign.Left);
                        // This is the number of units in the whole model, not in the current unit,
                        // so every page shows the same count.
                        WriteText(253F, 123F, lstUI.Count().ToString(), PdfTextAlign.Left);
                        // "N0" formats without decimals and with group separators from the current
                        // culture. Right alignment puts the x coordinate at the end of the number.
                        WriteText(388F, 123F, model.ImportoComplessivaSpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                        // A year of 0 is treated as unset and left blank. The same rule applies to
                        // NumeroSal and PrimoAnnoSostenimentoSpesa below.
                        WriteText(450F, 123F, model.AnnoSostenimentoSpesa == 0 ? "" : model.AnnoSostenimentoSpesa.ToString(), PdfTextAlign.Left);
                        WriteText(510F, 123F, model.Periodo2020.ToString(), PdfTextAlign.Left);
                        WriteText(548F, 123F, model.EdiliziaLibera ? "X" : "", PdfTextAlign.Left);
                        // The progress-payment fields are filled only when StatoAvanzamentoLavori
                        // is true. Otherwise that row stays blank.
                        if (model.StatoAvanzamentoLavori)
                        {
                            WriteText(59F, 172F, model.NumeroSal == 0 ? "" : model.NumeroSal.ToString(), PdfTextAlign.Left);
                            WriteText(133F, 172F, model.ProtocolloTelematicoTrasmissionePrimaComunicazione, PdfTextAlign.Left);
                            WriteText(263F, 172F, model.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo, PdfTextAlign.Left);
                            WriteText(370F, 172F, model.PrimoAnnoSostenimentoSpesa == 0 ? "" : model.PrimoAnnoSostenimentoSpesa.ToString(), PdfTextAlign.Left);
                        }
                        //UNITA IMMOBILIARE
                        WriteText(89F, 245F, ui.DatiCatastali.CodiceComune, PdfTextAlign.Left);
                        WriteText(262F, 245F, ui.DatiCatastali.TipologiaImmobile, PdfTextAlign.Left);
                        WriteText(368F, 245F, ui.DatiCatastali.SezioneUrbanaComuneCatastale, PdfTextAlign.Left);
                        WriteText(90F, 268F, ui.DatiCatastali.Foglio, PdfTextAlign.Left);
                        WriteText(220F, 268F, ui.DatiCatastali.ParticellaA, PdfTextAlign.Left);
                        WriteText(333F, 268F, ui.DatiCatastali.ParticellaB, PdfTextAlign.Left);
                        WriteText(500F, 268F, ui.DatiCatastali.Subalterno, PdfTextAlign.Left);
                        WriteText(245f, 365f, "", PdfTextAlign.Left); //Quota DFniziale 
                        WriteText(472f, 365f, "", PdfTextAlign.Left); //Quota DFniziale rata   

                        //BENEFICIARI
                        WriteText(128F, 413F, "", PdfTextAlign.Right);//Spesa sostenuta totale
                        WriteText(294F, 413F, "", PdfTextAlign.Right);//Spesa complessiva sostenuta nella quota
                        WriteText(383F, 413F, "", PdfTextAlign.Left);//Superbonus prima casa

                        // i is 1-based, so Skip(i - 1) selects this page's block. For example, i =
                        // 5 takes beneficiaries 5 to 8, or fewer on the last block.
                        var lstBeneficiari = ui.Beneficiari.Skip(i - 1).Take(righeBen).ToList();
                        var row = 1;
                        // Collects, for this page only, the tax codes of beneficiaries whose
                        // option is "A". The transferee loop checks against this list.
                        List<string> cfBenOptatoCedente = new List<string>();
                        foreach (var ben in lstBeneficiari)
                        {
                            if (ben.TipologiaOpzione == "A")
                                cfBenOptatoCedente.Add(ben.CodiceFiscaleCondominoBeneficiario);
                            // Each row number maps to a fixed vertical position: 483, 509, 532 and
                            // 556. Take(righeBen) keeps row from going past 4.
                            switch (row)
                            {
                                case 1:
                                    WriteText(53f, 483f, ben.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left);
                                    WriteText(267f, 483f, ben.TipologiaOpzione, PdfTextAlign.Left);
                                    WriteText(411f, 483f, ben.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552f, 483f, ben.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                                case 2:
                                    WriteText(53f, 509f, ben.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left);
                                    WriteText(267f, 509f, ben.TipologiaOpzione, PdfTextAlign.Left);
                                    WriteText(411f, 509f, ben.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552f, 509f, ben.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                                case 3:
                                    WriteText(53f, 532f, ben.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left);
                                    WriteText(267f, 532f, ben.TipologiaOpzione, PdfTextAlign.Left);
                                    WriteText(411f, 532f, ben.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552f, 532f, ben.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                                case 4:
                                    WriteText(53f, 556f, ben.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left);
                                    WriteText(267f, 556f, ben.TipologiaOpzione, PdfTextAlign.Left);
                                    WriteText(411f, 556f, ben.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552f, 556f, ben.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                            }
                            row++;
                        }

                        //CESSIONARI
                        var lstCessionari = ui.Cessionari.Skip(j - 1).Take(righeCessionari).ToList();
                        // Restarts the row counter so the transferee rows begin at the first
                        // position, 652.
                        row = 1;
                        foreach (var item in lstCessionari)
                        {
                            // A transferee linked to a beneficiary who chose option "A" gets type
                            // "0". Other transferees get their own type string. The match uses
                            // only the beneficiaries printed on the same page, so a beneficiary
                            // from another block does not affect this value.
                            string tipoCessionario = cfBenOptatoCedente.Contains(item.CodiceFiscaleCondominoBeneficiario) ? "0" : item.TipologiaCessionarioString;
                            switch (row)
                            {
                                case 1:
                                    WriteText(54f, 652f, item.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left);
                                    // The option date is printed as eight digits with WriteChar,
                                    // in the same way as the commitment date on the cover page.
                                    WriteChar(267f, 652f, item.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5d, 0, true);
                                    WriteText(500f, 652f, item.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540f, 652f, tipoCessionario, PdfTextAlign.Left);
                                    break;
                                case 2:
                                    WriteText(54f, 675f, item.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left);
                                    WriteChar(267f, 675f, item.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5d, 0, true);
                                    WriteText(500f, 675f, item.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540f, 675f, tipoCessionario, PdfTextAlign.Left);
                                    break;
                                case 3:
                                    WriteText(54f, 700f, item.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left);
                                    WriteChar(267f, 700f, item.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5d, 0, true);
                                    WriteText(500f, 700f, item.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540f, 700f, tipoCessionario, PdfTextAlign.Left);
                                    break;
                                case 4:
                                    WriteText(54f, 724f, item.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left);
                                    WriteChar(267f, 724f, item.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5d, 0, true);
                                    WriteText(500f, 724f, item.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540f, 724f, tipoCessionario, PdfTextAlign.Left);
                                    break;
                            }
                            row++;
                        }

                        NumeroPagine++;
                    }
                }
            }

            // Writes the finished document to TempFileName. The returned path points to the saved
            // file.
            Save();

            return TempFileName;
        }

        /// <summary>
        /// This writer renders only the 2022 model. Passing the 2021 model raises
        /// NotSupportedException.
        /// </summary>
        public string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2021 model)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The 2023 model is not supported by this writer either and raises NotSupportedException.
        /// </summary>
        public string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2023 model)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Calls made through the general interface type also throw, even when the object passed is
        /// a 2022 model. The caller must use the concrete 2022 overload.
        /// </summary>
        public string GeneraPdf(ICessioneCreditoRiqualificazioneEnergetica model)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
