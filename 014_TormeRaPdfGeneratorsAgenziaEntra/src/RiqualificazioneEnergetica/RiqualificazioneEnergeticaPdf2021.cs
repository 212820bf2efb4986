/*
 * Builds the PDF of the 2021 credit-transfer communication for a condominium, and maps a year to
 * the generator that handles it. GeneraPdf for the 2021 model fills a front page from the model.
 * Then, for each unit, it adds certification pages that pair one block of up to four beneficiaries
 * with one block of up to four cessionari, repeating the header and unit data on each page.
 * ScriviDatiTestata supplies the replacement or cancellation header for those pages. The remaining
 * overloads throw NotSupportedException, and RiqualificazioneEnergeticaPdfWriter returns a
 * generator by year, or null.
 */
namespace TormeRa.PdfGenerators.AgenziaEntrate.RiqualificazioneEnergetica {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using TormeRa.Common;
    using TormeRa.Common.Extensions;
    using TormeRa.Utils;

	public class RiqualificazioneEnergeticaPdf2021 : BasePDFGenerator, IRiqualificazioneEnergeticaPdfWriter {

		/// <summary>
		/// Backgrounds come from the DetrazioneFiscale\2021 subfolder. The page properties append
		/// the numbered files 01, 02 and 03 to this path.
		/// </summary>
		readonly string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"DetrazioneFiscale\2021\");
        static string numberFormat = "{0:0.00}";
        static int decimalDigits = 2;

        string FRONTESPIZIO
        {
            get { return String.Format("{0}{1}.PNG", BASE_FOLDER, "01"); }
		}

        string CERTIFICAZIONE
        {
            get { return String.Format("{0}{1}.PNG", BASE_FOLDER, "02"); }
        }

        string LAVORO_AUTONOMO
        {
            get { return String.Format("{0}{1}.PNG", BASE_FOLDER, "03"); }
        }

        /// <summary>
        /// Cuts the value toward zero at two decimals, then formats it with the current culture.
        /// For example, 7.999 becomes 799.9, then 799, then 7.99. The amounts on the pages below
        /// are instead formatted with N0.
        /// </summary>
        string TruncAndFormat(decimal value)
        {
            decimal multiplier = (decimal)Math.Pow(10.0, decimalDigits);
            decimal result = Math.Truncate(value * multiplier);
            result = result / multiplier;
            return String.Format(numberFormat, result);
        }


        /// <summary>
        /// Writes a header only for TipologiaInvio 1 or 2. It contains the condominium fiscal code
        /// and the protocol as identifier and progressive joined by a hyphen, so 24000 and 3 give
        /// "Protocollo: 24000-3". It adds SOSTITUZIONE for 1 or ANNULLAMENTO for 2. Any other value
        /// leaves the page without a header.
        /// </summary>
        void ScriviDatiTestata(TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2021 model)
        {
            if (model.TipologiaInvio == 1 || model.TipologiaInvio == 2)
            {
                WriteText(27, 32, "Cod. Fiscale: " + model.CodiceFiscaleCondominio, PdfTextAlign.Left);
                WriteText(27, 42, String.Format("Protocollo: {0}-{1}",
                    model.ProtocolloTelematicoIdentificativo, model.ProtocolloTelematicoProgressivo), PdfTextAlign.Left);
                switch (model.TipologiaInvio)
                {
                    case 1:
                        WriteText(27, 52, "SOSTITUZIONE", PdfTextAlign.Left);
                        break;
                    case 2:
                        WriteText(29, 52, "ANNULLAMENTO", PdfTextAlign.Left);
                        break;
                    default:
                        break;
                }
            }
        }


        /// <summary>
        /// Reuses TempFileName when one is already set, and otherwise asks FileUtils for a new .pdf
        /// temp path. The method returns that path once Save has run.
        /// </summary>
        public string GeneraPdf(TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2021 model)
        {
            if (string.IsNullOrWhiteSpace(this.TempFileName))
            {
                this.TempFileName = FileUtils.GetTempFile(".pdf");
            }
            this.CreateDocument();

            // The front page uses the page that is current after CreateDocument. Every later page
            // gets its own AddPage before its background.
            AddBackgroundImage(this.FRONTESPIZIO);

            WriteText(110, 193, "", PdfTextAlign.Left);
            WriteText(110, 218, "", PdfTextAlign.Left);
            WriteText(307, 218, "", PdfTextAlign.Left);
            WriteText(110, 279, "", PdfTextAlign.Left);
            WriteText(405, 279, "", PdfTextAlign.Left);
            WriteText(363, 323, "", PdfTextAlign.Left);
            WriteText(140, 410, model.CodiceFiscaleCondominio, PdfTextAlign.Left);
            WriteText(445, 410, model.CondominioMinimoString, PdfTextAlign.Left);
            WriteText(305, 435, model.CodiceFiscaleAmministratoreOIncaricato, PdfTextAlign.Left);
            WriteText(60, 460, model.EMailAmministratoreOIncaricato, PdfTextAlign.Left);
            WriteText(365, 460, model.FirmaAmministratoreOIncaricato, PdfTextAlign.Left);
            WriteText(140, 532, model.CodiceFiscaleIncaricato, PdfTextAlign.Left);
            // DataImpegno becomes eight digits (day, month, year) with no separators, passed to
            // WriteChar with a 14.5 step. The cessionari dates below use the same form.
            WriteChar(104, 556, model.DataImpegno.ToString("ddMMyyyy"), 14.5, 0);
            WriteText(365, 556, model.FirmaIncaricato, PdfTextAlign.Left);
            WriteText(170, 640, model.CodiceFiscaleResponsabileCAF, PdfTextAlign.Left);
            WriteText(415, 640, model.CodiceFiscaleCAF, PdfTextAlign.Left);
            WriteText(170, 665, model.CodiceFiscaleProfessionista, PdfTextAlign.Left);
            WriteText(365, 687, model.FirmaResponsabileCAFOProfessionista, PdfTextAlign.Left);
            WriteText(126, 735, model.CodiceIdentificativoENEA, PdfTextAlign.Left);
            WriteText(450, 735, model.PolizzaAssicurativaString, PdfTextAlign.Left);
            WriteText(112, 785, model.CodiceIdentificativoAsseverazione, PdfTextAlign.Left);
            WriteText(342, 785, model.CodiceFiscaleProfessionistaAsseverazioneRischioSismico, PdfTextAlign.Left);
            WriteText(551, 785, model.PolizzaAssicurativaRischioSismicoString, PdfTextAlign.Left);

            // The units are read once. Their count is printed on every certification page as a
            // total, not as the index of the current unit.
            List<TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2021UnitaImmobiliare> unitaImmobiliari = model.GetUnitaImmobiliari();

            // Each certification page has four beneficiary rows and four cessionario rows, so both
            // lists are walked in steps of four.
            int step = 4;
            foreach (TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2021UnitaImmobiliare unitaImmobiliare in unitaImmobiliari)
            {
                // The nested loops make one page per pair of blocks. A unit with 6 beneficiaries
                // and 5 cessionari gets block starts 1 and 5 for each list, hence four pages.
                // Beneficiaries 1 to 4 appear on both pages that differ in their cessionari block.
                // A unit with no beneficiaries or no cessionari gets no page at all.
                for (int iBeneficiari = 1; iBeneficiari <= unitaImmobiliare.Beneficiari.Count(); iBeneficiari+=step)
                {
                    for (int iCessionari = 1; iCessionari <= unitaImmobiliare.Cessionari.Count(); iCessionari+=step)
                    {
                        AddPage();

                        AddBackgroundImage(this.CERTIFICAZIONE);

                        // The header is repeated on every certification page but is never written
                        // on the front page.
                        this.ScriviDatiTestata(model);

                        WriteText(60, 123, model.TipologiaInterventoDetrazioneString, PdfTextAlign.Left);
                        WriteText(136, 123, model.InterventoSuperbonusString, PdfTextAlign.Left);
                        WriteText(210, 123, model.ImmobileConRestrizioniEdilizieString, PdfTextAlign.Left);

                        // Count() here counts the whole list of units in the model, so every page
                        // of every unit shows the same number.
                        WriteText(283, 123, unitaImmobiliari.Count().ToString(), PdfTextAlign.Left);
                        // N0 formats with no decimals, using the current culture's group separator
                        // and rounding. For example, 1234.6 becomes 1,235 under an English culture
                        // or 1.235 under an Italian one.
                        WriteText(416, 123, model.ImportoComplessivaSpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                        // A zero year prints as an empty field rather than 0. The same rule
                        // applies to NumeroSal and PrimoAnnoSostenimentoSpesa below.
                        WriteText(471, 123, model.AnnoSostenimentoSpesa == 0 ? "" : model.AnnoSostenimentoSpesa.ToString(), PdfTextAlign.Left);
                        WriteText(545, 123, model.Periodo2020.ToString(), PdfTextAlign.Left);

                        // The progress-report fields (report number, protocol of the first
                        // communication and first year of spending) are written only when
                        // StatoAvanzamentoLavori is true.
                        if (model.StatoAvanzamentoLavori)
                        {
                            WriteText(59, 172, model.NumeroSal == 0 ? "" : model.NumeroSal.ToString(), PdfTextAlign.Left);
                            WriteText(133, 172, model.ProtocolloTelematicoTrasmissionePrimaComunicazione, PdfTextAlign.Left);
                            WriteText(370, 172, model.PrimoAnnoSostenimentoSpesa == 0 ? "" : model.PrimoAnnoSostenimentoSpesa.ToString(), PdfTextAlign.Left);
                        }

                        WriteText(89, 245, unitaImmobiliare.DatiCatastali.CodiceComune, PdfTextAlign.Left);
                        WriteText(262, 245, unitaImmobiliare.DatiCatastali.TipologiaImmobile, PdfTextAlign.Left);
                        WriteText(368, 245, unitaImmobiliare.DatiCatastali.SezioneUrbanaComuneCatastale, PdfTextAlign.Left);
                        WriteText(90, 268, unitaImmobiliare.DatiCatastali.Foglio, PdfTextAlign.Left);
                        WriteText(220, 268, unitaImmobiliare.DatiCatastali.ParticellaA, PdfTextAlign.Left);
                        WriteText(333, 268, unitaImmobiliare.DatiCatastali.ParticellaB, PdfTextAlign.Left);
                        WriteText(500, 268, unitaImmobiliare.DatiCatastali.Subalterno, PdfTextAlign.Left);

                        WriteText(245, 365, "", PdfTextAlign.Left);
                        WriteText(472, 365, "", PdfTextAlign.Left);

                        WriteText(128, 413, "", PdfTextAlign.Right);
                        WriteText(294, 413, "", PdfTextAlign.Right);
                        WriteText(383, 413, "", PdfTextAlign.Left);

                        // Skip(iBeneficiari - 1).Take(step) selects the current block. Starts 1
                        // and 5 give items 1-4 and 5-8, and the last block may be shorter.
                        List<TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2021Beneficiario> beneficiari = unitaImmobiliare.Beneficiari.Skip(iBeneficiari - 1).Take(step).ToList();
                        int i = 1;

                        // i is the row slot on the page, from 1 to 4, and Take(step) keeps it
                        // inside the switch cases. The cases differ only in their y coordinate:
                        // 483, 509, 532 and 556.
                        foreach (TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2021Beneficiario beneficiario in beneficiari)
                        {
                            switch (i)
                            {
                                case 1:
                                    WriteText(53, 483, beneficiario.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left);
                                    WriteText(267, 483, beneficiario.TipologiaOpzione, PdfTextAlign.Left);
                                    WriteText(411, 483, beneficiario.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552, 483, beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                                case 2:
                                    WriteText(53, 509, beneficiario.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left);
                                    WriteText(267, 509, beneficiario.TipologiaOpzione, PdfTextAlign.Left);
                                    WriteText(411, 509, beneficiario.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552, 509, beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                                case 3:
                                    WriteText(53, 532, beneficiario.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left);
                                    WriteText(267, 532, beneficiario.TipologiaOpzione, PdfTextAlign.Left);
                                    WriteText(411, 532, beneficiario.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552, 532, beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                                case 4:
                                    WriteText(53, 556, beneficiario.CodiceFiscaleCondominoBeneficiario, PdfTextAlign.Left);
                                    WriteText(267, 556, beneficiario.TipologiaOpzione, PdfTextAlign.Left);
                                    WriteText(411, 556, beneficiario.SpesaSostenuta.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(552, 556, beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario.ToString("N0"), PdfTextAlign.Right);
                                    break;
                            }
                            i++;
                        }

                        // Cessionari are sliced the same way. i is reset so their slots restart at
                        // the first row, y 652, followed by 675, 700 and 724.
                        List<TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2021Cessionario> cessionari = unitaImmobiliare.Cessionari.Skip(iCessionari - 1).Take(step).ToList();
                        i = 1;
                        foreach (TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2021Cessionario cessionario in cessionari)
                        {
                            switch (i)
                            {
                                case 1:
                                    WriteText(54, 652, cessionario.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left);
                                    WriteChar(267, 652, cessionario.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5, 0);
                                    WriteText(500, 652, cessionario.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540, 652, cessionario.TipologiaCessionarioString, PdfTextAlign.Left);
                                    break;
                                case 2:
                                    WriteText(54, 675, cessionario.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left);
                                    WriteChar(267, 675, cessionario.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5, 0);
                                    WriteText(500, 675, cessionario.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540, 675, cessionario.TipologiaCessionarioString, PdfTextAlign.Left);
                                    break;
                                case 3:
                                    WriteText(54, 700, cessionario.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left);
                                    WriteChar(267, 700, cessionario.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5, 0);
                                    WriteText(500, 700, cessionario.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540, 700, cessionario.TipologiaCessionarioString, PdfTextAlign.Left);
                                    break;
                                case 4:
                                    WriteText(54, 724, cessionario.CodiceFiscaleCessionarioOFornitoreSconto, PdfTextAlign.Left);
                                    WriteChar(267, 724, cessionario.DataEsercizioOpzione.ToString("ddMMyyyy") ?? "", 14.5, 0);
                                    WriteText(500, 724, cessionario.AmmontareCreditoCedutoOScontatoCessionario.ToString("N0"), PdfTextAlign.Right);
                                    WriteText(540, 724, cessionario.TipologiaCessionarioString, PdfTextAlign.Left);
                                    break;
                            }
                            i++;
                        }
                    }
                }
            }
            // Save runs once, after all units have been written, and TempFileName then names the
            // finished file.
            this.Save();
            return this.TempFileName;
        }

        /// <summary>
        /// This generator writes only the 2021 model. The 2022 and 2023 models throw here, so each
        /// must go to the generator the factory returns for its year.
        /// </summary>
        public string GeneraPdf(TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2022 model)
        {
            throw new NotSupportedException();
        }

        public string GeneraPdf(TormeRa.Model.DetrazioniFiscali.CessioneCreditoRiqualificazioneEnergetica2023 model)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// C# picks the overload by static type. So a 2021 model held as the interface reaches this
        /// overload and throws, instead of reaching the 2021 overload.
        /// </summary>
        public string GeneraPdf(TormeRa.Model.DetrazioniFiscali.ICessioneCreditoRiqualificazioneEnergetica model)
        {
            throw new NotSupportedException();
        }
    }

    public static class RiqualificazioneEnergeticaPdfWriter
    {
        /// <summary>
        /// Years 2020 and 2021 share the 2021 generator, and 2024 and 2025 share the 2024 one. Any
        /// other year, such as 2019 or 2026, yields null, which callers must check before calling
        /// GeneraPdf.
        /// </summary>
        public static IRiqualificazioneEnergeticaPdfWriter GetGeneratorePdf(int anno)
        {
			switch (anno)
			{
                case 2020:
				case 2021:
                    return new RiqualificazioneEnergeticaPdf2021();
				case 2022:
                    return new RiqualificazioneEnergeticaPdf2022();
				case 2023:
                    return new RiqualificazioneEnergeticaPdf2023();
				case >= 2024 and <= 2025:
                    return new RiqualificazioneEnergeticaPdf2024();
				default:
                    return null;
			}
		}
	}
}
