/*
 * Renders the 2020 single certification model as PDF by drawing text over scanned page backgrounds
 * at fixed coordinates. The model is rebuilt from the XML stored on the record. An optional
 * administrator signature image is looked up through the record's session and scaled. GeneraPdf
 * produces one file: a cover page, then the pages for each certification. GeneraPdfFornitori
 * produces one separate file per certification that has a supplier id, and returns the paths keyed
 * by that id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.Xpo;

using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2020;
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.Studi;
using TormeRa.Utils;
using TormeRa.PdfGenerators;

namespace TormeRa.PdfGenerators.AgenziaEntrate.CU
{
	public class CUPdf2020 : BasePDFGenerator, ICUPdfWriter
	{
		#region Private

		/// <summary>
		/// Folder of the background images for this year. It ends with a separator so that the page
		/// properties below can append the file name directly.
		/// </summary>
		private string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"CU\2020\");

		/// <summary>
		/// Each page property builds its path on every read, e.g. BASE_FOLDER followed by "01.PNG"
		/// for the cover page.
		/// </summary>
		private string FRONTESPIZIO { get { return $"{BASE_FOLDER}{"01"}.PNG"; } }
		private string CERTIFICAZIONE { get { return $"{BASE_FOLDER}{"02"}.PNG"; } }
		private string LAVORO_AUTONOMO { get { return $"{BASE_FOLDER}{"03"}.PNG"; } }
		private string numberFormat = "{0:0.00}";
		private int decimalDigits = 2;

		/// <summary>
		/// Truncates toward zero to decimalDigits places instead of rounding, then formats with
		/// numberFormat in the current culture. With 2 digits the divisor is 100: 12.349 becomes
		/// 1234.9, which truncates to 1234 and prints as "12.34". -12.349 gives "-12.34".
		/// numberFormat and decimalDigits must agree, or the truncated value is rounded again when
		/// printed.
		/// </summary>
		private string TruncAndFormat(decimal value)
		{
			decimal decimalDigitsDiv = (decimal)Math.Pow(10, decimalDigits);
			decimal num2 = Math.Truncate(value * decimalDigitsDiv);
			num2 = num2 / decimalDigitsDiv;
			return string.Format(numberFormat, num2);
		}

		#endregion

		/// <summary>
		/// Builds a single PDF and returns its path. The path in TempFileName is reused if one is
		/// already set, otherwise a new temporary .pdf path is created. Page order is the cover
		/// page, then for each certification sorted by surname and name: its certificate page, then
		/// zero, one or two self-employment pages.
		/// </summary>
		public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale)
		{
			if (string.IsNullOrWhiteSpace(TempFileName))
			{
				TempFileName = FileUtils.GetTempFile(".pdf");
			}

			CU_2020 mod = CU_2020.LoadFromXml(modello.XmlData);

			// The signature stays null unless it is requested and the signer's tax code matches an
			// administrator of the same studio with a stored image. The certificate pages then
			// print no image.
			Image firma = null;
			if (aggiungiFirmaDigitale)
			{
				Amministratore am = modello.Session.Query<Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
				// Asks the user whether to shrink the signature. Yes halves the stored width and
				// height. No scales it to a fixed 250 by 70.
				if (Msg.Confirm("Vuoi ridimensionare la firma perchè risulta troppo grande?"))
				{
					if (am != null && am.FirmaDigitale != null)
						firma = ImageUtils.ScaleImage(am.FirmaDigitale, am.FirmaDigitaleLarghezza / 2, am.FirmaDigialeAltezza / 2);
				}
				else
				{
					if (am != null && am.FirmaDigitale != null)
						firma = ImageUtils.ScaleImage(am.FirmaDigitale, 250, 70);
				}
			}

			// The document must exist before the first background and text are placed. Later pages
			// come from AddPage.
			CreateDocument();

			//frontespizio

			AddBackgroundImage(FRONTESPIZIO);
			// The last boolean argument differs per field. It is true for values always printed,
			// and a test for optional ones: the "X" marks use the cancellation and replacement
			// flags, and the phone only prints when non-blank.
			WriteChar(332, 123, mod.Sostituto.CodiceFiscale, 14.5, 0, true);
			WriteText(181, 157, "X", PdfTextAlign.Center, mod.Annullamento);
			WriteText(361, 157, "X", PdfTextAlign.Center, mod.Sostituzione);
			WriteText(117, 195, mod.Sostituto.CodiceFiscale, true);
			WriteText(117, 230, mod.Sostituto.Denominazione, true);
			WriteText(117, 265, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
			WriteText(247, 265, mod.Sostituto.Email, true);
			WriteText(117, 303, mod.Firmatario.CodiceFiscale, true);
			WriteText(335, 303, mod.Firmatario.CodiceCarica, true);
			WriteChar(405, 303, mod.Firmatario.CodiceFiscaleSocieta, 14.5, 0, true);
			WriteText(117, 337, mod.Firmatario.Cognome, true);
			WriteText(354, 337, mod.Firmatario.Nome, true);
			// Counts every certification in the model, including those without a supplier id.
			WriteText(155, 373, $"{mod.Certificazioni.Count}", PdfTextAlign.Center, true);
			WriteText(370, 373, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", true);
			WriteText(218, 409, mod.PresentazioneTelematica.CodiceFiscaleIntermediario, true);
			WriteText(549, 434, $"{mod.PresentazioneTelematica.Impegno}", PdfTextAlign.Center, true);
			// The commitment date is split across three boxes: day, month and four-digit year.
			WriteText(174, 460, $"{mod.PresentazioneTelematica.DataImpegno:dd}", true);
			WriteText(197, 460, $"{mod.PresentazioneTelematica.DataImpegno:MM}", true);
			WriteText(218, 460, $"{mod.PresentazioneTelematica.DataImpegno:yyyy}", true);
			WriteText(371, 458, mod.PresentazioneTelematica.FirmaIntermediario, true);

			// Certifications are sorted by surname and then name, so the page order does not
			// depend on the order in the XML.
			foreach (var cf in mod.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
			{
				AddPage();
				//certificato

				AddBackgroundImage(CERTIFICAZIONE);
				WriteText(492, 87, $"{mod.AnnoRiferimento}", PdfTextAlign.Center, true);
				WriteText(125, 160, mod.Sostituto.CodiceFiscale, true);
				WriteText(268, 160, mod.Sostituto.Denominazione, true);
				WriteText(125, 182, mod.Sostituto.Comune, true);
				WriteText(326, 182, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
				WriteText(365, 182, mod.Sostituto.Cap, PdfTextAlign.Center, true);
				WriteText(397, 182, mod.Sostituto.Indirizzo, true);
				// The phone is the short description of its type followed directly by the number.
				WriteText(125, 207, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
				WriteText(268, 207, mod.Sostituto.Email, true);
				// Dots are stripped from the activity code, so "68.32.00" is printed as "683200".
				WriteText(489, 207, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);
				WriteText(125, 232, cf.CodiceFiscale, true);
				WriteText(268, 232, cf.Cognome, true);
				WriteText(441, 232, cf.Nome, true);
				WriteText(127, 265, cf.Sesso, PdfTextAlign.Center, true);
				// With no birth date the interpolation yields an empty string, and the HasValue
				// flag is false for all three boxes.
				WriteText(152, 265, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita.HasValue);
				WriteText(174, 265, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita.HasValue);
				WriteText(203, 265, $"{cf.DataNascita:yyyy}", PdfTextAlign.Center, cf.DataNascita.HasValue);
				WriteText(233, 265, cf.ComuneNascita, true);
				WriteText(372, 265, cf.ProvinciaNascita, PdfTextAlign.Center, true);
				WriteText(125, 373, cf.CodiceFiscaleRappresentante, true);
				WriteText(133, 484, $"{mod.DataCertificazione:dd}", PdfTextAlign.Center, true);
				WriteText(156, 484, $"{mod.DataCertificazione:MM}", PdfTextAlign.Center, true);
				WriteText(183, 484, $"{mod.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
				WriteText(376, 484, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", PdfTextAlign.Center, true);
				// The signature is centred on x 375 by subtracting half its pixel width (integer
				// division), just right of the signer's name.
				if (aggiungiFirmaDigitale && firma != null)
					AddImage("firma", firma, 375 - (firma.Width / 2), 485);

				// && binds tighter than ||. The page is drawn when both other-sum fields are zero,
				// when AltreSommeNSR is non-zero, or when the gross amount is non-zero. It is
				// skipped only when AltreSommeNSRRM is non-zero while AltreSommeNSR and the gross
				// amount are both zero. Example: RM 50, NSR 0, gross 1000 draws this page and also
				// the next one.
				if (cf.AltreSommeNSRRM == 0 && cf.AltreSommeNSR == 0 || cf.AltreSommeNSR != 0 || cf.AmmontareLordoCorrisposto != 0)
				{
					AddPage();
					AddBackgroundImage(LAVORO_AUTONOMO);
					WriteText(125, 39, cf.CodiceFiscale, true);
					WriteChar(542, 39, "01", 14.5, 0, true);
					WriteText(130, 125, cf.Causale, PdfTextAlign.Center, true);
					// The year box is left empty when AnnoRiferimento is null or zero. The "x"
					// mark follows the Anticipazione flag.
					WriteText(177, 160, $"{cf.AnnoRiferimento}", PdfTextAlign.Center, cf.AnnoRiferimento.GetValueOrDefault() != 0);
					WriteText(225, 160, $"x", PdfTextAlign.Center, cf.Anticipazione);
					// Amounts are right-aligned at the column's right edge and printed even when
					// zero, e.g. "0.00".
					WriteText(405, 160, TruncAndFormat(cf.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
					WriteText(555, 160, TruncAndFormat(cf.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);
					WriteText(134, 195, $"{cf.AltreSommeNSRCodice}", PdfTextAlign.Center, cf.AltreSommeNSR != 0);
					WriteText(260, 195, TruncAndFormat(cf.AltreSommeNSR), PdfTextAlign.Right, true);
					WriteText(405, 195, TruncAndFormat(cf.Imponibile), PdfTextAlign.Right, true);
					WriteText(555, 195, TruncAndFormat(cf.RitenuteAcconto), PdfTextAlign.Right, true);
					WriteText(260, 232, TruncAndFormat(cf.RitenuteImposta), PdfTextAlign.Right, true);
					WriteText(405, 232, TruncAndFormat(cf.RitenuteSospese), PdfTextAlign.Right, true);
					WriteText(555, 232, TruncAndFormat(cf.AddRegAcconto), PdfTextAlign.Right, true);
					WriteText(260, 269, TruncAndFormat(cf.AddRegImposta), PdfTextAlign.Right, true);
					WriteText(405, 269, TruncAndFormat(cf.AddRegSospesa), PdfTextAlign.Right, true);
					WriteText(555, 269, TruncAndFormat(cf.AddComAcconto), PdfTextAlign.Right, true);
					WriteText(260, 304, TruncAndFormat(cf.AddComImposta), PdfTextAlign.Right, true);
					WriteText(405, 304, TruncAndFormat(cf.AddComSospesa), PdfTextAlign.Right, true);
					WriteText(555, 304, TruncAndFormat(cf.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);
					WriteText(260, 340, TruncAndFormat(cf.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
					WriteText(405, 340, TruncAndFormat(cf.SpeseRimborsate), PdfTextAlign.Right, true);
					WriteText(555, 340, TruncAndFormat(cf.RitenuteRimborsate), PdfTextAlign.Right, true);
				}

				// A second self-employment page repeats the header fields but fills the other-sums
				// row with the RM code and amount. It leaves the remaining amount boxes blank.
				if (cf.AltreSommeNSRRM != 0)
				{
					AddPage();
					AddBackgroundImage(LAVORO_AUTONOMO);
					WriteText(125, 39, cf.CodiceFiscale, true);
					WriteChar(542, 39, "01", 14.5, 0, true);
					WriteText(130, 125, cf.Causale, PdfTextAlign.Center, true);
					WriteText(177, 160, $"{cf.AnnoRiferimento}", PdfTextAlign.Center, cf.AnnoRiferimento.GetValueOrDefault() != 0);
					WriteText(225, 160, $"x", PdfTextAlign.Center, cf.Anticipazione);
					WriteText(134, 195, $"{cf.AltreSommeNSRCodiceRM}", PdfTextAlign.Center, cf.AltreSommeNSRRM != 0);
					WriteText(260, 195, TruncAndFormat(cf.AltreSommeNSRRM), PdfTextAlign.Right, true);
				}
			}

			// Writes the whole document to TempFileName, whose path is returned to the caller.
			Save();
			return TempFileName;
		}

		/// <summary>
		/// Produces one PDF per certification that has a non-empty supplier id, with no cover page.
		/// Each file holds the certificate page and the same self-employment pages as GeneraPdf.
		/// The result maps supplier id to file path. Dictionary.Add throws if two certifications
		/// share a supplier id.
		/// </summary>
		public Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool aggiungiFirmaDigitale, IProgressReporter log = null, bool stampapersonalizzata = false)
		{
			CU_2020 mod = CU_2020.LoadFromXml(modello.XmlData);

			Dictionary<Guid, string> res = new Dictionary<Guid, string>();

			Image firma = null;
			if (aggiungiFirmaDigitale)
			{
				Amministratore am = modello.Session.Query<Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();

				// Here the scaling choice comes from the stampapersonalizzata parameter rather
				// than a prompt. True halves the stored size, false uses 250 by 70.
				if (stampapersonalizzata)
				{
					if (am != null && am.FirmaDigitale != null)
						firma = ImageUtils.ScaleImage(am.FirmaDigitale, am.FirmaDigitaleLarghezza / 2, am.FirmaDigialeAltezza / 2);
				}
				else
				{
					if (am != null && am.FirmaDigitale != null)
						firma = ImageUtils.ScaleImage(am.FirmaDigitale, 250, 70);
				}
			}

			// Certifications with an empty supplier id are skipped and get no file.
			foreach (var cf in mod.Certificazioni.Where(x => x.IdFornitore != Guid.Empty).OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
			{
				// When a reporter is given, each certification is logged and indented. The indent
				// is undone before saving.
				if (log != null)
				{
					log.Step("generazione certificazione {0}...", cf.Denominazione);
					log.Indent();
				}

				// A new document is started for every certification, so pages never carry over
				// from the previous supplier.
				CreateDocument();

				//certificato

				AddBackgroundImage(CERTIFICAZIONE);
				WriteText(492, 87, $"{mod.AnnoRiferimento}", PdfTextAlign.Center, true);
				WriteText(125, 160, mod.Sostituto.CodiceFiscale, true);
				WriteText(268, 160, mod.Sostituto.Denominazione, true);
				WriteText(125, 182, mod.Sostituto.Comune, true);
				WriteText(326, 182, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
				WriteText(365, 182, mod.Sostituto.Cap, PdfTextAlign.Center, true);
				WriteText(397, 182, mod.Sostituto.Indirizzo, true);
				WriteText(125, 207, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
				WriteText(268, 207, mod.Sostituto.Email, true);
				WriteText(489, 207, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);
				WriteText(125, 232, cf.CodiceFiscale, true);
				WriteText(268, 232, cf.Cognome, true);
				WriteText(441, 232, cf.Nome, true);
				WriteText(127, 265, cf.Sesso, PdfTextAlign.Center, true);
				WriteText(152, 265, $"{cf.DataNascita:dd}", PdfTextAlign.Center, cf.DataNascita.HasValue);
				WriteText(174, 265, $"{cf.DataNascita:MM}", PdfTextAlign.Center, cf.DataNascita.HasValue);
				WriteText(203, 265, $"{cf.DataNascita:yyyy}", PdfTextAlign.Center, cf.DataNascita.HasValue);
				WriteText(233, 265, cf.ComuneNascita, true);
				WriteText(372, 265, cf.ProvinciaNascita, PdfTextAlign.Center, true);
				WriteText(125, 373, cf.CodiceFiscaleRappresentante, true);
				WriteText(133, 484, $"{mod.DataCertificazione:dd}", PdfTextAlign.Center, true);
				WriteText(156, 484, $"{mod.DataCertificazione:MM}", PdfTextAlign.Center, true);
				WriteText(183, 484, $"{mod.DataCertificazione:yyyy}", PdfTextAlign.Center, true);
				WriteText(376, 484, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", PdfTextAlign.Center, true);
				if (aggiungiFirmaDigitale && firma != null)
					AddImage("firma", firma, 375 - (firma.Width / 2), 485);

				// Same page-selection rule as in GeneraPdf: only a non-zero RM sum with zero NSR
				// sum and zero gross amount suppresses this page.
				if (cf.AltreSommeNSRRM == 0 && cf.AltreSommeNSR == 0 || cf.AltreSommeNSR != 0 || cf.AmmontareLordoCorrisposto != 0)
				{
					AddPage();
					AddBackgroundImage(LAVORO_AUTONOMO);
					WriteText(125, 39, cf.CodiceFiscale, true);
					WriteChar(542, 39, "01", 14.5, 0, true);
					WriteText(130, 125, cf.Causale, PdfTextAlign.Center, true);
					WriteText(177, 160, $"{cf.AnnoRiferimento}", PdfTextAlign.Center, cf.AnnoRiferimento.GetValueOrDefault() != 0);
					WriteText(225, 160, $"x", PdfTextAlign.Center, cf.Anticipazione);
					WriteText(405, 160, TruncAndFormat(cf.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
					WriteText(555, 160, TruncAndFormat(cf.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);
					WriteText(134, 195, $"{cf.AltreSommeNSRCodice}", PdfTextAlign.Center, cf.AltreSommeNSR != 0);
					WriteText(260, 195, TruncAndFormat(cf.AltreSommeNSR), PdfTextAlign.Right, true);
					WriteText(405, 195, TruncAndFormat(cf.Imponibile), PdfTextAlign.Right, true);
					WriteText(555, 195, TruncAndFormat(cf.RitenuteAcconto), PdfTextAlign.Right, true);
					WriteText(260, 232, TruncAndFormat(cf.RitenuteImposta), PdfTextAlign.Right, true);
					WriteText(405, 232, TruncAndFormat(cf.RitenuteSospese), PdfTextAlign.Right, true);
					WriteText(555, 232, TruncAndFormat(cf.AddRegAcconto), PdfTextAlign.Right, true);
					WriteText(260, 269, TruncAndFormat(cf.AddRegImposta), PdfTextAlign.Right, true);
					WriteText(405, 269, TruncAndFormat(cf.AddRegSospesa), PdfTextAlign.Right, true);
					WriteText(555, 269, TruncAndFormat(cf.AddComAcconto), PdfTextAlign.Right, true);
					WriteText(260, 304, TruncAndFormat(cf.AddComImposta), PdfTextAlign.Right, true);
					WriteText(405, 304, TruncAndFormat(cf.AddComSospesa), PdfTextAlign.Right, true);
					WriteText(555, 304, TruncAndFormat(cf.ImponibileAnniPrecedenti), PdfTextAlign.Right, true);
					WriteText(260, 340, TruncAndFormat(cf.RitenuteAnniPrecedenti), PdfTextAlign.Right, true);
					WriteText(405, 340, TruncAndFormat(cf.SpeseRimborsate), PdfTextAlign.Right, true);
					WriteText(555, 340, TruncAndFormat(cf.RitenuteRimborsate), PdfTextAlign.Right, true);
				}

				// Adds the RM page whenever AltreSommeNSRRM is non-zero, as in GeneraPdf.
				if (cf.AltreSommeNSRRM != 0)
				{
					AddPage();
					AddBackgroundImage(LAVORO_AUTONOMO);
					WriteText(125, 39, cf.CodiceFiscale, true);
					WriteChar(542, 39, "01", 14.5, 0, true);
					WriteText(130, 125, cf.Causale, PdfTextAlign.Center, true);
					WriteText(177, 160, $"{cf.AnnoRiferimento}", PdfTextAlign.Center, cf.AnnoRiferimento.GetValueOrDefault() != 0);
					WriteText(225, 160, $"x", PdfTextAlign.Center, cf.Anticipazione);
					WriteText(134, 195, $"{cf.AltreSommeNSRCodiceRM}", PdfTextAlign.Center, cf.AltreSommeNSRRM != 0);
					WriteText(260, 195, TruncAndFormat(cf.AltreSommeNSRRM), PdfTextAlign.Right, true);
				}

				if (log != null)
					log.Outdent();

				Save();
				// The path is recorded for this supplier and the field is cleared before the next
				// certification starts.
				res.Add(cf.IdFornitore, TempFileName);
				TempFileName = string.Empty;
			}

			return res;
		}
	}
}
