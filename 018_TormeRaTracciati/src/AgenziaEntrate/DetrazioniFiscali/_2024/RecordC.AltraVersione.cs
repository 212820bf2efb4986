/*
 * Builds one C-type fixed-length record per subject entry. The constructor first validates the
 * subject's tax code and the discount/credit combination, throwing InvalidOperationException when
 * a check fails. It then fills tax codes, names, date and amounts as fixed-width text. Tax codes
 * are forced to 16 characters by appending spaces and cutting, amounts come from
 * Common.ScriviImporto with the minus either moved to a sign column or dropped, and
 * single-character codes are chosen from boolean flags. Fields the constructor never assigns stay
 * null, and declaration order gives FileHelpers the column order.
 */
using System;
using System.Linq;
using TormeRa.Model.DetrazioniFiscali;
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._2024
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class RecordC
    {
        [FieldFixedLength(1)] public readonly string TipoRecord = "C";

        [FieldFixedLength(11)] public readonly string ProgressivoRecord = "";

        [FieldFixedLength(16)] public readonly string CodiceFiscaleSoggettoCondominiale = "";
        [FieldFixedLength(2)] public readonly string CodiceStatoForeignoSoggCond = "";
        [FieldFixedLength(3)] public readonly string FillerDa30a32;
        [FieldFixedLength(1)] public readonly string DenominazioneSoggettoCondominiale;

        /// <summary>
        /// Initialised to "2024" and never changed by the constructor.
        /// </summary>
        [FieldFixedLength(4)] public readonly string AnnoImposta = "2024";

        [FieldFixedLength(3)] public readonly string FillerDa38a40;

        [FieldFixedLength(44)] public readonly string FillerDa41a84;

        [FieldFixedLength(16)] public readonly string CodiceFiscaleContribuente;
        [FieldFixedLength(2)] public readonly string CodiceStatoContribuente;
        [FieldFixedLength(3)] public readonly string FillerDa233a235;
        [FieldFixedLength(100)] public readonly string FillerDa237a236;
        [FieldFixedLength(40)] public readonly string FillerDa337a376;
        [FieldFixedLength(9)] public readonly string FillerDa377a385;

        /// <summary>
        /// Set to "1" only for a legal-person tax code; otherwise it stays null.
        /// </summary>
        [FieldFixedLength(1)] public readonly string TipoCodiceFiscale;


        [FieldFixedLength(8)] public readonly string FillerDa387a394;

        [FieldFixedLength(1)] public readonly string SegnoImportoSpeseSostenute = " ";

        [FieldFixedLength(15)] public readonly string ImportoSpeseSostenute = " ";

        [FieldFixedLength(82)] public readonly string FillerDa412a493;

        [FieldFixedLength(2)] public readonly string CodiceTipoDiDetrazione;

        [FieldFixedLength(13)] public readonly string DetrazioneSpettanteAttuale;

        [FieldFixedLength(330)] public readonly string FillerDa510a839;

        [FieldFixedLength(500)] public readonly string DenominazioneFornitore;

        [FieldFixedLength(40)] public readonly string FillerDa1345a1384;

        [FieldFixedLength(9)] public readonly string FillerDa1385a1393;

        [FieldFixedLength(8)] public readonly string DataSpesa;

        [FieldFixedLength(2)] public readonly string FillerDa1402a1403 = "";

        [FieldFixedLength(13)] public readonly string DetrazioneSpettanteAnniSuccessivi;
        [FieldFixedLength(13)] public readonly string DetrazioneSpettanteDaUtilizzare;

        [FieldFixedLength(13)] public readonly string FillerDa1430a1442;

        [FieldFixedLength(1)] public readonly string FillerDa1443;

        [FieldFixedLength(1)] public readonly string RimborsoNonDovuto;

        [FieldFixedLength(1)] public readonly string FillerDa1445;

        [FieldFixedLength(1)] public readonly string CreditoCeduto;

        [FieldFixedLength(16)] public readonly string CftitolareNudaProprietà;
        [FieldFixedLength(2)] public readonly string CodiceStatoNudaProprieta;
        [FieldFixedLength(3)] public readonly string FillerDa1466a1468;

        [FieldFixedLength(7)] public readonly string FillerDa1469a1475;

        [FieldFixedLength(26)] public readonly string FillerDa1476a1501;

        [FieldFixedLength(13)] public readonly string FillerDa1502a1514;

        [FieldFixedLength(1)] public readonly string FillerDa1515a1515;

        [FieldFixedLength(64)] public readonly string FillerDa1516a1579;

        [FieldFixedLength(40)] public readonly string DenominazioneSoggettoCondNonUE;

        [FieldFixedLength(40)] public readonly string DenominazioneSoggettoCondNonUE2;

        [FieldFixedLength(280)] public readonly string FillerDa659a938;

        [FieldFixedLength(40)] public readonly string DenominazioneSoggetto267Cond;

        [FieldFixedLength(166)] public readonly string FillerDa898a1063;


        [FieldFixedLength(1)] public readonly string EstremiAtto1322;
        [FieldFixedLength(6)] public readonly string FillerDa1318a1323;
        [FieldFixedLength(3)] public readonly string FillerDa1324a1326;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')]
        public readonly string
            Terminatore = "C";

        public RecordC(
            long progressivo,
            TormeRa.Model.DetrazioniFiscali.DTSoggetto dtSoggetto,
            bool creditoCeduto,
            TipologiaInterventoDetrazione tipologia,
            string denominazioneFornitore,
            DateTime dataFattura,
            decimal importoSpettanteAttuale,
            decimal importoSpettanteSuccessivi,
            decimal importoSpettanteDaUtilizzare,
            bool splitPaymentNonDovuto)
        {
            // Uses the same zero-fill as the other record types: progressivo 7 becomes
            // "00000000007".
            this.ProgressivoRecord = progressivo.ToString().PadLeft(11, '0');
            var isPersonaGiuridica = Common.IsPersonaGiuridicaFiscale(dtSoggetto.SoggettoCf);
            // A natural person's code must be present and 16 or 11 characters long. A code that
            // Common.IsPersonaGiuridicaFiscale classifies as a legal person skips this check.
            if (!isPersonaGiuridica && (dtSoggetto.SoggettoCf == null ||
                                        (dtSoggetto.SoggettoCf.Length != 16 &&
                                         dtSoggetto.SoggettoCf.Length != 11)))
            {
                throw new InvalidOperationException(
                    "Si prega di inserire il codice fiscale dei condomini di cui bisogna produrre la dichiarazione");
            }


            if (isPersonaGiuridica)
            {
                this.TipoCodiceFiscale = "1";
            }

            // Appending 16 spaces and then taking 16 characters both pads and truncates. "ABC"
            // becomes "ABC" plus 13 spaces, a 20-character value loses its last 4, and null yields
            // 16 spaces.
            CodiceFiscaleContribuente =
                ((dtSoggetto.SoggettoCf ?? "") + new string(' ', 16)).Substring(0, 16);
            if (isPersonaGiuridica)
            {
                // A legal person's code keeps only its first 11 characters, although the field
                // itself remains 16 wide.
                CodiceFiscaleContribuente = CodiceFiscaleContribuente.Substring(0, 11);
                this.TipoCodiceFiscale = "1";
            }

            // A discounted subject without a ceded credit is rejected, except for intervention
            // types whose enum name starts with "EsclusaDaEntrataBonus". The error message shows
            // the numeric intervention code, the unit description and the subject name.
            if (dtSoggetto.Sconto && creditoCeduto == false)
            {
                if (!tipologia.ToString().StartsWith("EsclusaDaEntrataBonus"))
                {
                    throw new InvalidOperationException(
                        $"Bisogna inserire una fattura per l'intervento {(int)tipologia} per l'immobile {dtSoggetto.Unita.Descrizione} del soggetto {dtSoggetto.SoggettoNominativo}.");
                }
            }

            this.CodiceStatoContribuente = "".PadRight(2);
            // The numeric enum value is zero-filled to two digits, so value 5 becomes "05"; a
            // value of 100 or more stays three characters.
            this.CodiceTipoDiDetrazione = ((int)tipologia).ToString().PadLeft(2, '0');
            // "3" when the credit is ceded, "2" otherwise; the constructor writes no other code
            // here.
            this.CreditoCeduto = creditoCeduto ? "3" : "2";

            // "EE" only for a legal person whose code passes Common.NodeCodiceFiscaleValidator;
            // every other case gets two spaces.
            this.CodiceStatoForeignoSoggCond = isPersonaGiuridica && Common.NodeCodiceFiscaleValidator(dtSoggetto.SoggettoCf) ? "EE" : "".PadRight(2);
            
            this.DenominazioneSoggettoCondNonUE = dtSoggetto.SoggettoCognomeNome.ToSafeString().Take(40).ToSafeString().PadRight(40);
            // Characters 41 to 80 of the name, padded with spaces when the name is shorter.
            this.DenominazioneSoggettoCondNonUE2 =
                new string(dtSoggetto.SoggettoCognomeNome.ToSafeString().Skip(40).Take(40).ToArray()).PadRight(40);
            // Reuses the already padded first name block, so both fields carry the same 40
            // characters.
            this.DenominazioneSoggetto267Cond = this.DenominazioneSoggettoCondNonUE.ToSafeString().PadRight(40);


            // Filled from CodiceFiscale rather than SoggettoCf, with the same pad-and-cut to 16.
            this.CodiceFiscaleSoggettoCondominiale =
                (dtSoggetto.CodiceFiscale + new String(' ', 16)).Substring(0, 16);

            /*se la partita iva è 0 oppure manca, il codice fiscale resta vuoto*/
            if (dtSoggetto.CodiceFiscale.All(char.IsDigit) && !Common.CodiceFiscaleValido(dtSoggetto.CodiceFiscale))
            {
                // Only an all-digit value that Common.CodiceFiscaleValido rejects is blanked, and
                // a value containing letters is kept. An empty string also satisfies All, and a
                // null CodiceFiscale makes Enumerable.All throw ArgumentNullException.
                CodiceFiscaleSoggettoCondominiale = "".PadRight(16, ' ');
            }

            // Takes SoggettoCf again, padded and cut to 16, unaffected by the 11-character cut
            // applied to CodiceFiscaleContribuente.
            this.CftitolareNudaProprietà = (dtSoggetto.SoggettoCf + new String(' ', 16)).Substring(0, 16);
            // Without DataAtto, the date falls back to what the app context returns for 31
            // December of the year before the current clock year.
            DateTime data = data = dtSoggetto.DataAtto ?? AppContextProvider.Get()
                .Date(DateTime.Now.Year - 1, 12, 31);
            // Writes year, month and day as eight digits, e.g. 31 December 2023 gives "20231231".
            this.DataSpesa = data.ToString("yyyyMMdd");
            
            // The expense amount comes from the subject's SpottanteAttuale, not from the
            // constructor parameters. Its sign goes to the one-character sign column and the
            // magnitude is zero-filled to 15.
            var sommaDecimaliSpesaSostenuta = Common.ScriviImporto((double)dtSoggetto.SpottanteAttuale);
            this.SegnoImportoSpeseSostenute = sommaDecimaliSpesaSostenuta.StartsWith("-") ? "-" : " ";
            this.ImportoSpeseSostenute = sommaDecimaliSpesaSostenuta.Replace("-", "").PadLeft(15, '0');

            // A non-null name passes through two character-cleaning extensions without padding or
            // trimming; a null name becomes 500 spaces.
            this.DenominazioneFornitore = (denominazioneFornitore != null
                ? denominazioneFornitore.RimuoviAccenti().RimuoviCaratteriSenzaAccenti()
                : "".PadLeft(500));

            // default(DateTime) formats as "00010101", so an unset date is written as eight
            // spaces.
            if (this.DataSpesa == "00010101")
                this.DataSpesa = "        ";

            // "2" when split payment is not due, "1" otherwise.
            this.RimborsoNonDovuto = splitPaymentNonDovuto ? "2" : "1";

            // The three deduction amounts have no sign column. Any minus in the formatted text is
            // removed and the rest is zero-filled to 13.
            var sommaDecimaliSpettanteAttuale = Common.ScriviImporto((double)importoSpettanteAttuale);
            this.DetrazioneSpettanteAttuale = (sommaDecimaliSpettanteAttuale.Replace("-", "").PadLeft(13, '0'));
            
            var sommaDecimaliSpettanteSuccessivi = Common.ScriviImporto((double)importoSpettanteSuccessivi);
            this.DetrazioneSpettanteAnniSuccessivi = (sommaDecimaliSpettanteSuccessivi.Replace("-", "").PadLeft(13, '0'));

            var sommaDecimaliSpettanteDaUtilizzare = Common.ScriviImporto((double)importoSpettanteDaUtilizzare);
            this.DetrazioneSpettanteDaUtilizzare = (sommaDecimaliSpettanteDaUtilizzare.Replace("-", "").PadLeft(13, '0'));
        }
    }
}
