/*
 * Renders a Modello770_2025 declaration into a PDF by writing text over background PNG images: a
 * cover, two header pages, as many ST pages as needed at twelve rows each, and two SX pages.
 * GeneraPdf drives the whole sequence against the document state kept by BasePDFGenerator. It
 * calls CreateDocument first, then pairs each AddPage with its AddBackgroundImage, writes every
 * field at fixed coordinates, and calls Save last. It then returns TempFileName. Amounts go
 * through TruncAndFormat, so they are cut, not rounded, to two decimals.
 */
namespace TormeRa.PdfGenerators.AgenziaEntrate.M770 {

	using System;
	using TormeRa.Common.Extensions;
	using TormeRa.Model.AgenziaEntrate.M770;
	using TormeRa.Model.AgenziaEntrate.M770.A2025;
	using DevExpress.Xpo;
	using System.IO;
	using System.Linq;

	public class M770Pdf2025 : BasePDFGenerator, IM770PdfWriter {

		/// <summary>
		/// Backgrounds are read from the 770\2025 subfolder of the shared backgrounds folder. The
		/// trailing backslash lets the page properties below append the file name directly.
		/// </summary>
		readonly string BASE_IMAGE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, @"770\2025\");
		static string numberFormat = "{0:0.00}";
		static int decimalDigits = 2;

		string COPERTINA {
			get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "COPERTINA"); }
		}

		string FRONTESPIZIO_1 {
			get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "FRONTESPIZIO_1"); }
		}

		string FRONTESPIZIO_2 {
			get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "FRONTESPIZIO_2"); }
		}

		string QUADRO_ST {
			get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_ST"); }
		}

		/// <summary>
		/// The [NUMBER] placeholder is replaced with the SX page number before use, giving
		/// QUADRO_SX_1.PNG and QUADRO_SX_2.PNG.
		/// </summary>
		string QUADRO_SX {
			get { return string.Format("{0}{1}.PNG", BASE_IMAGE_FOLDER, "QUADRO_SX_[NUMBER]"); }
		}

		/// <summary>
		/// This generator never asks for a choice of decimals, because amounts are always formatted
		/// with two digits by TruncAndFormat.
		/// </summary>
		public bool AskForDecimali() => false;

		/// <summary>
		/// Cuts toward zero at two decimals and formats with the current culture's separator. For
		/// example, 12.349 becomes 1234.9, then 1234, then 12.34, and -12.349 gives -12.34.
		/// </summary>
		string TruncAndFormat(decimal value) {
			decimal multiplier = (decimal)Math.Pow(10.0, decimalDigits);
			decimal result = Math.Truncate(value * multiplier);
			result = result / multiplier;
			return String.Format(numberFormat, result);
		}

		/// <summary>
		/// Returns null without creating a document when the model is not the 2025 type. Otherwise
		/// it returns the path held in TempFileName after Save.
		/// </summary>
		public string GeneraPdf(Modello770Base modBase) {
			if (modBase is not Modello770_2025) {
				return null;
			}

			Modello770_2025 mod = modBase as Modello770_2025;

			CreateDocument();

			// The cover goes on the page that is current right after CreateDocument, with no
			// AddPage before it.
			AddBackgroundImage(COPERTINA);

			AddPage();
			AddBackgroundImage(FRONTESPIZIO_1);

			WriteText(110, 42, mod.Condominio.CodiceFiscale, true);
			WriteText(155, 75, "X", mod.DichiarazioneCorrettiva);
			WriteText(220, 75, "X", mod.DichiarazioneIntegrativa);
			WriteText(350, 75, mod.ProtocolloDichiarazioneGestSep,
				mod.DichiarazioneIntegrativa || mod.DichiarazioneCorrettiva);
			WriteText(116, 112, mod.Condominio.Denominazione, true);
			WriteText(355, 185, mod.Condominio.CodiceAttivita, true);
			WriteText(118, 185, mod.Condominio.CodiceFiscale, true);
			// The PEC address is reached through null-conditional access, so a missing
			// CondominioModello or Studio yields null here instead of an exception.
			WriteText(117, 221, modBase?.CondominioModello?.Studio?.EmailComunicazioniPEC, PdfTextAlign.Left,
				true);
			WriteText(140, 265, mod.Condominio.Stato, true);
			WriteText(190, 265, mod.Condominio.NaturaGiuridica, true);
			WriteText(250, 265, mod.Condominio.Situazione, true);

			WriteText(118, 305, mod.Amministratore.CodiceFiscale, true);
			WriteText(305, 305, mod.Amministratore.CodiceCarica, true);
			// Dates are split into separate day, month and year boxes. Each part is passed with
			// HasValue as its flag, so a missing date is paired with false.
			WriteText(350, 305, string.Format("{0:dd}", mod.Amministratore.DataAperturaFallimento),
				mod.Amministratore.DataAperturaFallimento.HasValue);
			WriteText(380, 305, string.Format("{0:MM}", mod.Amministratore.DataAperturaFallimento),
				mod.Amministratore.DataAperturaFallimento.HasValue);
			WriteText(410, 305, string.Format("{0:yyyy}", mod.Amministratore.DataAperturaFallimento),
				mod.Amministratore.DataAperturaFallimento.HasValue);
			WriteText(465, 305, string.Format("{0:dd}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
			WriteText(495, 305, string.Format("{0:MM}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);
			WriteText(525, 305, string.Format("{0:yyyy}", mod.Amministratore.DataCarica), mod.Amministratore.DataCarica.HasValue);

			WriteText(118, 340, mod.Amministratore.Cognome, true);
			WriteText(355, 340, mod.Amministratore.Nome, true);
			// Sex is compared after SafeUpper, so "m" and "M" both match the male box. A null
			// value matches neither box.
			WriteText(517, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.SafeUpper() == "M");
			WriteText(550, 343, "X", mod.Amministratore.Sesso != null && mod.Amministratore.Sesso.SafeUpper() == "F");

			WriteText(118, 378, string.Format("{0:dd}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
			WriteText(150, 378, string.Format("{0:MM}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
			WriteText(175, 378, string.Format("{0:yyyy}", mod.Amministratore.DataNascita), mod.Amministratore.DataNascita.HasValue);
			WriteText(222, 378, mod.Amministratore.ComuneNascita, true);
			WriteText(517, 378, mod.Amministratore.ProvinciaNascita, true);

			WriteChar(406, 448, mod.Amministratore.CodiceFiscaleEnte, 14.5, 0, true);

			// The ST box is paired with the presence of at least one ST row, and the SX box with
			// ProspettoSX.Compilato.
			WriteText(439, 485, "X", mod.RigheST.Count > 0);
			WriteText(492, 485, "X", mod.ProspettoSX.Compilato);

			// A partial declaration writes 2, plus the other subject's fiscal code with its tick.
			// Otherwise 1 is written. Both branches tick the box at 173,508.
			if (mod.DichiarazioneParziale) {
				WriteText(60, 510, "2", true);
				WriteText(173, 508, "X", true);
				WriteText(120, 545, mod.CodiceFiscaleAltroSoggetto, true);
				WriteText(351, 545, "X", true);
			}
			else {
				WriteText(60, 510, "1", true);
				WriteText(173, 508, "X", true);
			}

			WriteText(550, 588, "X", mod.InvioAvvisoTelematicoIntermediario);

			AddPage();
			AddBackgroundImage(FRONTESPIZIO_2);

			int y = 0;
			// Coordinates on the second header page are written as base values minus 610. So 685 +
			// deltaY lands at 75, and 820 + deltaY at 210.
			int deltaY = -610;
			int yDettaglio = 0;

			WriteText(110, 42, mod.Condominio.CodiceFiscale, true);

			WriteText(400, 685 + deltaY, mod.CodiceFiscaleIntermediario, true);
			WriteText(505, 685 + deltaY, mod.NumeroIscrizioneAlboCaf, true);
			WriteText(547, 710 + deltaY, mod.InvioImpegno, true);
			WriteText(547, 735 + deltaY, "X", mod.RicezioneAvvisoTelematico);

			WriteText(180, 760 + deltaY, string.Format("{0:dd}", mod.DataImpegno), mod.DataImpegno.HasValue);
			WriteText(202, 760 + deltaY, string.Format("{0:MM}", mod.DataImpegno), mod.DataImpegno.HasValue);
			WriteText(225, 760 + deltaY, string.Format("{0:yyyy}", mod.DataImpegno), mod.DataImpegno.HasValue);

			WriteText(370, 760 + deltaY, mod.InvioFirmaIntermediario, true);
			WriteText(235, 785 + deltaY, mod.VistoCodiceFiscaleResponsabileCaf, true);
			WriteText(440, 785 + deltaY, mod.VistoCodiceFiscaleCaf, true);
			WriteText(115, deltaY + 820, mod.VistoCodiceFiscaleProfessionista, true);


			y = 0;
			yDettaglio = 0;

			// Rows are ordered by year, then month, so ST pages list payments chronologically
			// whatever their stored order.
			var righeST = mod.RigheST.OrderBy(x => x.Anno).ThenBy(x => x.Mese).ToList();
			for (int i = 1; i <= righeST.Count; i++) {
				var rigoST = righeST[i - 1];

				// A new ST page starts at rows 1, 13, 25 and so on. Its number is i / 12 + 1, so
				// row 13 gives 13 / 12 + 1 = 2. The number string is reversed and written with a
				// negative step, and both row offsets restart at zero.
				if (i % 12 == 1) {
					AddPage();
					AddBackgroundImage(QUADRO_ST);
					WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
					WriteChar(475, 125, Reverse(string.Format("{0}", i / 12 + 1)), -15, 0, true);

					y = 0;
					yDettaglio = 0;
				}

				WriteText(135, 197 + y, string.Format("{0}", rigoST.Mese), true);
				WriteText(160, 197 + y, string.Format("{0}", rigoST.Anno), true);
				WriteText(285, 197 + y, TruncAndFormat(rigoST.RitenuteOperate), PdfTextAlign.Right, true);
				WriteText(370, 197 + y, TruncAndFormat(rigoST.CreditiScomputo), PdfTextAlign.Right, true);
				WriteText(457, 197 + y, TruncAndFormat(rigoST.ImportoVersato), PdfTextAlign.Right, true);
				WriteText(544, 197 + y, TruncAndFormat(rigoST.Interessi), PdfTextAlign.Right, true);

				WriteText(135, 232 + yDettaglio, "X", rigoST.Ravvedimento);
				WriteText(160, 232 + yDettaglio, rigoST.Note, true);
				WriteText(290, 232 + yDettaglio, rigoST.CodiceTributo, PdfTextAlign.Right, true);
				WriteText(305, 232 + yDettaglio, string.Format("{0:dd}", rigoST.DataVersamento), rigoST.DataVersamento.HasValue);
				WriteText(328, 232 + yDettaglio, string.Format("{0:MM}", rigoST.DataVersamento), rigoST.DataVersamento.HasValue);
				WriteText(350, 232 + yDettaglio, string.Format("{0:yyyy}", rigoST.DataVersamento), rigoST.DataVersamento.HasValue);

				// The gap after the first row of a page is wider than the later gaps. Offsets run
				// 0, 60, 108, 156 for the amount lines and 0, 50, 98, 146 for the detail lines.
				if (i % 12 == 1) {
					y = y + 60;
					yDettaglio = yDettaglio + 50;
				}
				else {
					y = y + 48;
					yDettaglio = yDettaglio + 48;
				}
			}

			// The SX section always spans two pages, even when ProspettoSX is not filled. Page 1
			// receives the values below, while page 2 gets only its background.
			int nPage = 1;
			AddPage();
			AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", nPage.ToString()));
			WriteChar(260, 75, mod.Condominio.CodiceFiscale, 14, 0, true);
			WriteChar(477, 125, Reverse("   1"), -14, 0, true);

			// Each row is placed at a base y plus a fixed offset. SX1 sits at 185 with its fifth
			// value at 221, SX4 at 317 + 24 = 341, and the SX33 credit at 366 + 23 = 389.
			int k1 = 185;
			WriteText(198, k1, TruncAndFormat(mod.ProspettoSX.SX1_1), PdfTextAlign.Right, true);
			WriteText(270, k1, TruncAndFormat(mod.ProspettoSX.SX1_2), PdfTextAlign.Right, true);
			WriteText(341, k1, TruncAndFormat(mod.ProspettoSX.SX1_3), PdfTextAlign.Right, true);

			k1 = k1 + 36;
			WriteText(341, k1, TruncAndFormat(mod.ProspettoSX.SX1_5), PdfTextAlign.Right, true);

			int k2 = 24;

			WriteText(200, 317 + k2, TruncAndFormat(mod.ProspettoSX.SX4_1), PdfTextAlign.Right, true);
			WriteText(272, 317 + k2, TruncAndFormat(mod.ProspettoSX.SX4_2), PdfTextAlign.Right, true);
			WriteText(343, 317 + k2, TruncAndFormat(mod.ProspettoSX.SX4_3), PdfTextAlign.Right, true);
			WriteText(415, 317 + k2, TruncAndFormat(mod.ProspettoSX.SX4_4), PdfTextAlign.Right, true);
			WriteText(488, 317 + k2, TruncAndFormat(mod.ProspettoSX.SX4_5), PdfTextAlign.Right, true);
			WriteText(560, 317 + k2, TruncAndFormat(mod.ProspettoSX.SX4_6), PdfTextAlign.Right, true);

			int k3 = 23;
			WriteText(558, 366 + k3, TruncAndFormat(mod.ProspettoSX.SX33_Credito), PdfTextAlign.Right, true);

			nPage++;
			AddPage();
			AddBackgroundImage(QUADRO_SX.Replace("[NUMBER]", nPage.ToString()));

			// Save comes after every write, since all of them target the document opened by
			// CreateDocument.
			Save();

			return TempFileName;
		}
	}
}
