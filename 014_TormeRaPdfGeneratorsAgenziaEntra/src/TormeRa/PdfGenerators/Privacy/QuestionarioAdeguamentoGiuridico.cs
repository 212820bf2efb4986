/*
 * Builds a four-page PDF from a questionnaire model by drawing answers over page-sized background
 * images and returns the path of the file. GeneraPdf picks a temp path when none is set, creates
 * the document, then for each page adds its background and writes text at fixed positions. Yes/no
 * answers come in two forms: integer fields put an X in one of two boxes, and boolean fields put
 * an X only when set, sometimes with a free-text value beside it. GetRowList turns one person
 * record into a single line of text. The document, current page, font and save step come from the
 * BasePDFGenerator base class.
 */
using BitMiracle.Docotic.Pdf;
using TormeRa.Model.Privacy;
using TormeRa.Utils;
using System;
using System.Drawing;
using System.IO;

namespace TormeRa.PdfGenerators.Privacy
{
    public class QuestionarioAdeguamentoGiuridico : BasePDFGenerator
    {
        /// <summary>
        /// Background images live in a Privacy subfolder of the shared backgrounds directory. The
        /// trailing backslash is kept by Path.Combine, so the page properties below only need to
        /// append the file name.
        /// </summary>
        private string BASE_FOLDER = Path.Combine(PdfTools.DirectorySfondi, "Privacy\\");

        /// <summary>
        /// Each page property formats BASE_FOLDER plus a two-digit number and ".PNG". For example,
        /// page 1 resolves to the backgrounds directory followed by "Privacy\01.PNG".
        /// </summary>
        private string PAGINA1
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_FOLDER, "01");
            }
        }

        private string PAGINA2
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_FOLDER, "02");
            }
        }

        private string PAGINA3
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_FOLDER, "03");
            }
        }

        private string PAGINA4
        {
            get
            {
                return string.Format("{0}{1}.PNG", BASE_FOLDER, "04");
            }
        }

        /// <summary>
        /// Pages are built strictly in order: every AddPage is followed at once by that page's
        /// background, and all the WriteText calls after it draw on the page just added. Positions
        /// are hand-matched to the background images, so moving a field means changing its
        /// coordinates here.
        /// </summary>
        public string GeneraPdf(QuestionarioAdeguamentoGiuridicoModel model)
        {
            // A path set on the instance before the call is kept; only a null, empty or blank
            // value is replaced with a new temp file ending in ".pdf".
            if (string.IsNullOrWhiteSpace(TempFileName))
            {
                TempFileName = FileUtils.GetTempFile(".pdf");
            }

            CreateDocument();

            //---------------------------------------------
            // PAGINA 1
            //---------------------------------------------
            this.AddBackgroundImage(PAGINA1);

            // The font is created once, after the first background, and set on the first page's
            // canvas at 10 points; the later pages get no font or size assignment of their own in
            // this method.
            Font = Document.AddFont("Arial");
            Page.Canvas.Font = Font;
            Page.Canvas.FontSize = 10;

            // Every page-1 string is upper-cased before drawing, so a null model field here throws
            // instead of leaving a blank.
            WriteText(276, 150, model.Denominazione.ToUpper());
            WriteText(148, 172, model.SedeLegale.ToUpper());
            WriteText(160, 185, model.SedeOperativa.ToUpper());
            WriteText(108, 197, model.PartitaIVA.ToUpper());
            WriteText(162, 208, model.CodiceFiscale.ToUpper());
            WriteText(194, 222, model.TipologiaAttività.ToUpper());
            WriteText(154, 235, model.CodiceATECO.ToUpper());
            WriteText(133, 247, model.Telefono.ToUpper());
            WriteText(100, 260, model.PEC.ToUpper());
            WriteText(103, 271, model.Email.ToUpper());

            //---------------------------------------------
            // PAGINA 2
            //---------------------------------------------
            AddPage();
            AddBackgroundImage(PAGINA2);

            // An employee count of zero or less leaves the field empty rather than printing "0".
            if (model.NumDipendenti > 0)
            {
                WriteText(306, 140, model.NumDipendenti.ToString().ToUpper());
            }

            // For these integer answers, the value 0 marks the left box and any other value marks
            // the right one, so exactly one box of each pair is always marked. Only the 0 case
            // writes the website address, beside the boxes.
            if (model.SitoInternetPresente == 0)
            {
                WriteText(192, 167, "X");
                WriteText(302, 167, model.IndirizzoSitoInternet);
            }
            else
            {
                WriteText(411, 167, "X");
            }

            if (model.Newsletter == 0)
            {
                WriteText(249, 190, "X");
            }
            else
            {
                WriteText(273, 190, "X");
            }

            if (model.IsEntePubblico == 0)
            {
                WriteText(311, 212, "X");
            }
            else
            {
                WriteText(335, 212, "X");
            }

            if (model.MonitoraggioRegolareLargaScala == 0)
            {
                WriteText(317, 248, "X");
            }
            else
            {
                WriteText(339, 248, "X");
            }

            if (model.DatiSensibiliGiudiziariLargaScala == 0)
            {
                WriteText(118, 281, "X");
            }
            else
            {
                WriteText(141, 281, "X");
            }

            if (model.SistemaVideosorveglianzaPresente == 0)
            {
                WriteText(265, 353, "X");
            }
            else
            {
                WriteText(290, 353, "X");
            }

            // Fixed indexes set how many entries each list needs: Titolari at least 1,
            // Responsabili 3, SoggettiIncaricati 5 and AmministratoriSistema 3. A shorter list
            // throws an out-of-range exception, and a null entry throws inside GetRowList. Holders
            // and system administrators are printed with their address; the other lists are not.
            WriteText(62, 431, GetRowList(model.TitolariTrattamento[0], true));

            WriteText(62, 490, GetRowList(model.ResponsabiliTrattamento[0], false));
            WriteText(62, 502, GetRowList(model.ResponsabiliTrattamento[1], false));
            WriteText(62, 513, GetRowList(model.ResponsabiliTrattamento[2], false));

            WriteText(62, 573, GetRowList(model.SoggettiIncaricati[0], false));
            WriteText(62, 586, GetRowList(model.SoggettiIncaricati[1], false));
            WriteText(62, 599, GetRowList(model.SoggettiIncaricati[2], false));
            WriteText(62, 611, GetRowList(model.SoggettiIncaricati[3], false));
            WriteText(62, 623, GetRowList(model.SoggettiIncaricati[4], false));

            WriteText(62, 681, GetRowList(model.AmministratoriSistema[0], true));
            WriteText(62, 694, GetRowList(model.AmministratoriSistema[1], true));
            WriteText(62, 706, GetRowList(model.AmministratoriSistema[2], true));

            //---------------------------------------------
            // PAGINA 3
            //---------------------------------------------
            AddPage();
            AddBackgroundImage(PAGINA3);

            // As on page 2, the keyword holder list needs at least three entries, and their rows
            // are printed without an address.
            WriteText(68, 148, GetRowList(model.IncaricatiParolaChiave[0], false));
            WriteText(68, 161, GetRowList(model.IncaricatiParolaChiave[1], false));
            WriteText(68, 172, GetRowList(model.IncaricatiParolaChiave[2], false));

            // From here on, each boolean is independent: every true flag adds its own X, so
            // several boxes in a group can be marked at once, and a false flag draws nothing.
            if (model.CommecialistaFornitoriChecked)
            {
                WriteText(65, 224, "X");
            }

            if (model.ConsulenteLavoroFornitoriChecked)
            {
                WriteText(148, 224, "X");
            }

            if (model.MedicoLavoroFornitoriChecked)
            {
                WriteText(257, 224, "X");
            }

            if (model.TecnicoSicurezzaFornitoriChecked)
            {
                WriteText(350, 224, "X");
            } 
            
            if (model.SocietàInformaticaFornitoriChecked)
            {
                WriteText(63, 243, "X");
            }

            // For an "other" option, the X goes in the box and the free text starts about 12
            // points to the right on the same row. Altri3's text is the exception: it begins at
            // the start of the next row, at x 68, y 255.
            if (model.Altri1FornitoriChecked)
            {
                WriteText(240, 243, "X");
                WriteText(252, 243, model.Altri1Fornitori); 
            }

            if (model.Altri2FornitoriChecked)
            {
                WriteText(348, 243, "X");
                WriteText(360, 243, model.Altri2Fornitori);
            }

            if (model.Altri3FornitoriChecked)
            {
                WriteText(456, 243, "X");
                WriteText(68, 255, model.Altri3Fornitori);
            }

            if (model.Altri4FornitoriChecked)
            {
                WriteText(184, 255, "X");
                WriteText(196, 255, model.Altri4Fornitori);
            }

            if (model.DatiPersonaliChecked)
            {
                WriteText(68, 302, "X");
            }

            if (model.DatiParticolariChecked)
            {
                WriteText(141, 302, "X");
            }

            if (model.DatiGiudiziariChecked)
            {
                WriteText(217, 302, "X");
            }

            if (model.DatiMinoriChecked)
            {
                WriteText(289, 302, "X");
            }

            // Purposes are laid out in two columns, with the X at x 66 or 225 and the text at 79
            // or 237. Each row steps down about 11 points, from y 342 to 386.
            if (model.Finalita1Checked)
            {
                WriteText(66, 342, "X");
                WriteText(79, 341, model.Finalita1);
            }

            if (model.Finalita2Checked)
            {
                WriteText(225, 342, "X");
                WriteText(237, 341, model.Finalita2);
            }

            if (model.Finalita3Checked)
            {
                WriteText(66, 353, "X");
                WriteText(79, 352, model.Finalita3);
            }

            if (model.Finalita4Checked)
            {
                WriteText(225, 353, "X");
                WriteText(237, 352, model.Finalita4);
            }

            if (model.Finalita5Checked)
            {
                WriteText(66, 364, "X");
                WriteText(79, 363, model.Finalita5);
            }

            if (model.Finalita6Checked)
            {
                WriteText(225, 364, "X");
                WriteText(237, 363, model.Finalita6);
            }

            if (model.Finalita7Checked)
            {
                WriteText(66, 375, "X");
                WriteText(79, 374, model.Finalita7);
            }

            if (model.Finalita8Checked)
            {
                WriteText(225, 375, "X");
                WriteText(237, 375, model.Finalita8);
            }

            if (model.Finalita9Checked)
            {
                WriteText(66, 386, "X");
                WriteText(79, 385, model.Finalita9);
            }

            if (model.Finalita10Checked)
            {
                WriteText(225, 386, "X");
                WriteText(237, 386, model.Finalita10);
            }

            // Electronic and paper processing are separate flags, so both boxes can be marked
            // together.
            if (model.ElettronicaModalitaTrattamento)
            {
                WriteText(66, 433, "X");
            }

            if (model.CartaceaModalitaTrattamento)
            {
                WriteText(126, 433, "X");
            }

            if (model.PCStrumentiChecked)
            {
                WriteText(66, 480, "X");
            }

            if (model.ReteInternetStrumentiChecked)
            {
                WriteText(94, 480, "X");
            }

            if (model.CloudStrumentiChecked)
            {
                WriteText(165, 480, "X");
            }

            if (model.TabletStrumentiChecked)
            {
                WriteText(303, 480, "X");
            }

            if (model.TelefoninoStrumentiChecked)
            {
                WriteText(342, 480, "X");
            }


            // In this group and the ones that follow, the free text is drawn about 35 to 45 points
            // right of its X, often one to four points higher, to fit the blank lines on the
            // background.
            if (model.Altro1StrumentiChecked)
            {
                WriteText(66, 499, "X");
                WriteText(104, 496, model.Altro1Strumenti);
            }

            if (model.Altro2StrumentiChecked)
            {
                WriteText(211, 499, "X");
                WriteText(251, 496, model.Altro2Strumenti);
            }

            if (model.Altro3StrumentiChecked)
            {
                WriteText(66, 519, "X");
                WriteText(104, 515, model.Altro3Strumenti);
            }

            if (model.Altro4StrumentiChecked)
            {
                WriteText(211, 516, "X");
                WriteText(251, 514, model.Altro4Strumenti);
            }

            if (model.ArmadiettiStrumentiCartaceiChecked)
            {
                WriteText(66, 550, "X");
            }

            if (model.FaldoniStrumentiCartaceiChecked)
            {
                WriteText(123, 550, "X");
            }

            if (model.ScrivaniaStrumentiCartaceiChecked)
            {
                WriteText(171, 550, "X");
            }

            if (model.Altri1StrumentiCartaceiChecked)
            {
                WriteText(225, 550, "X");
                WriteText(265, 549, model.Altri1StrumentiCartacei);
            }

            if (model.Altri2StrumentiCartaceiChecked)
            {
                WriteText(66, 561, "X");
                WriteText(105, 560, model.Altri2StrumentiCartacei);
            }

            if (model.Altri3StrumentiCartaceiChecked)
            {
                WriteText(243, 561, "X");
                WriteText(287, 560, model.Altri3StrumentiCartacei);
            }

            // Electronic archiving options share row y 606, and the "other" entries wrap onto row
            // y 630.
            if (model.CloudArchiviazioneElettronicaChecked)
            {
                WriteText(66, 606, "X");
            }


            if (model.USBArchiviazioneElettronicaChecked)
            {
                WriteText(178, 606, "X");
            }


            if (model.GestionaleArchiviazioneElettronicaChecked)
            {
                WriteText(240, 606, "X");
            }

            if (model.Altri1ArchiviazioneElettronicaChecked)
            {
                WriteText(336, 606, "X");
                WriteText(370, 605, model.Altri1ArchiviazioneElettronica);
            }

            if (model.Altri2ArchiviazioneElettronicaChecked)
            {
                WriteText(66, 630, "X");
                WriteText(98, 629, model.Altri2ArchiviazioneElettronica);
            }

            if (model.Altri3ArchiviazioneElettronicaChecked)
            {
                WriteText(192, 630, "X");
                WriteText(230, 630, model.Altri3ArchiviazioneElettronica);
            }

            if (model.Altri4ArchiviazioneElettronicaChecked)
            {
                WriteText(321, 630, "X");
                WriteText(361, 629, model.Altri4ArchiviazioneElettronica);
            }

            //---------------------------------------------
            // PAGINA 4
            //---------------------------------------------
            AddPage();
            AddBackgroundImage(PAGINA4);


            // The fourth page repeats the same scheme of independent flags and "other" entries
            // with free text for storage and for general security measures.
            if (model.ArmadioChiusoConservazioneChecked)
            {
                WriteText(66, 168, "X");
            }


            if (model.StanzaDedicataConservazioneChecked)
            {
                WriteText(188, 168, "X");
            }


            if (model.DistruggiDocumentiConservazioneChecked)
            {
                WriteText(494, 168, "X");
            }

            if (model.FaldoniConservazioneChecked)
            {
                WriteText(159, 179, "X");
            }


            if (model.Altro1ConservazioneChecked)
            {
                WriteText(66, 191, "X");
                WriteText(106, 189, model.Altro1Conservazione);
            }


            if (model.Altro2ConservazioneChecked)
            {
                WriteText(244, 191, "X");
                WriteText(283, 189, model.Altro2Conservazione);
            }


            if (model.Altro3ConservazioneChecked)
            {
                WriteText(66, 203, "X");
                WriteText(105, 201, model.Altro3Conservazione);
            }


            if (model.Altro4ConservazioneChecked)
            {
                WriteText(245, 203, "X");
                WriteText(283, 201, model.Altro4Conservazione);
            }

            if (model.AntifurtoMisureGeneraliChecked)
            {
                WriteText(66, 249, "X");
            }

            if (model.PorteBlindateMisurGeneraliChecked)
            {
                WriteText(117, 249, "X");
            }

            if (model.VideosorveglianzaMisurGeneraliChecked)
            {
                WriteText(192, 249, "X");
            }

            if (model.AntiincendioMisureGeneraliChecked)
            {
                WriteText(287, 249, "X");
            }

            if (model.VigilanzaMisureGeneraliChecked)
            {
                WriteText(391, 249, "X");
            }

            if (model.GruppoContinuitaMisureGeneraliChecked)
            {
                WriteText(487, 249, "X");
            }

            if (model.Altro1MisureGeneraliChecked)
            {
                WriteText(66, 272, "X");
                WriteText(103, 270, model.Altro1MisureGenerali);
            }

            if (model.Altro2MisureGeneraliChecked)
            {
                WriteText(244, 272, "X");
                WriteText(285, 270, model.Altro2MisureGenerali);
            }

            if (model.Altro3MisureGeneraliChecked)
            {
                WriteText(66, 283, "X");
                WriteText(105, 281, model.Altro3MisureGenerali);
            }

            if (model.Altro4MisureGeneraliChecked)
            {
                WriteText(244, 283, "X");
                WriteText(284, 281, model.Altro4MisureGenerali);
            }

            // Once the last field on page 4 is drawn, the document is saved. The path returned is
            // TempFileName, so the caller gets either the path it set before the call or the temp
            // file chosen at the start.
            Save();

            return TempFileName;
        }

        /// <summary>
        /// Joins a person's fields with " - ", adding the address only when IndirizzoPresente is
        /// true and it is not empty. For example, Nome "N", Indirizzo "A" and CodiceFiscale "C"
        /// give "N - A - C" with true and "N - C" with false. An empty Nome returns an empty string
        /// whatever the other fields hold, and a null Row throws on the first check.
        /// </summary>
        private string GetRowList(DatiAnagraficiBaseNominePrivacy Row, bool IndirizzoPresente)
        {
            string res = string.Empty;
            if (!string.IsNullOrEmpty(Row.Nome))
            {
                res = Row.Nome;
                if (IndirizzoPresente && !string.IsNullOrEmpty(Row.Indirizzo))
                {
                    res += " - " + Row.Indirizzo;
                }

                if (!string.IsNullOrEmpty(Row.CodiceFiscale))
                {
                    res += " - " + Row.CodiceFiscale;
                }

                return res;
            }
            return string.Empty;
        }
    }
}
