/*
 * Fills a three-background PDF form from a CessioneCreditoRiqualificazioneEnergetica2023 model and
 * returns the path of the saved file. GeneraPdf writes model-level fields on a cover page, then
 * adds one page per pairing of a group of up to four Beneficiari with a group of up to four
 * Cessionari, for each unit returned by GetUnitaImmobiliari. Each of those pages repeats the
 * header from ScriviDatiTestata and the model-level fields, then prints the unit's DatiCatastali
 * and its two groups. Drawing goes through the inherited CreateDocument, AddPage,
 * AddBackgroundImage, WriteText, WriteChar and Save, which must run in that order. Only the 2023
 * model is supported; the other interface overloads throw.
 */
using TormeRa.Core;
using TormeRa.Model.DetrazioniFiscali;
using System;
using System.IO;
using System.Linq;


namespace TormeRa.PdfGenerators.AgenziaEntrate.RiqualificazioneEnergetica
{

    /// <summary>
    /// Instance state is limited to fixed layout settings plus TempFileName inherited from
    /// BasePDFGenerator, which GeneraPdf reads and fills.
    /// </summary>
    public class RiqualificazioneEnergeticaPdf2023 : BasePDFGenerator, IRiqualificazioneEnergeticaPdfWriter
    {
        /// <summary>
        /// The trailing backslash lets the page properties below append a file name directly,
        /// without another Path.Combine.
        /// </summary>
        private string BASE_FOLDER = Path.Combine(PdfGenerators.PdfTools.DirectorySfondi, @"DetrazioneFiscale\2023\");
        /// <summary>
        /// Used only by TruncAndFormat, together with decimalDigits; the format string fixes two
        /// decimals, so changing decimalDigits alone changes the truncation but not the printed
        /// digits.
        /// </summary>
        private string numberFormat = "{0:0.00}";
        private int decimalDigits = 2;
        /// <summary>
        /// Each page property rebuilds its path on every read, e.g. BASE_FOLDER + "01" + ".PNG" for
        /// the cover.
        /// </summary>
        private string FRONTESPIZIO
        {
            get { return $"{BASE_FOLDER}{"01"}.PNG"; }
        }
         
         

        private string CERTIFICAZIONE
        {
            get { return $"{BASE_FOLDER}{"02"}.PNG"; }
        }
        /// <summary>
        /// Path of background "03.PNG", built the same way as the other two.
        /// </summary>
        private string LAVORO_AUTONOMO
        {
            get { return $"{BASE_FOLDER}{"03"}.PNG"; }
        }
      
        /// <summary>
        /// Cuts rather than rounds: 12.349 becomes 1234.9, then 1234, then 12.34, printed as
        /// "12.34" with the current culture's decimal separator. Math.Truncate goes toward zero, so
        /// -1.239 gives -1.23.
        /// </summary>
        private string TruncAndFormat(decimal value)
        {
            decimal multiplier = (decimal)Math.Pow(10, decimalDigits);
            decimal truncated = Math.Truncate(value * multiplier);
            truncated = truncated / multiplier;

            return string.Format(numberFormat, truncated);
        }
        /// <summary>
        /// Writes the header only for TipologiaInvio 1 or 2; any other value leaves the header area
        /// empty.
        /// </summary>
        private void ScriviDatiTestata(CessioneCreditoRiqualificazioneEnergetica2023 model)
        {
            if (model.TipologiaInvio == 1 || model.TipologiaInvio == 2)
            {
                WriteText(27f, 32f, "Cod. Fiscale: " + model.CodiceFiscaleCondominio, PdfTextAlign.Left, true);
                WriteText(27f, 42f, $"Protocollo: {model.ProtocolloTelematicoIdentificativo}-{model.ProtocolloTelematicoProgressivo}", PdfTextAlign.Left, true);
            }
            // The label goes under the two header lines; values other than 1 and 2 fall through
            // the switch with nothing written.
            switch (model.TipologiaInvio)
            {
                case 1:
                    WriteText(27f, 52f, "SOSTITUZIONE");
                    break;
                case 2:
                    WriteText(29f, 52f, "ANNULLAMENTO");
                    break;
              
            } 
        }
        /// <summary>
        /// Returns the path held in TempFileName after Save. A name set before the call is kept, so
        /// repeated calls on one instance write to the same path.
        /// </summary>
        public string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2023 model)
        {
            if (String.IsNullOrWhiteSpace(TempFileName)) { TempFileName = Utils.FileUtils.GetTempFile(".pdf"); }
            // Must come before any AddBackgroundImage or WriteText, which draw on the document it
            // creates.
            CreateDocument();

              
            // The cover page takes only model-level fields; the empty WriteText calls place
            // nothing visible.
            AddBackgroundImage(FRONTESPIZIO);
            WriteText(110f, 193f, "");
            WriteText(110f, 218f, "");
            WriteText(307f, 218f, "");
            WriteText(110f, 279f, "");
            WriteText(405f, 279f, "");
            WriteText(363f, 323f, "");

            WriteText(140f, 410f, model.CodiceFiscaleCondominio);
            WriteText(445f, 410f, model.CondominioMinimoString);
            WriteText(305f, 435f, model.CodiceFiscaleAmministratoreOIncaricato);
            WriteText(60f, 460f, model.EMailAmministratoreOIncaricato);
            WriteText(365f, 460f, model.FirmaAmministratoreOIncaricato);
            WriteText(140f, 532f, model.CodiceFiscaleIncaricato);
            // The date is written as eight digits in ddMMyyyy form, e.g. 5 March 2023 becomes
            // "05032023".
            WriteChar(104f, 556f, model.DataImpegno.ToString("ddMMyyyy"), 14.5, 0);
            WriteText(365f, 556f, model.FirmaIncaricato);
            WriteText(170f, 640f, model.CodiceFiscaleResponsabileCAF);
            WriteText(415f, 640f, model.CodiceFiscaleCAF);
            WriteText(170f, 665f, model.CodiceFiscaleProfessionista);

            WriteText(365f, 687f, model.FirmaResponsabileCAFOProfessionista);
            WriteText(126f, 735f, model.CodiceIdentificativoENEA);
            WriteText(450f, 735f, model.PolizzaAssicurativaString);
            WriteText(112f, 785f, model.CodiceIdentificativoAsseverazione);
            WriteText(342f, 785f, model.CodiceFiscaleProfessionistaAsseverazioneRischioSismico);
            WriteText(551f, 785f, model.PolizzaAssicurativaRischioSismicoString);

            //Ogni pagina ha 4 + 4 righe di testo, per tutti i beneficiari e i cessionari
            var listaImm = model.GetUnitaImmobiliari();
            // Group size shared by both Skip/Take calls and both loop steps; the slot switches
            // below have exactly four cases, so raising it would drop the extra rows without
            // error.
            var blocks = 4;
             
            
            foreach (var unitaImm in listaImm)
            {
                // x and y are 1-based starts of each group. With 5 Beneficiari and 6 Cessionari, x
                // takes 1 and 5 and y takes 1 and 5, giving 4 pages. Each beneficiary group is
                // repeated alongside every cessionari group. A unit with no Beneficiari or no
                // Cessionari gets no page.
                for (int x = 1; x <= unitaImm.Beneficiari.Count(); x += blocks)
                {
                    for (int y = 1; y <= unitaImm.Cessionari.Count(); y += blocks)
                    {
                         
                              
                        // Every certification page repeats the header and the model-level fields,
                        // because each pairing of groups gets its own page.
                        AddPage();


                        AddBackgroundImage(CERTIFICAZIONE);
                        ScriviDatiTestata(model);
                        WriteText(60f, 123f, model.TipologiaInterventoDetrazioneString);
                        // Convert.ToInt32 throws FormatException if the string is not an integer.
                        // InterventoSuperbonusString is printed only for codes 4–16, 19–21, 26 and
                        // 27; for example "20" prints it and "17" does not.
                        if (((Convert.ToInt32(model.TipologiaInterventoDetrazioneString) >= 4) && (Convert.ToInt32(model.TipologiaInterventoDetrazioneString) <= 16)) ||
                           ((Convert.ToInt32(model.TipologiaInterventoDetrazioneString) >= 19) && (Convert.ToInt32(model.TipologiaInterventoDetrazioneString) <= 21)) ||
                           (Convert.ToInt32(model.TipologiaInterventoDetrazioneString) == 26) ||
                           (Convert.ToInt32(model.TipologiaInterventoDetrazioneString) == 27))
                        {
                            WriteText(124f, 123f, model.InterventoSuperbonusString);
                        }
                        WriteText(186f, 123f, model.ImmobileConRestrizioniEdilizieString);
                        // The total number of units, the same on every page, not this unit's
                        // position in the list.
                        WriteText(253f, 123f, listaImm.Count().ToString()); 
                        // "N0" rounds to a whole number and adds the culture's group separator,
                        // e.g. 12345.6 prints as "12,346" under an English culture.
                        WriteText(388f, 123f, model.ImportoComplessivaSpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                        // A year of 0 is treated as unset and printed blank; NumeroSal and
                        // PrimoAnnoSostenimentoSpesa below use the same rule.
                        WriteText(450f, 123f, (model.AnnoSostenimentoSpesa == 0 ? "" : model.AnnoSostenimentoSpesa.ToString()), PdfTextAlign.Left);
                        WriteText(510f, 123f, model.Periodo2020.ToString());
                        WriteText(548f, 123f, (model.EdiliziaLibera ? "X" : ""));
                         

                        // These fields are printed only when StatoAvanzamentoLavori is true;
                        // otherwise the row stays empty.
                        if (model.StatoAvanzamentoLavori)
                        {
                            WriteText(59f, 172f, (model.NumeroSal == 0 ? "" : model.NumeroSal.ToString()));
                            WriteText(133f, 172f, model.ProtocolloTelematicoTrasmissionePrimaComunicazione);
                            WriteText(263f, 172f, model.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo);
                            WriteText(370f, 172f, (model.PrimoAnnoSostenimentoSpesa == 0 ? "" : model.PrimoAnnoSostenimentoSpesa.ToString()));
                        }

                        WriteText(89f, 245f, unitaImm.DatiCatastali.CodiceComune);
                        WriteText(262f, 245f, unitaImm.DatiCatastali.TipologiaImmobile);

                        WriteText(368f, 245f, unitaImm.DatiCatastali.SezioneUrbanaComuneCatastale);

                        WriteText(90f, 268f, unitaImm.DatiCatastali.Foglio);
                        WriteText(220f, 268f, unitaImm.DatiCatastali.ParticellaA);
                        WriteText(333f, 268f, unitaImm.DatiCatastali.ParticellaB);
                        WriteText(500f, 268f, unitaImm.DatiCatastali.Subalterno); 
                        WriteText(245f, 365f, "");
                        WriteText(472f, 365f, ""); 
                            
                        WriteText(128f, 413f, "", PdfTextAlign.Right);
                        WriteText(294f, 413f, "", PdfTextAlign.Right);
                        WriteText(383f, 413f, "");
                         
                        // Skip(x - 1) turns the 1-based loop start into an offset; Take(blocks)
                        // caps the group at four, so idx never goes past the last switch case.
                        var raggruppaBeneficiari = unitaImm.Beneficiari.Skip(x - 1).Take(blocks).ToList();
                        var idx = 1;
                        // Rebuilt on every page, so it holds only the fiscal codes from the
                        // beneficiary group shown on this page.
                        var ceduti = new System.Collections.Generic.List<string>();
                        foreach (var ben in raggruppaBeneficiari)
                        {
                            // Beneficiaries whose TipologiaOpzione is "A" are recorded for the
                            // cessionari loop.
                            if (ben.TipologiaOpzione == "A")
                                ceduti.Add(ben.CodiceFiscaleCondominoBeneficiario);


                            // idx picks the row for the entry, from top to bottom: y 483, 509, 532
                            // and 556.
                            switch (idx)
                            {
                                case 1:
                                    WriteText(53f, 483f, ben.CodiceFiscaleCondominoBeneficiario);
                                    WriteText(267f, 483f, ben.TipologiaOpzione);
                                    WriteText(411f, 483f, ben.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552f, 483f, ben.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                                case 2:
                                    WriteText(53f, 509f, ben.CodiceFiscaleCondominoBeneficiario);
                                    WriteText(267f, 509f, ben.TipologiaOpzione);
                                    WriteText(411f, 509f, ben.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552f, 509f, ben.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                                case 3:
                                    WriteText(53f, 532f, ben.CodiceFiscaleCondominoBeneficiario);
                                    WriteText(267f, 532f, ben.TipologiaOpzione);
                                    WriteText(411f, 532f, ben.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552f, 532f, ben.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                                case 4:
                                    WriteText(53f, 556f, ben.CodiceFiscaleCondominoBeneficiario);
                                    WriteText(267f, 556f, ben.TipologiaOpzione);
                                    WriteText(411f, 556f, ben.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552f, 556f, ben.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                            }
                            idx++;
                        }
                        

                        var raggruppaCessionari = unitaImm.Cessionari.Skip(y - 1).Take(blocks).ToList(); 
                        // idx is reset so the cessionari group also starts at the first of its
                        // four rows, y 652, 675, 700 and 724.
                        idx = 1;
                        foreach (var cess in raggruppaCessionari)
                        {
                            // When a cessionario's CodiceFiscaleCondominoBeneficiario matches an
                            // "A" beneficiary on this page, "0" is printed in place of
                            // TipologiaCessionarioString. A match with a beneficiary on another
                            // page does not count.
                            string TC = ceduti.Contains(cess.CodiceFiscaleCondominoBeneficiario) ? "0" : cess.TipologiaCessionarioString;

                            switch (idx)
                            {
                                case 1:
                                    WriteText(54f, 652f, cess.CodiceFiscaleCessionarioOFornitoreSconto);
                                    WriteChar(267f, 652f, cess.DataEsercizioOpzione.ToString("ddMMyyyy"), 14.5);
                                    WriteText(500f, 652f, cess.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540f, 652f, TC);
                                    break;
                                case 2:
                                    WriteText(54f, 675f, cess.CodiceFiscaleCessionarioOFornitoreSconto);
                                    WriteChar(267f, 675f, cess.DataEsercizioOpzione.ToString("ddMMyyyy"), 14.5);
                                    WriteText(500f, 675f, cess.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540f, 675f, TC);
                                    break;
                                case 3:
                                    WriteText(54f, 700f, cess.CodiceFiscaleCessionarioOFornitoreSconto);
                                    WriteChar(267f, 700f, cess.DataEsercizioOpzione.ToString("ddMMyyyy"), 14.5);
                                    WriteText(500f, 700f, cess.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540f, 700f, TC);
                                    break;
                                case 4:   
                                    WriteText(54f, 724f, cess.CodiceFiscaleCessionarioOFornitoreSconto);
                                    WriteChar(267f, 724f, cess.DataEsercizioOpzione.ToString("ddMMyyyy"), 14.5);
                                    WriteText(500f, 724f, cess.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540f, 724f, TC);
                                    break;
                        }
                            idx++;
                        }
                    }
                }
            }
            // Written only after all units and groups are drawn, so TempFileName is the file that
            // is returned.
            Save();
            return TempFileName;
        }

        /// <summary>
        /// The 2022 model is not handled here and throws NotSupportedException.
        /// </summary>
        public string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2022 model)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The 2021 model also throws NotSupportedException.
        /// </summary>
        public string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2021 model)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A call typed only through the interface also throws, even if the object is a 2023 model,
        /// because overloads are chosen by the compile-time type.
        /// </summary>
        public string GeneraPdf(ICessioneCreditoRiqualificazioneEnergetica model)
        {
            throw new NotSupportedException();
        }
    }
}
