/*
 * Fills pre-printed 2017 CU form images with data for PDF output. Both public methods parse the
 * model's XmlData into a CU_2017 object and may look up a signing Amministratore whose
 * FirmaDigitale image is stamped on each certification page. Pages are drawn through the base
 * class in a fixed order: CreateDocument or AddPage, then AddBackgroundImage, then WriteText,
 * WriteChar and AddImage at fixed page coordinates, and Save last. The file name written and
 * returned lives in the inherited TempFileName, so each pass depends on its value between calls.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017;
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
	/// Writes a whole return as one PDF (GeneraPdf) or one PDF per supplier (GeneraPdfFornitori).
	/// The two methods share the same certification and self-employment page layout.
	/// </summary>
	public class CUPdf2017 : BasePDFGenerator, ICUPdfWriter
	{
		/// <summary>
		/// Ends with a backslash so the page properties below can append a file name with plain
		/// string.Format instead of Path.Combine.
		/// </summary>
		private string BASE_FOLDER = System.IO.Path.Combine(PdfTools.DirectorySfondi, "CU\\2017\\");

		/// <summary>
		/// Each page property builds its path on every access, e.g. BASE_FOLDER plus "01" gives
		/// "...CU\2017\01.PNG".
		/// </summary>
		private string FRONTESPIZIO { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "01"); } }
		private string CERTIFICAZIONE { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "02"); } }
		private string LAVORO_AUTONOMO { get { return string.Format("{0}{1}.PNG", BASE_FOLDER, "03"); } }

		/// <summary>
		/// The pattern always pads to two decimals, so it must be changed together with
		/// decimalDigits or truncated values will print with a different precision.
		/// </summary>
		private string numberFormat = "{0:0.00}";
		private int decimalDigits = 2;

		/// <summary>
		/// Cuts, not rounds, a value to decimalDigits places. For 12.349 the factor is 100, 1234.9
		/// truncates to 1234, 12.34 is printed as "12.34". Truncate goes toward zero, so -1.239
		/// gives "-1.23". The separator follows the current culture, and a value near decimal's
		/// limit overflows when multiplied.
		/// </summary>
		string TruncAndFormat(decimal value)
		{
			decimal factor = (decimal)Math.Pow(10, decimalDigits);
			decimal result = Math.Truncate(value * factor);
			result /= factor;
			return string.Format(numberFormat, result);
		}

		/// <summary>
		/// Builds one document: a front page, then two pages per certification, so n certifications
		/// give 1 + 2n pages and none gives the front page alone. Returns the path in TempFileName.
		/// </summary>
		public string GeneraPdf(CertificazioneUnica modello, bool aggiungiFirmaDigitale)
		{
			// Only an empty or blank TempFileName gets a new temp .pdf path; a name set beforehand
			// is reused and overwritten.
			if (string.IsNullOrWhiteSpace(TempFileName))
				TempFileName = Utils.FileUtils.GetTempFile(".pdf");

			CU_2017 mod = CU_2017.LoadFromXml(modello.XmlData);

			Amministratore amm = null;

			Image imgFirmaDigitale = null;
			// The lookup runs only when a signature is asked for. No matching administrator, or
			// one without FirmaDigitale, leaves the image null, and pages are drawn unsigned.
			if (aggiungiFirmaDigitale)
			{
				//trova amministratore
				amm = modello.Session.Query<Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
				if (amm != null && amm.FirmaDigitale != null)
				{
					// The scaled image's Width is used below to center the signature.
					imgFirmaDigitale = ImageUtils.ScaleImage(amm.FirmaDigitale, 250, 70);
				}
			}

			// CreateDocument must come before the first background image; later pages need AddPage
			// first.
			CreateDocument();
			AddBackgroundImage(FRONTESPIZIO);

			//controllo codice fiscale
			WriteChar(332, 123, mod.Sostituto.CodiceFiscale, 14.5, 0, true);

			//casella annullamento/sostituzione
			WriteText(068 + 113, 157, "X", PdfTextAlign.Center, mod.Annullamento);
			// The Annullamento and Sostituzione booleans are passed as the last argument, so each
			// "X" is tied to its flag.
			WriteText(248 + 113, 157, "X", PdfTextAlign.Center, mod.Sostituzione);

			//sostituto d'imposta - denominazione
			WriteText(117, 195, mod.Sostituto.CodiceFiscale, true);
			WriteText(117, 230, mod.Sostituto.Denominazione, true);

			//Domicilio fiscale - Telefono - email
			WriteText(117, 265, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
			WriteText(247, 265, mod.Sostituto.Email, true);

			//sezione firmatario
			WriteText(117, 303, mod.Firmatario.CodiceFiscale, true);
			WriteText(335, 303, mod.Firmatario.CodiceCarica, true);
			WriteChar(405, 303, mod.Firmatario.CodiceFiscaleSocieta, 14.5, 0, true);
			WriteText(117, 337, mod.Firmatario.Cognome, true);
			WriteText(354, 337, mod.Firmatario.Nome, true);

			//sezione mod
			WriteText(155, 373, $"{mod.Certificazioni.Count}", PdfTextAlign.Center, true);
			WriteText(370, 373, $"{mod.Firmatario.Cognome} {mod.Firmatario.Nome}", true);

			//sezione impegno telematico
			WriteText(218, 409, mod.PresentazioneTelematica.CodiceFiscaleIntermediario, true);
			WriteText(549, 434, $"{mod.PresentazioneTelematica.Impegno}", PdfTextAlign.Center, true);
			// DataImpegno is split into separate day, month and year fields.
			WriteText(174, 460, $"{mod.PresentazioneTelematica.DataImpegno:dd}", true);
			WriteText(197, 460, $"{mod.PresentazioneTelematica.DataImpegno:MM}", true);
			WriteText(218, 460, $"{mod.PresentazioneTelematica.DataImpegno:yyyy}", true);
			WriteText(371, 458, mod.PresentazioneTelematica.FirmaIntermediario, true);

			// Certifications are sorted by Cognome, then Nome, and each adds a certification page
			// followed by a self-employment page.
			foreach (CU_2017_Certificazione cf in mod.Certificazioni.OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
			{
				AddPage();
				AddBackgroundImage(CERTIFICAZIONE);

				// The model's AnnoRiferimento goes in the header; the per-certification
				// AnnoRiferimento is used on the next page.
				WriteText(492, 87, $"{mod.AnnoRiferimento}", PdfTextAlign.Center, true);
				WriteText(125, 160, mod.Sostituto.CodiceFiscale, true);
				WriteText(268, 160, mod.Sostituto.Denominazione, true);
				WriteText(125, 182, mod.Sostituto.Comune, true);
				WriteText(326, 182, mod.Sostituto.Provincia, PdfTextAlign.Center, true);
				WriteText(365, 182, mod.Sostituto.Cap, PdfTextAlign.Center, true);
				WriteText(397, 182, mod.Sostituto.Indirizzo, true);
				WriteText(125, 207, $"{mod.Sostituto.TipoTelefono.GetDescrizioneBreve()}{mod.Sostituto.Telefono}", !string.IsNullOrWhiteSpace(mod.Sostituto.Telefono));
				WriteText(268, 207, mod.Sostituto.Email, true);
				// Dots are stripped from CodiceAttivita, e.g. "68.32.00" becomes "683200".
				WriteText(489, 207, mod.Sostituto.CodiceAttivita.SafeReplace(".", ""), PdfTextAlign.Center, true);

				WriteText(125, 232, cf.CodiceFiscale, true);
				WriteText(268, 232, cf.Cognome, true);
				WriteText(441, 232, cf.Nome, true);

				WriteText(127, 265, cf.Sesso, PdfTextAlign.Center, true);
				// When DataNascita is null the interpolation yields an empty string and the flag
				// passed is false.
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

				// The image is centered on x = 375: a width of 200 gives x = 275; with integer
				// division a width of 201 also gives 275.
				if (aggiungiFirmaDigitale && imgFirmaDigitale != null)
					AddImage("firma", imgFirmaDigitale, 375 - (imgFirmaDigitale.Width / 2), 485);

				AddPage();
				AddBackgroundImage(LAVORO_AUTONOMO);

				CU_2017_Certificazione c = cf;

				WriteText(125, 39, cf.CodiceFiscale, true);
				WriteChar(542, 39, "01", 14.5, 0, true);

				WriteText(130, 125, cf.Causale, PdfTextAlign.Center, true);

				// The year is flagged for writing only when it is present and non-zero.
				WriteText(177, 160, $"{c.AnnoRiferimento}", PdfTextAlign.Center, c.AnnoRiferimento.GetValueOrDefault(0) != 0);
				WriteText(225, 160, "x", PdfTextAlign.Center, c.Anticipazione);
				// All amounts go through TruncAndFormat and are right-aligned at their column.
				WriteText(405, 160, TruncAndFormat(c.AmmontareLordoCorrisposto), PdfTextAlign.Right, true);
				WriteText(555, 160, TruncAndFormat(c.SommeNSRRegimeConvenzionale), PdfTextAlign.Right, true);

				// The code is flagged for writing only when AltreSommeNSR is non-zero; the amount
				// beside it is always written.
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

			// Saving happens once, after every page has been added.
			Save();

			return TempFileName;
		}

		/// <summary>
		/// Produces a separate two-page PDF for each certification with a non-empty IdFornitore,
		/// keyed by that id. There is no front page. log, when given, gets one step per
		/// certification.
		/// </summary>
		public Dictionary<Guid, string> GeneraPdfFornitori(CertificazioneUnica modello, bool aggiungiFirmaDigitale, IProgressReporter log = null, bool stampapersonalizzata = false)
		{
			CU_2017 mod = CU_2017.LoadFromXml(modello.XmlData);

			Dictionary<Guid, string> items = new Dictionary<Guid, string>();

			Amministratore amm = null;

			Image imgFirmaDigitale = null;
			if (aggiungiFirmaDigitale)
			{
				//trova amministratore
				amm = modello.Session.Query<Amministratore>().Where(a => a.CodiceFiscale == mod.Firmatario.CodiceFiscale && a.Studio.Id == modello.Condominio.Studio.Id).FirstOrDefault();
				if (amm != null && amm.FirmaDigitale != null)
				{
					imgFirmaDigitale = ImageUtils.ScaleImage(amm.FirmaDigitale, 250, 70);
				}
			}

			// Certifications with Guid.Empty as IdFornitore are skipped, so an empty result means
			// none had a supplier id.
			foreach (CU_2017_Certificazione cf in mod.Certificazioni.Where(x => x.IdFornitore != Guid.Empty).OrderBy(x => x.Cognome).ThenBy(x => x.Nome))
			{
				if (log != null)
				{
					// Indent here is paired with Outdent before Save so each certification's
					// messages nest under its step.
					log.Step("generazione certificazione {0}...", cf.Denominazione);
					log.Indent();
				}

				// A new document is started for every certification, so nothing from the previous
				// supplier carries over.
				CreateDocument();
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

				// Same centering and conditions as in GeneraPdf.
				if (aggiungiFirmaDigitale && imgFirmaDigitale != null)
					AddImage("firma", imgFirmaDigitale, 375 - (imgFirmaDigitale.Width / 2), 485);

				AddPage();
				AddBackgroundImage(LAVORO_AUTONOMO);

				CU_2017_Certificazione c = cf;

				WriteText(125, 39, cf.CodiceFiscale, true);
				WriteChar(542, 39, "01", 14.5, 0, true);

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
				{
					log.Outdent();
				}

				Save();
				// Dictionary.Add throws if two certifications carry the same IdFornitore.
				items.Add(cf.IdFornitore, TempFileName);
				// Cleared after reading so the next certification does not reuse this supplier's
				// file name.
				TempFileName = string.Empty;
			}

			return items;
		}
	}
}
