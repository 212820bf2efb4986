/*
 * Builds the records of a 770 (2015) submission from a `Modello770_2015` model. `Compila` fills
 * the single B record with declarant, headquarters, signatory and intermediary data. It then
 * builds E records from the ST rows, an optional F record from the SX prospect, one H record per
 * supplier and an optional J record from the SS prospect. Variable content is appended as an
 * 8-character field key followed by a value padded to at least 16 characters; amounts are rounded
 * to two decimals and skipped when they round to zero. `accodaRecordE` spreads E content over
 * extra records that share the module number whenever appending would pass 1800 characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;

namespace TormeRa.Tracciati.AgenziaEntrate.M770.M770_2015 {

    /// <summary>
    /// Holds the output records; only `RecordB` and the two lists exist before `Compila` runs.
    /// </summary>
    public class Comunicazione {
        public RecordB RecordB { get; set; }
        public List<RecordE> RecordsE { get; set; }
        /// <summary>
        /// Stays null unless `Compila` runs with a compiled SX prospect.
        /// </summary>
        public RecordF RecordF { get; set; }
        /// <summary>
        /// One entry per supplier, in the order they are sorted in `Compila`.
        /// </summary>
        public List<RecordH> RecordsH { get; set; }
        /// <summary>
        /// Stays null unless `Compila` runs with a compiled SS prospect.
        /// </summary>
        public RecordJ RecordJ { get; set; }

        /// <summary>
        /// `RecordF` and `RecordJ` are not created here, so callers must check them for null.
        /// `Compila` appends to the lists, so calling it twice on the same instance accumulates E
        /// and H records.
        /// </summary>
        public Comunicazione() {
            RecordB = new RecordB();
            RecordsE = new List<RecordE>();
            RecordsH = new List<RecordH>();
        }

        /// <summary>
        /// Fills every record in a fixed order: B first, then E, F, H and J. The F block reads
        /// `RecordB.RedazioneDellaDichiarazione`, so B must be filled before it. Text from the
        /// model is passed through `SafeUpper` almost everywhere.
        /// </summary>
        public void Compila(Model.AgenziaEntrate.M770.A2015.Modello770_2015 mod770) {
            RecordB.CodiceFiscaleDichiarante = mod770.Condominio.CodiceFiscale.SafeUpper();
            // There is only one B record, so its module number is fixed at 1.
            RecordB.ProgressivoModulo = 1;
            RecordB.CbFlagConferma = "1";
            RecordB.CbDichiarazioneCorrettiva = mod770.DichiarazioneCorrettiva ? "1" : "0";
            RecordB.CbDichiarazioneIntegrativa = mod770.DichiarazioneIntegrativa ? "1" : "0";
            RecordB.EventiEccezionali = "0";
            RecordB.Denominazione = mod770.Condominio.Denominazione.SafeUpper();
            RecordB.CodiceAttivita = mod770.Condominio.CodiceAttivita.SafeUpper();
            RecordB.NaturaGiuridica = mod770.Condominio.NaturaGiuridica.SafeUpper();
            // The change date is built only when both year and month are present, always on day 1
            // of that month; otherwise the property keeps its default. An out-of-range month or
            // year makes the `DateTime` constructor throw.
            if (mod770.Condominio.SedeLegale.Anno.HasValue && mod770.Condominio.SedeLegale.Mese.HasValue)
                RecordB.DataVariazioneSedeLegale = new System.DateTime(mod770.Condominio.SedeLegale.Anno.Value,
                    mod770.Condominio.SedeLegale.Mese.Value, 1);
            RecordB.ComuneSedeLegale = mod770.Condominio.SedeLegale.Comune.SafeUpper();
            RecordB.SiglaProvinciaSedeLegale = mod770.Condominio.SedeLegale.Provincia.SafeUpper();
            RecordB.CapSedeLegale = mod770.Condominio.SedeLegale.Cap.SafeUpper();
            RecordB.CodiceComuneSedeLegale = mod770.Condominio.SedeLegale.CodiceComune.SafeUpper();
            RecordB.IndirizzoSedeLegale = mod770.Condominio.SedeLegale.Indirizzo.SafeUpper();
            // Same rule as the headquarters date: both parts are required, and the day is fixed to
            // 1.
            if (mod770.Condominio.DomicilioFiscale.Anno.HasValue && mod770.Condominio.DomicilioFiscale.Mese.HasValue)
                RecordB.DataVariazioneDomicilioFiscale = new System.DateTime(mod770.Condominio.DomicilioFiscale.Anno.Value,
                    mod770.Condominio.DomicilioFiscale.Mese.Value, 1);
            RecordB.ComuneDomicilioFiscale = mod770.Condominio.DomicilioFiscale.Comune.SafeUpper();
            RecordB.SiglaProvinciaDomicilioFiscale = mod770.Condominio.DomicilioFiscale.Provincia.SafeUpper();
            RecordB.CapDomicilioFiscale = mod770.Condominio.DomicilioFiscale.Cap.SafeUpper();
            RecordB.CodiceComuneDomicilioFiscale = mod770.Condominio.DomicilioFiscale.CodiceComune.SafeUpper();
            RecordB.IndirizzoDomicilioFiscale = mod770.Condominio.DomicilioFiscale.Indirizzo.SafeUpper();
            RecordB.Stato = mod770.Condominio.Stato.SafeUpper();
            RecordB.Situazione = mod770.Condominio.Situazione.SafeUpper();
            // This choice also matters later: a value of "4" makes the F block skip the SX1
            // columns 1 to 3. Only this case sets the presenter's fiscal code, and it is copied
            // without uppercasing.
            if (mod770.TipoDichiarazione == Model.AgenziaEntrate.M770.TipoDichiarazione770.LAVORO_AUTONOMO) {
                RecordB.RedazioneDellaDichiarazione = "4";
                RecordB.CodiceFiscalePresentatario = mod770.CodiceFiscaleAltroSoggetto;
            } else
                RecordB.RedazioneDellaDichiarazione = "1";
            RecordB.NrComunicazioniLavoroAutonomo = mod770.NumeroFornitori;
            RecordB.CbProspettoSS = mod770.ProspettoSS.Compilato ? "1" : "0";
            // The ST flag is taken from `NumeroRigheST`, while the E records below are built from
            // the `RigheST` collection.
            RecordB.CbProspettoST = mod770.NumeroRigheST > 0 ? "1" : "0";
            RecordB.CbProspettoSX = mod770.ProspettoSX.Compilato ? "1" : "0";
            // The non-transmission box is set to "1" only when all three prospect flags are "0";
            // otherwise it keeps its default value.
            if (RecordB.CbProspettoSS == "0" && RecordB.CbProspettoST == "0" && RecordB.CbProspettoSX == "0")
                RecordB.CasellaNonTrasmissioneProspettiST_SV_SX = "1";

            RecordB.CbFirmaDelDichiarante = "1";
            RecordB.Firmatario_CodiceFiscale = mod770.Amministratore.CodiceFiscale.SafeUpper();
            RecordB.Firmatario_CodiceCarica = mod770.Amministratore.CodiceCarica.SafeUpper();
            RecordB.Firmatario_DataCarica = mod770.Amministratore.DataCarica;
            RecordB.Firmatario_Cognome = mod770.Amministratore.Cognome.SafeUpper();
            RecordB.Firmatario_Nome = mod770.Amministratore.Nome.SafeUpper();
            RecordB.Firmatario_Sesso = mod770.Amministratore.Sesso.SafeUpper();
            RecordB.Firmatario_DataNascita = mod770.Amministratore.DataNascita;
            RecordB.Firmatario_ComuneNascita = mod770.Amministratore.ComuneNascita.SafeUpper();
            RecordB.Firmatario_SiglaProvinciaNascita = mod770.Amministratore.ProvinciaNascita.SafeUpper();
            RecordB.Firmatario_CodiceFiscaleEnteDichiarante = mod770.Amministratore.CodiceFiscaleEnte.SafeUpper();
            RecordB.Firmatario_DataAperturaFallimento = mod770.Amministratore.DataAperturaFallimento;

            RecordB.CbInvioTelematicoIntermediario = mod770.InvioAvvisoTelematicoIntermediario ? "1" : "0";
            // The receipt flag is written only when the intermediary flag is true; otherwise it
            // keeps its default value.
            if (mod770.InvioAvvisoTelematicoIntermediario)
                RecordB.CbRicezioneAvvisoTelematico = mod770.RicezioneAvvisoTelematico ? "1" : "0";
            RecordB.Intermediario_CodiceFiscale = mod770.CodiceFiscaleIntermediario.SafeUpper();
            RecordB.Intermediario_ImpegnoTrasmissione = mod770.InvioImpegno.SafeUpper();
            RecordB.Intermediario_DataImpegno = mod770.DataImpegno;
            RecordB.Intermediario_IscrizioneCAF = mod770.NumeroIscrizioneAlboCaf.SafeUpper();
            RecordB.Intermediario_CbFirma = "1";
            RecordB.Conformita_CodiceFiscaleRappresentanteCAF = mod770.VistoCodiceFiscaleResponsabileCaf.SafeUpper();
            RecordB.Conformita_CodiceFiscaleCAF = mod770.VistoCodiceFiscaleCaf.SafeUpper();
            RecordB.Conformita_CodiceFiscaleProfessionista = mod770.VistoCodiceFiscaleProfessionista.SafeUpper();
            RecordB.Conformita_CbFirma = mod770.VistoFirma ? "1" : "0";

            // Rows are sorted by year, then by month. Every 12 rows open a new E module with the
            // next module number. Within a module the row counter `prog` runs from 2 to 13. For
            // example, 14 rows give module 1 with rows ST002 to ST013 and module 2 with rows ST002
            // and ST003.
            if (mod770.RigheST.Any()) {
                RecordE recE = null;
                var prog = 2;
                var progrec = 1;
                var num = 0;
                foreach (var rST in mod770.RigheST.OrderBy(x => x.Anno).ThenBy(x => x.Mese)) {
                    num++;

                    // `num % 12 == 1` is true for num 1, 13, 25 and so on, that is, for the first
                    // row of each group of 12.
                    if (num % 12 == 1) {
                        recE = new RecordE();
                        RecordsE.Add(recE);
                        recE.CodiceFiscaleDichiarante = mod770.Condominio.CodiceFiscale.SafeUpper();
                        recE.ProgressivoModulo = progrec++;
                        prog = 2;
                    }

                    // Keys are "ST", then the 3-digit row number, then the 3-digit column, so prog
                    // 2 gives "ST002001". The period is the month in two digits plus the year in
                    // four, right-aligned in 16 characters: March 2014 becomes ten spaces followed
                    // by "032014". `recE` is reassigned on every append because `accodaRecordE`
                    // may return a continuation record, and later fields must go there.
                    recE = accodaRecordE(recE, string.Format("ST{0:000}001", prog),
                        string.Format("{0,16}", string.Format("{0:00}{1:0000}", rST.Mese, rST.Anno)));
                    // Each amount is rounded to two decimals and written only when the rounded
                    // value is non-zero. It is right-aligned in 16 characters and uses the current
                    // culture's default number format, since no format provider is passed.
                    if (Math.Round(rST.RitenuteOperate, 2) != 0) recE = accodaRecordE(recE, string.Format("ST{0:000}002", prog), string.Format("{0,16}", Math.Round(rST.RitenuteOperate, 2)));
                    if (Math.Round(rST.ImportiScomputo, 2) != 0) recE = accodaRecordE(recE, string.Format("ST{0:000}004", prog), string.Format("{0,16}", Math.Round(rST.ImportiScomputo, 2)));
                    if (Math.Round(rST.VersamentiEccesso, 2) != 0) recE = accodaRecordE(recE, string.Format("ST{0:000}005", prog), string.Format("{0,16}", Math.Round(rST.VersamentiEccesso, 2)));
                    if (Math.Round(rST.CreditiScomputo, 2) != 0) recE = accodaRecordE(recE, string.Format("ST{0:000}006", prog), string.Format("{0,16}", Math.Round(rST.CreditiScomputo, 2)));
                    if (Math.Round(rST.ImportoVersato, 2) != 0) recE = accodaRecordE(recE, string.Format("ST{0:000}007", prog), string.Format("{0,16}", Math.Round(rST.ImportoVersato, 2)));
                    if (Math.Round(rST.Interessi, 2) != 0) recE = accodaRecordE(recE, string.Format("ST{0:000}008", prog), string.Format("{0,16}", Math.Round(rST.Interessi, 2)));
                    // Boolean columns are written as "1" only when true; false leaves the column
                    // out.
                    if (rST.Ravvedimento) recE = accodaRecordE(recE, string.Format("ST{0:000}009", prog), string.Format("{0,16}", "1"));
                    // Text values are left-aligned and padded to 16 characters. Longer notes are
                    // not cut, so they take more than 16 characters.
                    if (!string.IsNullOrWhiteSpace(rST.Note)) recE = accodaRecordE(recE, string.Format("ST{0:000}010", prog), string.Format("{0,-16}", rST.Note));
                    if (!string.IsNullOrWhiteSpace(rST.CodiceTributo)) recE = accodaRecordE(recE, string.Format("ST{0:000}011", prog), string.Format("{0,-16}", rST.CodiceTributo));
                    if (rST.Tesoreria) recE = accodaRecordE(recE, string.Format("ST{0:000}012", prog), string.Format("{0,16}", "1"));
                    // The payment date is written as ddMMyyyy, right-aligned in 16 characters.
                    if (rST.DataVersamento.HasValue) recE = accodaRecordE(recE, string.Format("ST{0:000}014", prog), string.Format("{0,16:ddMMyyyy}", rST.DataVersamento.Value));
                    // Advances the row number for each ST row, even for a row whose only output is
                    // its period.
                    prog++;
                }
            }

            // The F record is built only for a compiled SX prospect, always as module 1. All
            // values go into a single `Contenuto` string, with no length splitting like the E
            // records get.
            if (mod770.ProspettoSX.Compilato) {
                RecordF = new RecordF();
                var rec = RecordF;
                var x = mod770.ProspettoSX;
                rec.CodiceFiscaleDichiarante = mod770.Condominio.CodiceFiscale.SafeUpper();
                rec.ProgressivoModulo = 1;
                // SX1 columns 1 to 3 are written only when the declaration type is not "4", which
                // is set above for `LAVORO_AUTONOMO`.
                if (RecordB.RedazioneDellaDichiarazione != "4") {
                    if (Math.Round(x.SX1_1, 2) != 0) {
                        rec.Contenuto += "SX001001";
                        rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX1_1, 2));
                    }

                    if (Math.Round(x.SX1_2, 2) != 0) {
                        rec.Contenuto += "SX001002";
                        rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX1_2, 2));
                    }

                    if (Math.Round(x.SX1_3, 2) != 0) {
                        rec.Contenuto += "SX001003";
                        rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX1_3, 2));
                    }
                }

                // From here on, fields are written whatever the declaration type, each only when
                // its rounded value is non-zero.
                if (Math.Round(x.SX1_4, 2) != 0) {
                    rec.Contenuto += "SX001004";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX1_4, 2));
                }

                if (Math.Round(x.SX1_5, 2) != 0) {
                    rec.Contenuto += "SX001005";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX1_5, 2));
                }

                if (Math.Round(x.SX4_2, 2) != 0) {
                    rec.Contenuto += "SX004002";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX4_2, 2));
                }

                if (Math.Round(x.SX4_3, 2) != 0) {
                    rec.Contenuto += "SX004003";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX4_3, 2));
                }

                if (Math.Round(x.SX4_4, 2) != 0) {
                    rec.Contenuto += "SX004004";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX4_4, 2));
                }

                if (Math.Round(x.SX4_5, 2) != 0) {
                    rec.Contenuto += "SX004005";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX4_5, 2));
                }

                if (Math.Round(x.SX4_6, 2) != 0) {
                    rec.Contenuto += "SX004006";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX4_6, 2));
                }

                if (Math.Round(x.SX4_7, 2) != 0) {
                    rec.Contenuto += "SX004007";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX4_7, 2));
                }

                if (Math.Round(x.SX5_2, 2) != 0) {
                    rec.Contenuto += "SX005002";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX5_2, 2));
                }

                if (Math.Round(x.SX5_3, 2) != 0) {
                    rec.Contenuto += "SX005003";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX5_3, 2));
                }

                if (Math.Round(x.SX5_4, 2) != 0) {
                    rec.Contenuto += "SX005004";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX5_4, 2));
                }

                if (Math.Round(x.SX5_5, 2) != 0) {
                    rec.Contenuto += "SX005005";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX5_5, 2));
                }

                if (Math.Round(x.SX5_6, 2) != 0) {
                    rec.Contenuto += "SX005006";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX5_6, 2));
                }

                if (Math.Round(x.SX5_7, 2) != 0) {
                    rec.Contenuto += "SX005007";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX5_7, 2));
                }

                // The `SX33_Credito` amount goes under key "SX033002".
                if (Math.Round(x.SX33_Credito, 2) != 0) {
                    rec.Contenuto += "SX033002";
                    rec.Contenuto += string.Format("{0,16}", Math.Round(x.SX33_Credito, 2));
                }
            }

            // Builds one H record per supplier, sorted by surname and then name. Module numbers
            // run from 1 in that sorted order. Content is appended directly to the record, with no
            // splitting on length.
            RecordH recH = null;
            var progRec = 1;
            foreach (var fornitore in mod770.Fornitori.OrderBy(x => x.Cognome).ThenBy(x => x.Nome)) {
                recH = new RecordH();
                RecordsH.Add(recH);
                recH.CodiceFiscaleDichiarante = mod770.Condominio.CodiceFiscale.SafeUpper();
                recH.CodiceFiscalePercipiente = fornitore.CodiceFiscale.SafeUpper();
                recH.ProgressivoModulo = progRec++;

                // The supplier's fiscal code is written twice: in the record's header property and
                // as field "AU001A01", left-aligned.
                recH.Contenuto += "AU001A01";
                recH.Contenuto += string.Format("{0,-16}", fornitore.CodiceFiscale.SafeUpper());
                // Long text fields go through `RecordH.accodaTestoLungo` instead of the plain
                // key-plus-16 pattern used for short fields.
                recH.accodaTestoLungo("AU001A02", fornitore.Cognome.SafeUpper());
                recH.accodaTestoLungo("AU001A03", fornitore.Nome.SafeUpper());
                // Sex is written only when it is not blank.
                if (!string.IsNullOrWhiteSpace(fornitore.Sesso)) {
                    recH.Contenuto += "AU001A04";
                    recH.Contenuto += string.Format("{0,-16}", fornitore.Sesso.SafeUpper());
                }

                // The birth date is written only when present, formatted as ddMMyyyy and
                // right-aligned in 16 characters.
                if (fornitore.DataNascita != null) {
                    recH.Contenuto += "AU001A05";
                    recH.Contenuto += string.Format("{0,16:ddMMyyyy}", fornitore.DataNascita);
                }

                recH.accodaTestoLungo("AU001A06", fornitore.ComuneNascita.SafeUpper());
                recH.accodaTestoLungo("AU001A07", fornitore.ProvinciaNascita.SafeUpper());

                recH.accodaTestoLungo("AU001A20", fornitore.Comune.SafeUpper());
                recH.accodaTestoLungo("AU001A21", fornitore.Provincia.SafeUpper());
                // The municipality code is added only when `Causale` is exactly "N". The
                // comparison uses the raw value before uppercasing, so "n" does not match.
                if (fornitore.Causale == "N") {
                    recH.Contenuto += "AU001A22";
                    recH.Contenuto += string.Format("{0,-16}", fornitore.CodiceComune);
                }

                // `Causale` is written uppercased whenever it is not blank.
                if (!string.IsNullOrWhiteSpace(fornitore.Causale)) {
                    recH.Contenuto += "AU001001";
                    recH.Contenuto += string.Format("{0,-16}", fornitore.Causale.SafeUpper());
                }

                // The reference year is written only when it is present and non-zero;
                // `GetValueOrDefault(0)` treats null as zero.
                if (fornitore.AnnoRiferimento.GetValueOrDefault(0) != 0) {
                    recH.Contenuto += "AU001002";
                    recH.Contenuto += string.Format("{0,16}", fornitore.AnnoRiferimento.Value);
                }

                // Each amount from here on follows one rule: round to two decimals, skip if the
                // result is zero, otherwise write it right-aligned in 16 characters.
                if (Math.Round(fornitore.AmmontareLordoCorrisposto, 2) != 0) {
                    recH.Contenuto += "AU001004";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.AmmontareLordoCorrisposto, 2));
                }

                if (Math.Round(fornitore.SommeNSRRegimeConvenzionale, 2) != 0) {
                    recH.Contenuto += "AU001005";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.SommeNSRRegimeConvenzionale, 2));
                }

                // This amount writes two fields: the code under "AU001006", then the amount under
                // "AU001007". The code is written only when the amount is non-zero, and it is
                // right-aligned rather than left-aligned like other text.
                if (Math.Round(fornitore.AltreSommeNSR, 2) != 0) {
                    recH.Contenuto += "AU001006";
                    recH.Contenuto += string.Format("{0,16}", fornitore.AltreSommeNSRCodice);
                    recH.Contenuto += "AU001007";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.AltreSommeNSR, 2));
                }

                if (Math.Round(fornitore.Imponibile, 2) != 0) {
                    recH.Contenuto += "AU001008";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.Imponibile, 2));
                }

                if (Math.Round(fornitore.RitenuteAcconto, 2) != 0) {
                    recH.Contenuto += "AU001009";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.RitenuteAcconto, 2));
                }

                if (Math.Round(fornitore.RitenuteImposta, 2) != 0) {
                    recH.Contenuto += "AU001010";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.RitenuteImposta, 2));
                }

                if (Math.Round(fornitore.RitenuteSospese, 2) != 0) {
                    recH.Contenuto += "AU001011";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.RitenuteSospese, 2));
                }

                if (Math.Round(fornitore.AddRegAcconto, 2) != 0) {
                    recH.Contenuto += "AU001012";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.AddRegAcconto, 2));
                }

                if (Math.Round(fornitore.AddRegImposta, 2) != 0) {
                    recH.Contenuto += "AU001013";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.AddRegImposta, 2));
                }

                if (Math.Round(fornitore.AddRegSospese, 2) != 0) {
                    recH.Contenuto += "AU001014";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.AddRegSospese, 2));
                }

                if (Math.Round(fornitore.AddComAcconto, 2) != 0) {
                    recH.Contenuto += "AU001015";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.AddComAcconto, 2));
                }

                if (Math.Round(fornitore.AddComImposta, 2) != 0) {
                    recH.Contenuto += "AU001016";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.AddComImposta, 2));
                }

                if (Math.Round(fornitore.AddComSospese, 2) != 0) {
                    recH.Contenuto += "AU001017";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.AddComSospese, 2));
                }

                if (Math.Round(fornitore.ImponibileAnniPrecedenti, 2) != 0) {
                    recH.Contenuto += "AU001018";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.ImponibileAnniPrecedenti, 2));
                }

                if (Math.Round(fornitore.RitenuteAnniPrecedenti, 2) != 0) {
                    recH.Contenuto += "AU001019";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.RitenuteAnniPrecedenti, 2));
                }

                if (Math.Round(fornitore.ContrPrevErogante, 2) != 0) {
                    recH.Contenuto += "AU001020";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.ContrPrevErogante, 2));
                }

                if (Math.Round(fornitore.ContrPrevPercipiente, 2) != 0) {
                    recH.Contenuto += "AU001021";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.ContrPrevPercipiente, 2));
                }

                if (Math.Round(fornitore.SpeseRimborsate, 2) != 0) {
                    recH.Contenuto += "AU001022";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.SpeseRimborsate, 2));
                }

                if (Math.Round(fornitore.RitenuteRimborsate, 2) != 0) {
                    recH.Contenuto += "AU001023";
                    recH.Contenuto += string.Format("{0,16}", Math.Round(fornitore.RitenuteRimborsate, 2));
                }
            }

            // The J record is built only for a compiled SS prospect, as module 1. It holds the
            // nine SS003 columns, each written only when its rounded value is non-zero.
            if (mod770.ProspettoSS.Compilato) {
                RecordJ = new RecordJ();
                RecordJ.CodiceFiscaleDichiarante = mod770.Condominio.CodiceFiscale.SafeUpper();
                RecordJ.ProgressivoModulo = 1;
                if (Math.Round(mod770.ProspettoSS.RitenuteAcconto, 2) != 0) {
                    RecordJ.Contenuto += "SS003001";
                    RecordJ.Contenuto += string.Format("{0,16}", Math.Round(mod770.ProspettoSS.RitenuteAcconto, 2));
                }
                if (Math.Round(mod770.ProspettoSS.RitenuteImposta, 2) != 0) {
                    RecordJ.Contenuto += "SS003002";
                    RecordJ.Contenuto += string.Format("{0,16}", Math.Round(mod770.ProspettoSS.RitenuteImposta, 2));
                }
                if (Math.Round(mod770.ProspettoSS.RitenuteSospese, 2) != 0) {
                    RecordJ.Contenuto += "SS003003";
                    RecordJ.Contenuto += string.Format("{0,16}", Math.Round(mod770.ProspettoSS.RitenuteSospese, 2));
                }
                if (Math.Round(mod770.ProspettoSS.AddRegAcconto, 2) != 0) {
                    RecordJ.Contenuto += "SS003004";
                    RecordJ.Contenuto += string.Format("{0,16}", Math.Round(mod770.ProspettoSS.AddRegAcconto, 2));
                }
                if (Math.Round(mod770.ProspettoSS.AddRegImposta, 2) != 0) {
                    RecordJ.Contenuto += "SS003005";
                    RecordJ.Contenuto += string.Format("{0,16}", Math.Round(mod770.ProspettoSS.AddRegImposta, 2));
                }
                if (Math.Round(mod770.ProspettoSS.AddRegSospese, 2) != 0) {
                    RecordJ.Contenuto += "SS003006";
                    RecordJ.Contenuto += string.Format("{0,16}", Math.Round(mod770.ProspettoSS.AddRegSospese, 2));
                }
                if (Math.Round(mod770.ProspettoSS.AddComAcconto, 2) != 0) {
                    RecordJ.Contenuto += "SS003007";
                    RecordJ.Contenuto += string.Format("{0,16}", Math.Round(mod770.ProspettoSS.AddComAcconto, 2));
                }
                if (Math.Round(mod770.ProspettoSS.AddComImposta, 2) != 0) {
                    RecordJ.Contenuto += "SS003008";
                    RecordJ.Contenuto += string.Format("{0,16}", Math.Round(mod770.ProspettoSS.AddComImposta, 2));
                }
                if (Math.Round(mod770.ProspettoSS.AddComSospese, 2) != 0) {
                    RecordJ.Contenuto += "SS003009";
                    RecordJ.Contenuto += string.Format("{0,16}", Math.Round(mod770.ProspettoSS.AddComSospese, 2));
                }
            }
        }

        /// <summary>
        /// Appends one key-value pair to an E record and returns the record that received it.
        /// Callers must keep using the returned record. If the current content plus 24 characters
        /// would pass 1800, a new E record is added to `RecordsE` with the same fiscal code and
        /// module number. The pair goes there instead. The 24 matches an 8-character key and a
        /// 16-character value. For example, at length 1776 the pair fits exactly (1800 is not more
        /// than 1800). At length 1780 a continuation record is started.
        /// </summary>
        public RecordE accodaRecordE(RecordE rec, string chiave, string valore) {
            // `rec.Contenuto` must not be null here, including on a newly created `RecordE`,
            // because its `Length` is read before anything is appended.
            if (rec.Contenuto.Length + 24 > 1800) {
                var recpart = new RecordE();
                recpart.CodiceFiscaleDichiarante = rec.CodiceFiscaleDichiarante;
                recpart.ProgressivoModulo = rec.ProgressivoModulo;
                // The continuation is added at the end of the list. Records are produced in
                // sequence, so it follows the record it continues.
                RecordsE.Add(recpart);
                rec = recpart;
            }

            rec.Contenuto += chiave;
            rec.Contenuto += valore;
            return rec;
        }
    }
}
