/*
 * Renders a 2019 CU form, read from the model's XML, onto page background images and saves it as a
 * PDF through the base generator. GeneraPdf builds one file: a cover page, then a certification
 * page and a self-employment income page for every certification. GeneraPdfFornitori builds the
 * same pair of pages as a separate file for each certification that has a supplier id, and maps
 * each id to its file. Both methods share TempFileName, the background paths and TruncAndFormat.
 * Each document follows the same order: CreateDocument, background plus writes, AddPage before
 * every further page, then Save.
 */
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2019;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
    
    /// <summary>
    /// The document being built and TempFileName live in the inherited base, so both generation
    /// methods work on this shared instance state; GeneraPdfFornitori cycles it once per output
    /// file.
    /// </summary>
    public class CUPdf2019 : BasePDFGenerator,ICUPdfWriter
    {
        #region FRONTESPIZIO       
        /// <summary>
        /// Background for the cover page, rebuilt from BASE_FOLDER on every read.
        /// </summary>
        string FRONTESPIZIO
        {
            get
            {
                 
                return $"{BASE_FOLDER}01.PNG";
            }

        }
        /// <summary>
        /// Background for each certification page, used by both generation methods.
        /// </summary>
        string CERTIFICAZIONE
        {
            get
            {
                return $"{BASE_FOLDER}02.PNG";
            }
        }
        /// <summary>
        /// Background for the self-employment income page that follows each certification page.
        /// </summary>
        string LAVORO_AUTONOMO
        {
            get
            {
                return $"{BASE_FOLDER}03.PNG";
            }
        }


        /// <summary>
        /// The trailing backslash matters because the properties above append file names by plain
        /// string concatenation; without it "01.PNG" would be glued onto the folder name "2019"
        /// instead of landing inside it.
        /// </summary>
        string BASE_FOLDER = System.IO.Path.Combine(PdfTools.DirectorySfondi, @"CU\2019\");

        #endregion

        #region Functions
        /// <summary>
        /// The pattern always prints two decimals, using the current culture's separator. It must
        /// stay in step with decimalDigits, since TruncAndFormat truncates to decimalDigits places
        /// but prints with this fixed pattern.
        /// </summary>
        string numberFormat = "{0:0.00}";
        int decimalDigits = 2;

        /// <summary>
        /// Cuts to decimalDigits places instead of rounding. With 2 digits the factor is 100, so
        /// 12.349 becomes 1234.9, truncates to 1234 and prints as 12.34. Math.Truncate goes toward
        /// zero, so -12.349 gives -12.34, and zero prints as 0.00. A value large enough that
        /// multiplying by the factor leaves the decimal range throws OverflowException.
        /// </summary>
        string TruncAndFormat(decimal value)
        {
            // Calcola il fattore di troncamento
            decimal factor = (decimal)Math.Pow(10, decimalDigits);
            // Tronca il valore a decimalDigits cifre decimali
            decimal truncatedValue = Math.Truncate(value * factor);
            // Dividi di nuovo il valore troncato per il fattore
            truncatedValue /= factor;
            // Formatta il valore troncato
            return string.Format(numberFormat, truncatedValue);
        }
        #endregion
        #region ICUPdfWriter Members

        /// <summary>
        /// Returns the path of the single PDF that holds the cover and every certification.
        /// </summary>
        public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale)
        {

            // Only a blank name is replaced by a new temporary .pdf path, so a name set on the
            // instance beforehand is kept.
            if (string.IsNullOrWhiteSpace(this.TempFileName))
                this.TempFileName = TormeRa.Utils.FileUtils.GetTempFile(".pdf");
            
   
            // All printed data comes from the deserialized XML; the model itself is used only for
            // its session and its condominium's studio in the signature lookup.
            CU_2019 mod = CU_2019.LoadFromXml(modello.XmlData);

            Image firmadigitale = null;
            // The signature is looked up once, before any page is drawn, and reused on every
            // certification page. It comes from the administrator whose fiscal code equals the
            // signer's and who belongs to the condominium's studio. If none matches or that
            // administrator has no image, the pages carry only the typed name.
            if (aggiungiFirmaDigitale)
            {
                Amministratore amm = (from a in modello.Session.Query<Amministratore>() where a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id select a).FirstOrDefault();
                if (amm != null && amm.FirmaDigitale != null)
                    firmadigitale = TormeRa.Utils.ImageUtils.ScaleImage(amm.FirmaDigitale,250,70);
            }

            // CreateDocument must come before the first background. The cover occupies the
            // document's first page, so no AddPage is called before it.
            this.CreateDocument();
            #region Frontespizio
            this.AddBackgroundImage(this.FRONTESPIZIO);
            // Codice fiscale Percipiente o in caso di percipiente geisoggetto pubblico codice fiscale dell’ente o della società.
            WriteChar(332, 123, mod.Sostituto.CodiceFiscale, 14.5);
            // Invio Certificato
            WriteText(181, 157, "X", PdfTextAlign.Center,mod.Annullamento);
            // Cancellation and replacement each pass their own flag as the last argument, so the
            // two X marks depend on those values independently.
            WriteText(361, 157, "X", PdfTextAlign.Center, mod.Sostituzione);
            //Dati del Sostituto d’imposta
            // Codice fiscale
            WriteText(117, 195, mod.Sostituto.CodiceFiscale, true);
            // Denominazione
            WriteText(117, 230, mod.Sostituto.Denominazione, true);
            // Telefono
            WriteText(117, 265, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
            // E-mail
            WriteText(247, 265, mod.Sostituto.Email, true);
            //Dati del Firmatario
            // Codice fiscale del firmatario
            WriteText(117, 303, mod.Firmatario.CodiceFiscale, true);
            // Codice carica
            WriteText(335, 303, mod.Firmatario.CodiceCarica, true);
            // Codice fisacale in caso di CODICE CARICA 1 O 2
            WriteChar(405, 303, mod.Firmatario.CodiceFiscaleSocieta, 14.5);
            // Cognome/Denominazione                            
            WriteText(117, 337, mod.Firmatario.Cognome, true);
            // Nome
            WriteText(354, 337, mod.Firmatario.Nome, true);
            // Numero totale di pagine
            WriteText(155, 373, $"{mod.Certificazioni.Count}", PdfTextAlign.Center, true);
            // DATA + RAGIONE SOCIALE + COGNOME/NOME DEL SOSTITUTO DI IMPOSTA O DI CHI LO RAPPRESENTA 
            WriteText(370, 373, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", true);
            // CODICE FISCALE INTERMEDIARIO
            WriteText(218, 409, mod.PresentazioneTelematica.CodiceFiscaleIntermediario, true);
            //Scelta dell’Impegno 
            //X   Sottoscrizione
            WriteText(549, 434, $"{mod.PresentazioneTelematica.Impegno}", PdfTextAlign.Center, true);
            //Data dell’impegno alla presentazione della dichiarazione
            WriteText(174, 460, $"{mod.PresentazioneTelematica.DataImpegno:dd}", true);
            // The commitment date is split over three boxes (day, month and four-digit year), each
            // formatted separately from the same value.
            WriteText(197, 460, $"{mod.PresentazioneTelematica.DataImpegno:MM}", true);
            WriteText(218, 460, $"{mod.PresentazioneTelematica.DataImpegno:yyyy}", true);
             // Codice fiscale intermediario telematico
            WriteText(371, 458, mod.PresentazioneTelematica.FirmaIntermediario, true);
            #endregion

            #region certificazioni
            // Sorting by surname, then first name, fixes the page order. Certifications with equal
            // names keep their XML order because OrderBy is a stable sort. Each pass adds exactly
            // two pages, so the file has 1 + 2 × count pages; for example, 3 certifications give 7
            // pages.
            foreach (CU_2019_Certificazione cf in mod.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {


                // AddPage comes before each background because the cover, or the previous income
                // page, already fills the current page.
                this.AddPage();
                this.AddBackgroundImage(this.CERTIFICAZIONE);

                // The form year and the substitute's data are written again on every certification
                // page, so this block repeats in each pass.
                WriteText(492, 87, $"{mod.AnnoRiferimento}", PdfTextAlign.Center, true);
                //A. Dati del sostituto d’imposta o dell’intermediario che lo rappresenta
                //Codice Fiscale
                WriteText(125, 160, mod.Sostituto.CodiceFiscale, true);
                //Denominazione/Cognome e nome del sostituto d’imposta o dell’intermediario
                WriteText(268, 160, mod.Sostituto.Denominazione, true);
                //Comune
                WriteText(125, 182, mod.Sostituto.Comune, true);
                //Prov
                WriteText(326, 182, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
                //CAP
                WriteText(365, 182, mod.Sostituto.Cap, PdfTextAlign.Center, true);
                //Indirizzo
                WriteText(397, 182, mod.Sostituto.Indirizzo, true);
                //Telefono
                WriteText(125, 207, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                //E-mail
                WriteText(268, 207, mod.Sostituto.Email, true);
                //Codice di attività
                WriteText(489, 207, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center,true);

                //B. Dati anagrafici del percipiente
                WriteText(125, 232, cf.CodiceFiscale, true);
                //codice fiscale o denominazione
                WriteText(268, 232, cf.Cognome, true);
                //nome
                WriteText(441, 232, cf.Nome, true);
                //Sesso
                WriteText(127, 265, cf.Sesso, PdfTextAlign.Center,true);
                //Data di nascita
                WriteText(152, 265, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                // When there is no birth date, each interpolated part is an empty string and
                // HasValue gives false as the flag for all three boxes.
                WriteText(174, 265, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                WriteText(203, 265, $"{cf.DataNascita:yyyy}",PdfTextAlign.Center, cf.DataNascita.HasValue);
                
                //Comune di nascita
                WriteText(233, 265, cf.ComuneNascita, true);
                //Prov.
                WriteText(372, 265, cf.ProvinciaNascita, PdfTextAlign.Center,true);
                //C.F. del rappresentante
                WriteText(125, 373, cf.CodiceFiscaleRappresentante, true);

                //Data 
                WriteText(133, 484, $"{mod.DataCertificazione:dd}", PdfTextAlign.Center, true);
                // The certification date is split into day, month and year boxes in the same way
                // as the other dates.
                WriteText(156, 484, $"{mod.DataCertificazione:MM}", PdfTextAlign.Center,true);
                WriteText(183, 484, $"{mod.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
                //Firma del rappresentante
                WriteText(376, 484, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", PdfTextAlign.Center, true);
                // Subtracting half the image width centres the signature on x = 375; for example,
                // a 250-pixel-wide image starts at x = 250.
                if (aggiungiFirmaDigitale && firmadigitale != null)
                    this.AddImage("firma",firmadigitale, 375-firmadigitale.Width/2, 485);

                // The second page of each pair carries the income and withholding figures of the
                // same certification.
                this.AddPage();
                this.AddBackgroundImage(this.LAVORO_AUTONOMO);

                
                // c and cf refer to the same certification object; the figures below read through
                // c.
                CU_2019_Certificazione c = cf;
                //ANAGRAFICA

                WriteText(125, 39, cf.CodiceFiscale, true);
                // The module number is the constant "01" on every income page, written with the
                // same 14.5 used for the character-box fields on the cover.
                WriteChar(542, 39, "01", 14.5, 0);


                //LAVORO AUTONOMO                              
                WriteText(130, 125, cf.Causale, PdfTextAlign.Center, true);
                // A null year and a zero year are treated alike: both give false as the flag for
                // this box.
                WriteText(177, 160, $"{c.AnnoRiferimento}", PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault(0) != 0);
                // The advance-payment mark passes Anticipazione as its flag.
                WriteText(225, 160, "x", PdfTextAlign.Center, c.Anticipazione);
                // Amounts are truncated to two decimals and right-aligned on the given x. Every
                // amount is passed with a true flag, so a zero amount still goes through as 0.00.
                WriteText(405, 160, TruncAndFormat(c.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                WriteText(555, 160, TruncAndFormat(c.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);

                // The code for other non-taxed sums gets a true flag only when that amount is
                // non-zero, while the amount beside it is always passed with true.
                WriteText(134, 195, $"{c.AltreSommeNSRCodice}", PdfTextAlign.Center, c.AltreSommeNSR != 0);
                WriteText(260, 195, TruncAndFormat(c.AltreSommeNSR), PdfTextAlign.Right, true);
                WriteText(405, 195, TruncAndFormat(c.Imponibile), PdfTextAlign.Right, true);
                WriteText(555, 195, TruncAndFormat(c.RitenuteAcconto), PdfTextAlign.Right, true);

                WriteText(260, 232, TruncAndFormat(c.RitenuteImposta), PdfTextAlign.Right, true);
                WriteText(405, 232, TruncAndFormat(c.RitenuteSospese), PdfTextAlign.Right, true);
                WriteText(555, 232, TruncAndFormat(c.AddRegAcconto), PdfTextAlign.Right, true);

                WriteText(260, 269, TruncAndFormat(c.AddRegImposta), PdfTextAlign.Right, true);
                WriteText(405, 269, TruncAndFormat(c.AddRegSospesa), PdfTextAlign.Right, true);
                WriteText(555, 269, TruncAndFormat(c.AddComAcconto), PdfTextAlign.Right, true);

                WriteText(260, 304, TruncAndFormat(c.AddComImposta), PdfTextAlign.Right, true);
                WriteText(405, 304, TruncAndFormat(c.AddComSospesa), PdfTextAlign.Right, true);
                WriteText(555, 304, TruncAndFormat(c.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);

                WriteText(260, 340, TruncAndFormat(c.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                WriteText(405, 340, TruncAndFormat(c.SpeseRimborsate), PdfTextAlign.Right, true);
                WriteText(555, 340, TruncAndFormat(c.RitenuteRimborsate), PdfTextAlign.Right, true);


                


            }
            #endregion
            // Save writes the whole document (cover plus all page pairs), and the path returned is
            // that same TempFileName.
            this.Save();
           
            return this.TempFileName;
        }
        /// <summary>
        /// Metodo per creare le certificazioni per i fornitori
        /// </summary>
        /// <returns>lista con riferimento a idforitore,file pdf delle certificazioni</returns>
        public Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool aggiungiFirmaDigitale, IProgressReporter log = null, bool stampapersonalizzata=false)
        {


            // Same XML source as GeneraPdf, and the signature lookup below repeats the one there,
            // including its fallback to no image.
            CU_2019 mod = CU_2019.LoadFromXml(modello.XmlData);

           // Keys are supplier ids; Dictionary.Add throws ArgumentException if two certifications
           // share the same IdFornitore.
           Dictionary<Guid,string> res=new Dictionary<Guid, string>();

            Image firmadigitale = null;
            if (aggiungiFirmaDigitale)
            {
                Amministratore amm = (from a in modello.Session.Query<Amministratore>() where a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id select a).FirstOrDefault();
                if (amm != null && amm.FirmaDigitale != null)
                    firmadigitale = TormeRa.Utils.ImageUtils.ScaleImage(amm.FirmaDigitale, 250, 70);
            }

            // Certifications with an empty supplier id get no file. The rest are processed in
            // surname-then-name order.
            foreach (CU_2019_Certificazione cf in mod.Certificazioni
                .Where(x=>x.IdFornitore!=Guid.Empty)
                .OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
            {
                // The progress reporter is optional. Step names the certification, and the Indent
                // here is paired with the Outdent after the pages are written.
                if (log != null)
                {
                    log.Step("generazione certificazione {0}...",cf.Denominazione);
                    log.Indent();
                }

                // Each supplier gets a fresh document. Unlike GeneraPdf there is no cover page, so
                // the certification background goes straight onto the first page.
                this.CreateDocument();
            
                this.AddBackgroundImage(this.CERTIFICAZIONE);

                WriteText(492, 87, $"{mod.AnnoRiferimento}", PdfTextAlign.Center, true);
                //A. Dati del sostituto d’imposta o dell’intermediario che lo rappresenta
                //Codice Fiscale
                WriteText(125, 160, mod.Sostituto.CodiceFiscale, true);
                //Denominazione/Cognome e nome del sostituto d’imposta o dell’intermediario
                WriteText(268, 160, mod.Sostituto.Denominazione, true);
                //Comune
                WriteText(125, 182, mod.Sostituto.Comune, true);
                //Prov
                WriteText(326, 182, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
                //CAP
                WriteText(365, 182, mod.Sostituto.Cap, PdfTextAlign.Center, true);
                //Indirizzo
                WriteText(397, 182, mod.Sostituto.Indirizzo, true);
                //Telefono
                WriteText(125, 207, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
                //E-mail
                WriteText(268, 207, mod.Sostituto.Email, true);
                //Codice di attività
                WriteText(489, 207, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);

                //B. Dati anagrafici del percipiente
                WriteText(125, 232, cf.CodiceFiscale, true);
                //codice fiscale o denominazione
                WriteText(268, 232, cf.Cognome, true);
                //nome
                WriteText(441, 232, cf.Nome, true);
                //Sesso
                WriteText(127, 265, cf.Sesso, PdfTextAlign.Center, true);
                //Data di nascita
                WriteText(152, 265, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                WriteText(174, 265, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita.HasValue);
                WriteText(203, 265, $"{cf.DataNascita:yyyy}", PdfTextAlign.Center, cf.DataNascita.HasValue);

                //Comune di nascita
                WriteText(233, 265, cf.ComuneNascita, true);
                //Prov.
                WriteText(372, 265, cf.ProvinciaNascita, PdfTextAlign.Center, true);
                //C.F. del rappresentante
                WriteText(125, 373, cf.CodiceFiscaleRappresentante, true);

                //Data 
                WriteText(133, 484, $"{mod.DataCertificazione:dd}", PdfTextAlign.Center, true);
                WriteText(156, 484, $"{mod.DataCertificazione:MM}", PdfTextAlign.Center, true);
                WriteText(183, 484, $"{mod.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
                //Firma del rappresentante
                WriteText(376, 484, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", PdfTextAlign.Center, true);
                if (aggiungiFirmaDigitale && firmadigitale != null)
                    this.AddImage("firma", firmadigitale, 375 - firmadigitale.Width / 2, 485);

                // The income page follows as the second and last page of this supplier's document.
                this.AddPage();
                this.AddBackgroundImage(this.LAVORO_AUTONOMO);

               
                CU_2019_Certificazione c = cf;
                //ANAGRAFICA

                WriteText(125, 39, cf.CodiceFiscale, true);
                WriteChar(542, 39, "01", 14.5, 0);


                //LAVORO AUTONOMO                              
                WriteText(130, 125, cf.Causale, PdfTextAlign.Center, true);
                WriteText(177, 160, $"{c.AnnoRiferimento}", PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault(0) != 0);
                WriteText(225, 160, "x", PdfTextAlign.Center, c.Anticipazione);
                WriteText(405, 160, TruncAndFormat(c.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
                WriteText(555, 160, TruncAndFormat(c.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);

                WriteText(134, 195, $"{c.AltreSommeNSRCodice}", PdfTextAlign.Center, c.AltreSommeNSR != 0);
                WriteText(260, 195, TruncAndFormat(c.AltreSommeNSR), PdfTextAlign.Right, true);
                WriteText(405, 195, TruncAndFormat(c.Imponibile), PdfTextAlign.Right, true);
                WriteText(555, 195, TruncAndFormat(c.RitenuteAcconto), PdfTextAlign.Right, true);

                WriteText(260, 232, TruncAndFormat(c.RitenuteImposta), PdfTextAlign.Right, true);
                WriteText(405, 232, TruncAndFormat(c.RitenuteSospese), PdfTextAlign.Right, true);
                WriteText(555, 232, TruncAndFormat(c.AddRegAcconto), PdfTextAlign.Right, true);

                WriteText(260, 269, TruncAndFormat(c.AddRegImposta), PdfTextAlign.Right, true);
                WriteText(405, 269, TruncAndFormat(c.AddRegSospesa), PdfTextAlign.Right, true);
                WriteText(555, 269, TruncAndFormat(c.AddComAcconto), PdfTextAlign.Right, true);

                WriteText(260, 304, TruncAndFormat(c.AddComImposta), PdfTextAlign.Right, true);
                WriteText(405, 304, TruncAndFormat(c.AddComSospesa), PdfTextAlign.Right, true);
                WriteText(555, 304, TruncAndFormat(c.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);

                WriteText(260, 340, TruncAndFormat(c.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
                WriteText(405, 340, TruncAndFormat(c.SpeseRimborsate), PdfTextAlign.Right, true);
                WriteText(555, 340, TruncAndFormat(c.RitenuteRimborsate), PdfTextAlign.Right, true);

                if (log != null)
                    log.Outdent();

                // Save writes this supplier's two-page document, and the name it used is read from
                // TempFileName right after.
                this.Save();

                // The path is stored before the field is cleared. The dictionary holds its own
                // reference to the string, so clearing the field leaves the stored path intact.
                res.Add(cf.IdFornitore, this.TempFileName);

                // reinizializziamo il file name per non accavallare file
                this.TempFileName = string.Empty;

            }

            // The dictionary is empty when no certification has a supplier id.
            return res;

        }


        #endregion
    }
}
