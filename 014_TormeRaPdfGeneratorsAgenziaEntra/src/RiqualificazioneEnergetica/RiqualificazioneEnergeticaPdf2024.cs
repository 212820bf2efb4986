/*
 * Renders a 2024 energy-requalification credit-transfer model as a PDF. GeneraPdf accepts only a
 * CessioneCreditoRiqualificazioneEnergetica2024, draws a front page on the 01 background, then
 * adds certification pages on the 02 background. For each property unit it takes beneficiaries and
 * transferees in blocks of four, making one page for each pairing of a beneficiary block with a
 * transferee block, and ScriviDatiTestata repeats the header on every such page. All text is
 * placed at fixed coordinates through WriteText and WriteChar, and Save stores the result at
 * TempFileName, whose path is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Utils;

namespace TormeRa.PdfGenerators.AgenziaEntrate.RiqualificazioneEnergetica
{
    /// <summary>
    /// Uses the inherited CreateDocument, AddPage, AddBackgroundImage, WriteText, WriteChar and
    /// Save; its own state is only the background folder below.
    /// </summary>
    public class RiqualificazioneEnergeticaPdf2024: BasePDFGenerator, IRiqualificazioneEnergeticaPdfWriter
    {
        /// <summary>
        /// The trailing backslash is needed because FRONTESPIZIO and CERTIFICAZIONE join the folder
        /// and file name with string.Format, not Path.Combine, so the front page resolves to this
        /// folder followed directly by 01.PNG.
        /// </summary>
        private string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"DetrazioneFiscale\2024\");
        #region Path Sfondi

        private string FRONTESPIZIO => string.Format("{0}{1}.PNG", BASE_FOLDER, "01");
        private string CERTIFICAZIONE => string.Format("{0}{1}.PNG", BASE_FOLDER, "02");

        #endregion

        #region Generazione PDF


        #region 2024

        /// <summary>
        /// Writes the header of a certification page. TipologiaInvio 1 or 2 adds the condominium
        /// fiscal code and the protocol as identifier-progressive, then labels the page
        /// SOSTITUZIONE for 1 or ANNULLAMENTO for 2; any other value leaves the whole header empty.
        /// </summary>
        private void ScriviDatiTestata(CessioneCreditoRiqualificazioneEnergetica2024 model)
        {
            if (model.TipologiaInvio == 1 || model.TipologiaInvio == 2)
            {
                WriteText(27, 32, "Cod. Fiscale: " + model.CodiceFiscaleCondominio, PdfTextAlign.Left, true);
                WriteText(27, 42, string.Format("Protocollo: {0}-{1}", model.ProtocolloTelematicoIdentificativo, model.ProtocolloTelematicoProgressivo), PdfTextAlign.Left, true);
            }

            switch (model.TipologiaInvio)
            {
                case 1:
                    WriteText(27, 52, "SOSTITUZIONE", PdfTextAlign.Left, true);
                    break;
                case 2:
                    WriteText(29, 52, "ANNULLAMENTO", PdfTextAlign.Left, true);
                    break;
            }
        }

        /// <summary>
        /// The cast uses as, so both a null argument and a model of another year reach the generic
        /// Exception before any document is created.
        /// </summary>
        public string GeneraPdf(ICessioneCreditoRiqualificazioneEnergetica modelInterface)
        {
            var model = modelInterface as CessioneCreditoRiqualificazioneEnergetica2024;
            if (model == null)
            {
                throw new Exception("Modello da implementare.");
            }
            // A TempFileName already set is kept and the PDF is saved there; only a blank one gets
            // a fresh .pdf temp file from FileUtils.
            if (string.IsNullOrWhiteSpace(TempFileName))
            {
                TempFileName = FileUtils.GetTempFile(".pdf");
            }

            CreateDocument();

            // No AddPage precedes this background, so the front page is whatever page
            // CreateDocument leaves current; every later page is opened explicitly in the loop
            // below.
            AddBackgroundImage(FRONTESPIZIO);

            WriteText(110, 193, "", PdfTextAlign.Left, true);
            WriteText(110, 218, "", PdfTextAlign.Left, true);
            WriteText(307, 218, "", PdfTextAlign.Left, true);
            WriteText(110, 279, "", PdfTextAlign.Left, true);
            WriteText(405, 279, "", PdfTextAlign.Left, true);
            WriteText(363, 323, "", PdfTextAlign.Left, true);
            WriteText(140, 410, model.CodiceFiscaleCondominio, PdfTextAlign.Left, true);
            WriteText(445, 410, model.CondominioMinimoString, PdfTextAlign.Left, true);
            WriteText(305, 435, model.CodiceFiscaleAmministratoreOIncaricato, PdfTextAlign.Left, true);
            WriteText(60, 460, model.EMailAmministratoreOIncaricato, PdfTextAlign.Left, true);
            WriteText(365, 460, model.FirmaAmministratoreOIncaricato, PdfTextAlign.Left, true);
            WriteText(140, 532, model.CodiceFiscaleIncaricato, PdfTextAlign.Left, true);
            // The commitment date goes to WriteChar as the eight digits of its ddMMyyyy form, e.g.
            // 5 March 2024 becomes 05032024.
            WriteChar(104, 556, model.DataImpegno.ToString("ddMMyyyy"), 14.5f, 0, true);
            WriteText(365, 556, model.FirmaIncaricato, PdfTextAlign.Left, true);
            WriteText(170, 640, model.CodiceFiscaleResponsabileCAF, PdfTextAlign.Left, true);
            WriteText(415, 640, model.CodiceFiscaleCAF, PdfTextAlign.Left, true);
            WriteText(170, 665, model.CodiceFiscaleProfessionista, PdfTextAlign.Left, true);
            WriteText(365, 687, model.FirmaResponsabileCAFOProfessionista, PdfTextAlign.Left, true);
            WriteText(126, 735, model.CodiceIdentificativoENEA, PdfTextAlign.Left, true);
            WriteText(450, 735, model.PolizzaAssicurativaString, PdfTextAlign.Left, true);
            WriteText(112, 785, model.CodiceIdentificativoAsseverazione, PdfTextAlign.Left, true);
            WriteText(342, 785, model.CodiceFiscaleProfessionistaAsseverazioneRischioSismico, PdfTextAlign.Left, true);
            WriteText(551, 785, model.PolizzaAssicurativaRischioSismicoString, PdfTextAlign.Left, true);

            // With take at 4, skipBenf and skipCess run 1, 5, 9 and so on, and the transferee loop
            // restarts for every beneficiary block. A unit with 6 beneficiaries and 5 transferees
            // gives four pages: beneficiaries 1-4 with transferees 1-4, 1-4 with 5, 5-6 with 1-4,
            // and 5-6 with 5. A unit with no beneficiaries or no transferees produces no
            // certification page.
            var unitaImmobiliari = model.GetUnitaImmobiliari();
            var take = 4;
            foreach (var uI in unitaImmobiliari)
            {
                var page = 0;
                for (var skipBenf = 1; skipBenf <= uI.Beneficiari.Count(); skipBenf += take)
                {
                    for (var skipCess = 1; skipCess <= uI.Cessionari.Count(); skipCess += take)
                    {
                        AddPage();
                        AddBackgroundImage(CERTIFICAZIONE);

                        // The header and the general intervention data below are written again on
                        // every certification page of every unit.
                        ScriviDatiTestata(model);

                        WriteText(60, 123, model.TipologiaInterventoDetrazioneString, PdfTextAlign.Left, true);
                        // The type string is parsed by Convert.ToInt32 at each comparison: a null
                        // string counts as 0 and fails the test, while non-numeric text throws
                        // FormatException. For example 20 falls in 19-21 and prints the superbonus
                        // value, while 17 leaves that field empty.
                        if (Convert.ToInt32(model.TipologiaInterventoDetrazioneString) >= 4 && Convert.ToInt32(model.TipologiaInterventoDetrazioneString) <= 16
                            || (Convert.ToInt32(model.TipologiaInterventoDetrazioneString) >= 19 && Convert.ToInt32(model.TipologiaInterventoDetrazioneString) <= 21)
                            || Convert.ToInt32(model.TipologiaInterventoDetrazioneString) == 26 || Convert.ToInt32(model.TipologiaInterventoDetrazioneString) == 27)
                        {
                            /// 4 <= tipologia <= 16 || 19 <= tipologia <= 21 || tipologia == 26 || tipologia == 27
                            WriteText(124, 123, model.InterventoSuperbonusString, PdfTextAlign.Left, true);
                        }
                        WriteText(186, 123, model.ImmobileConRestrizioniEdilizieString, PdfTextAlign.Left, true);
                        // This is the total number of units, not the position of the current one,
                        // so the same count appears on every page.
                        WriteText(253, 123, unitaImmobiliari.Count().ToString(), PdfTextAlign.Left, true);
                        // N0 uses the current culture's group separator and rounds away decimals,
                        // e.g. 12345.6 prints as 12,346 under en-US.
                        WriteText(388, 123, model.ImportoComplessivaSpesaSostenuta.ToString("N0"), PdfTextAlign.Right, true);
                        // A year of 0 is treated as not given and left blank; NumeroSal and
                        // PrimoAnnoSostenimentoSpesa follow the same rule in the block below.
                        WriteText(450, 123, model.AnnoSostenimentoSpesa == 0 ? "" : model.AnnoSostenimentoSpesa.ToString(), PdfTextAlign.Left, true);
                        WriteText(510, 123, model.Periodo2020.ToString(), PdfTextAlign.Left, true);
                        WriteText(548, 123, model.EdiliziaLibera ? "X" : "", PdfTextAlign.Left, true);

                        // The NumeroSal row, the first-communication protocol and its first year
                        // are printed only when StatoAvanzamentoLavori is true.
                        if (model.StatoAvanzamentoLavori)
                        {
                            WriteText(59, 172, model.NumeroSal == 0 ? "" : model.NumeroSal.ToString(), PdfTextAlign.Left, true);
                            WriteText(133, 172, model.ProtocolloTelematicoTrasmissionePrimaComunicazione, PdfTextAlign.Left, true);
                            WriteText(263, 172, model.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo, PdfTextAlign.Left, true);
                            WriteText(370, 172, model.PrimoAnnoSostenimentoSpesa == 0 ? "" : model.PrimoAnnoSostenimentoSpesa.ToString(), PdfTextAlign.Left, true);
                        }

                        // Cadastral data comes from the current unit, so unlike the fields above
                        // it changes from unit to unit.
                        WriteText(89, 245, uI.DatiCatastali.CodiceComune, PdfTextAlign.Left, true);
                        WriteText(262, 245, uI.DatiCatastali.TipologiaImmobile, PdfTextAlign.Left, true);
                        WriteText(368, 245, uI.DatiCatastali.SezioneUrbanaComuneCatastale, PdfTextAlign.Left, true);
                        WriteText(90, 268, uI.DatiCatastali.Foglio, PdfTextAlign.Left, true);
                        WriteText(220, 268, uI.DatiCatastali.ParticellaA, PdfTextAlign.Left, true);
                        WriteText(333, 268, uI.DatiCatastali.ParticellaB, PdfTextAlign.Left, true);
                        WriteText(500, 268, uI.DatiCatastali.Subalterno, PdfTextAlign.Left, true);

                        WriteText(245, 365, "", PdfTextAlign.Left, true);
                        WriteText(472, 365, "", PdfTextAlign.Left, true);

                        WriteText(128, 413, "", PdfTextAlign.Right, true);
                        WriteText(294, 413, "", PdfTextAlign.Right, true);
                        WriteText(383, 413, "", PdfTextAlign.Left, true);

                        // skipBenf is 1-based, hence Skip(skipBenf - 1): the block starting at 5
                        // skips four beneficiaries and takes up to four more.
                        var benificiari = uI.Beneficiari.Skip(skipBenf - 1).Take(take).ToList();
                        var i = 1;
                        // Holds the fiscal codes of beneficiaries with option A, but only those in
                        // this page's block; it is rebuilt for every page and read by the
                        // transferee rows below.
                        var opzioniA = new List<string>();
                        foreach (var benef in benificiari)
                        {
                            if (benef.TipologiaOpzione == "A")
                            {
                                opzioniA.Add(benef.CodiceFiscaleCondominoBeneficiario);
                            }
                            // i is the row inside the block, mapped to the fixed heights 483, 509,
                            // 532 and 556; Take(take) keeps it from passing 4.
                            switch (i)
                            {
                                case 1:
                                    WriteText(53, 483, benef.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left, true);
                                    WriteText(267, 483, benef.TipologiaOpzione, PdfTextAlign.Left, true);
                                    WriteText(411, 483, benef.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right, true);
                                    WriteText(552, 483, benef.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right, true);
                                    break;
                                case 2:
                                    WriteText(53, 509, benef.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left, true);
                                    WriteText(267, 509, benef.TipologiaOpzione, PdfTextAlign.Left, true);
                                    WriteText(411, 509, benef.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right, true);
                                    WriteText(552, 509, benef.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right, true);
                                    break;
                                case 3:
                                    WriteText(53, 532, benef.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left, true);
                                    WriteText(267, 532, benef.TipologiaOpzione, PdfTextAlign.Left, true);
                                    WriteText(411, 532, benef.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right, true);
                                    WriteText(552, 532, benef.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right, true);
                                    break;
                                case 4:
                                    WriteText(53, 556, benef.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left, true);
                                    WriteText(267, 556, benef.TipologiaOpzione, PdfTextAlign.Left, true);
                                    WriteText(411, 556, benef.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right, true);
                                    WriteText(552, 556, benef.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right, true);
                                    break;
                            }

                            i++;
                        }

                        // Transferee blocks use the same 1-based selection, independent of which
                        // beneficiary block this page shows.
                        var cessionari = uI.Cessionari.Skip(skipCess - 1).Take(take).ToList();

                        // The row counter restarts for the transferee table, whose rows sit at
                        // 652, 675, 700 and 724.
                        i = 1;
                        foreach (var cess in cessionari)
                        {
                            // A transferee whose linked beneficiary chose option A in this page's
                            // block prints type 0; every other one prints its own
                            // TipologiaCessionarioString. An option-A beneficiary shown only in
                            // another page's block does not change this row.
                            string tipoScontoOCessione = opzioniA.Contains(cess.CodiceFiscaleCondominoBeneficiario) ? "0" : cess.TipologiaCessionarioString;

                            switch (i)
                            {
                                case 1:
                                    WriteText(54, 652, cess.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left, true);
                                    // The option date is written as ddMMyyyy digits through
                                    // WriteChar, like the commitment date on the front page.
                                    WriteChar(267, 652, cess.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5f, 0, true);
                                    WriteText(500, 652, cess.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right, true);
                                    WriteText(540, 652, tipoScontoOCessione, PdfTextAlign.Left, true);
                                    break;
                                case 2:
                                    WriteText(54, 675, cess.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left, true);
                                    WriteChar(267, 675, cess.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5f, 0, true);
                                    WriteText(500, 675, cess.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right, true);
                                    WriteText(540, 675, tipoScontoOCessione, PdfTextAlign.Left, true);
                                    break;
                                case 3:
                                    WriteText(54, 700, cess.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left, true);
                                    WriteChar(267, 700, cess.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5f, 0, true);
                                    WriteText(500, 700, cess.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right, true);
                                    WriteText(540, 700, tipoScontoOCessione, PdfTextAlign.Left, true);
                                    break;
                                case 4:
                                    WriteText(54, 724, cess.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left, true);
                                    WriteChar(267, 724, cess.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5f, 0, true);
                                    WriteText(500, 724, cess.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right, true);
                                    WriteText(540, 724, tipoScontoOCessione, PdfTextAlign.Left, true);
                                    break;
                            }

                            i++;
                        }
                        page++;
                    }

                }

            }


            // Save runs once, after every page is drawn; the returned path is the one set or kept
            // at the start.
            Save();
            return TempFileName;
        }

        /// <summary>
        /// A caller holding a 2021 model typed as such binds to this overload and gets
        /// NotSupportedException; the same holds for the 2022 and 2023 overloads below, unlike the
        /// generic Exception from the interface overload.
        /// </summary>
        public string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2021 model)
        {
            throw new NotSupportedException();
        }

        public string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2022 model)
        {
            throw new NotSupportedException();
        }

        public string GeneraPdf(CessioneCreditoRiqualificazioneEnergetica2023 model)
        {
            throw new NotSupportedException();
        }

        #endregion


        #endregion
        

    }
}
