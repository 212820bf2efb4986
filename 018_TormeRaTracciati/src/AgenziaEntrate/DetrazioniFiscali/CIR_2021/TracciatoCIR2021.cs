/*
 * Builds one fiscal communication in two forms from a
 * CessioneCreditoRiqualificazioneEnergetica2021: a fixed-width file made of one RecordA, one
 * RecordB, a list of RecordC and one RecordZ, and a flat JSON object with coded keys. Compila
 * fills RB and RA from the cessione and copies RB into RJson through FillJsonObject. It then walks
 * the units returned by GetUnitaImmobiliari, adding key/value pairs both to RecordC entries and to
 * the BB, CC and DD JSON keys. At the end it merges the CC and DD keys into RJson and sets the RZ
 * counters. GeneraFile and GeneraJsonFile only serialize this state, so they run after Compila.
 * Every JSON key is added with Add, so Compila runs once per instance.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Common.Segnalazioni;
using TormeRa.Common.Utils;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Tracciati.SerializerSettings;
using FileHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali.CIR_2021
{
    /// <summary>
    /// Tracciato delle Detrazioni di cui all'articolo 16-bis del TUIR  (DL Rilancio)
    /// </summary>
    public class TracciatoCIR2021
    {
        public TracciatoCIR2021()
        {
            // Starts empty; the accoda methods add a record here each time the record they are
            // filling runs out of room.
            Records = new List<IRecordContenuto>();
        }

        /// <summary>
        /// Gets every record the accoda methods create when a record's CampiNonPosizionali would
        /// pass 1800 characters. Only new RecordC instances are also added to RC.
        /// </summary>
        public List<IRecordContenuto> Records;

        /// <summary>
        /// Header record; Compila sets its fornitore fiscal code, and FillJsonObject reads it for
        /// #B002 and #B004.
        /// </summary>
        public RecordA RA { get; set; } = new RecordA();
        /// <summary>
        /// Main record filled by Compila. FillJsonObject copies it into the #B keys.
        /// </summary>
        public RecordB RB { get; set; } = new RecordB();
        /// <summary>
        /// One entry per unit, plus one more for each extra block of ten cessionari and for each
        /// overflow from accodaValoreRecord. GeneraFile writes all of them, in list order, between
        /// RB and RZ.
        /// </summary>
        public List<RecordC> RC { get; set; } = new List<RecordC>();
        /// <summary>
        /// Trailer record whose counters are set at the end of Compila.
        /// </summary>
        public RecordZ RZ { get; set; } = new RecordZ();

        /// <summary>
        /// Final JSON content: #B keys first, then BB keys, then the CC and DD keys merged from the
        /// two dictionaries below.
        /// </summary>
        public IDictionary<string, object> RJson { get; set; } = new ExpandoObject();
        /// <summary>
        /// Holds the CC keys while the units are processed, so they can be added to RJson after all
        /// the BB keys.
        /// </summary>
        public IDictionary<string, object> RCJson { get; set; } = new ExpandoObject();
        /// <summary>
        /// Holds the DD keys while the units are processed; they are merged into RJson after the CC
        /// keys.
        /// </summary>
        public IDictionary<string, object> RDJson { get; set; } = new ExpandoObject();

        /// <summary>
        /// Copies RA and RB into the #B001–#B046 keys. It reads RB as it is when called, so Compila
        /// calls it only after RB is complete, and a second call fails because Add throws on a key
        /// that already exists.
        /// </summary>
        public void FillJsonObject()
        {
            RJson.Add("#B001", "");
            RJson.Add("#B002", StringUtils.FirstNotNullNotEmpty(new[] { RA.CodiceFiscaleFornitore }));
            // Fixed value written unchanged.
            RJson.Add("#B003", "00000001");
            RJson.Add("#B004", StringUtils.FirstNotNullNotEmpty(new[] { RA.TipoFornitore }));
            RJson.Add("#B005", StringUtils.FirstNotNullNotEmpty(new[] { RB.CodiceFiscaleDichiarante }));
            // Numeric fields such as this one are turned into strings with ToString, so a zero is
            // written as "0" and is never empty.
            RJson.Add("#B006", (RB.ProgressivoModulo.ToString()));
            RJson.Add("#B007", StringUtils.FirstNotNullNotEmpty(new[] { RB.IdentificativoProduttoreSoftware }));
            RJson.Add("#B008", RB.TipoSoggetto.ToString());
            RJson.Add("#B009", StringUtils.FirstNotNullNotEmpty(new[] { RB.CodiceFiscaleSoggettoBeneficiario }));
            RJson.Add("#B010", StringUtils.FirstNotNullNotEmpty(new[] { RB.TelefonoSoggettoBeneficiario }));
            RJson.Add("#B011", StringUtils.FirstNotNullNotEmpty(new[] { RB.EmailSoggettoBeneficiario }));
            RJson.Add("#B012", StringUtils.FirstNotNullNotEmpty(new[] { RB.CFRappresentanteSoggettoBeneficiario }));
            RJson.Add("#B013", RB.CodiceCaricaRappresentanteSoggettoBeneficiario.ToString());
            RJson.Add("#B014", StringUtils.FirstNotNullNotEmpty(new[] { RB.FirmaSoggettoBeneficiarioCB }));
            // A blank or whitespace-only condominium code is replaced by the literal string of
            // zeros, so this key never gets an empty value.
            RJson.Add("#B015", string.IsNullOrWhiteSpace(RB.CFCondominio) ? "00000000000" : RB.CFCondominio);
            RJson.Add("#B016", RB.CondominioMinimo.ToString());
            RJson.Add("#B017", StringUtils.FirstNotNullNotEmpty(new[] { RB.CFAmministratoreCondominoIncaricato }));
            RJson.Add("#B018", StringUtils.FirstNotNullNotEmpty(new[] { RB.EmailAmministratoreCondominoIncaricato }));
            RJson.Add("#B019", StringUtils.FirstNotNullNotEmpty(new[] { RB.FirmaAmministratoreCondominoIncaricatoCB }));
            RJson.Add("#B020", StringUtils.FirstNotNullNotEmpty(new[] { RB.Intermediario_CodiceFiscale }));
            // Writes the date as two-digit day, two-digit month and four-digit year with no
            // separators. A missing date becomes an empty string.
            RJson.Add("#B021", RB.Intermediario_DataImpegno.HasValue ? RB.Intermediario_DataImpegno.Value.ToString("ddMMyyyy") : "");
            RJson.Add("#B022", StringUtils.FirstNotNullNotEmpty(new[] { RB.Intermediario_CbFirma }));
            RJson.Add("#B023", StringUtils.FirstNotNullNotEmpty(new[] { RB.CFResponsabileCAF }));
            RJson.Add("#B024", StringUtils.FirstNotNullNotEmpty(new[] { RB.CFCAF }));
            RJson.Add("#B025", StringUtils.FirstNotNullNotEmpty(new[] { RB.CFProfessionistaConformita }));
            RJson.Add("#B026", StringUtils.FirstNotNullNotEmpty(new[] { RB.FirmaConformitaCB }));
            RJson.Add("#B027", StringUtils.FirstNotNullNotEmpty(new[] { RB.CodiceRicevuta_ENEA }));
            RJson.Add("#B028", StringUtils.FirstNotNullNotEmpty(new[] { RB.PolizzaAssicurativa_ENEA_CB }));
            RJson.Add("#B029", StringUtils.FirstNotNullNotEmpty(new[] { RB.CodiceIdentificativo_RischioSismico }));
            RJson.Add("#B030", StringUtils.FirstNotNullNotEmpty(new[] { RB.CodiceFiscaleProfessionista_RischioSismico }));
            RJson.Add("#B031", StringUtils.FirstNotNullNotEmpty(new[] { RB.PolizzaAssicurativa_RischioSismico_CB }));
            RJson.Add("#B032", StringUtils.FirstNotNullNotEmpty(new[] { RB.IdentificatoAnnullamentoSostituzioneComunicazione }));
            RJson.Add("#B033", RB.ProgressivoAnnullamentoSostituzioneComunicazione.ToString());
            RJson.Add("#B034", StringUtils.FirstNotNullNotEmpty(new[] { RB.FlagAnnullamento_CB }));
            RJson.Add("#B035", StringUtils.FirstNotNullNotEmpty(new[] { RB.TipologiaIntervento }));
            RJson.Add("#B036", StringUtils.FirstNotNullNotEmpty(new[] { RB.SuperbonusIntervento_CB }));
            RJson.Add("#B037", StringUtils.FirstNotNullNotEmpty(new[] { RB.SuperbonusIntervento_RestrizioniEdilizie_CB }));
            RJson.Add("#B038", StringUtils.FirstNotNullNotEmpty(new[] { RB.UnitaImmobiliariCondominio }));
            RJson.Add("#B039", RB.ImportoComplessivoSpesaSostenuta.ToString());
            RJson.Add("#B040", StringUtils.FirstNotNullNotEmpty(new[] { RB.AnnoSostenimentoSpesa_DA }));
            // A null period becomes "0".
            RJson.Add("#B041", (RB.InterventoPeriodo2020 ?? 0).ToString());
            RJson.Add("#B042", RB.InterventoStatoAvanzamentoLavori.ToString());
            RJson.Add("#B043", StringUtils.FirstNotNullNotEmpty(new[] { RB.PrimaTrasmissioneIdentificativo }));
            RJson.Add("#B044", StringUtils.FirstNotNullNotEmpty(new[] { RB.PrimaTrasmissioneProgressivo }));
            RJson.Add("#B045", StringUtils.FirstNotNullNotEmpty(new[] { RB.PrimoAnnoSostenimentoSpesa_DA }));
            RJson.Add("#B046", "");
        }

        /// <summary>
        /// Left-pads the block number to eight digits, so 2 gives "00000002". A longer number is
        /// kept whole, not cut.
        /// </summary>
        private string GetProgressivoModuloNumericoJSONFormattato(int progressivoModuloNumericoJSON)
        {
            // Together with the three-digit position and the three-character field code, this
            // gives the sixteen-character JSON keys.
            return progressivoModuloNumericoJSON.ToString().PadLeft(8, '0');
        }

        /// <summary>
        /// Characters removed from the asseveration code; Compila passes them to SafeReplace with a
        /// space.
        /// </summary>
        private readonly char[] CARATTERI_DA_RIMUOVERE = { '\'' };

        /// <summary>
        /// Fills RB, then RA, from the cessione, and sets the intermediary, intervention, ENEA,
        /// seismic and CAF blocks in that order. After FillJsonObject it writes the unit,
        /// beneficiary and cessionario data. Later blocks read flags that earlier blocks set, so
        /// this order must be kept.
        /// </summary>
        public List<Segnalazione> Compila(CessioneCreditoRiqualificazioneEnergetica2021 cessione)
        {
            var resultSuggerimenti = new List<Segnalazione>();

            // Sets the subject type before the switch, so the switch runs the branch for this
            // value.
            RB.TipoSoggetto = 2;
            switch (RB.TipoSoggetto)
            {
                case 1:
                    RB.CodiceFiscaleSoggettoBeneficiario = "".SafeUpper();
                    RB.CodiceFiscaleDichiarante = RB.CodiceFiscaleSoggettoBeneficiario;
                    if (!string.IsNullOrWhiteSpace(RB.CodiceFiscaleSoggettoBeneficiario))
                    {
                        RB.TelefonoSoggettoBeneficiario = "".SafeUpper();
                        RB.EmailSoggettoBeneficiario = "".SafeUpper();
                        RB.FirmaSoggettoBeneficiarioCB = "";
                    }

                    if (StringUtils.IsPartitaIva(RB.CodiceFiscaleSoggettoBeneficiario))
                    {
                        RB.CFRappresentanteSoggettoBeneficiario = "".SafeUpper();
                        if (!string.IsNullOrWhiteSpace(RB.CFRappresentanteSoggettoBeneficiario))
                        {
                            RB.CodiceCaricaRappresentanteSoggettoBeneficiario = 1;
                        }
                    }
                    break;
                // For a minimal condominium only CondominioMinimo is filled; otherwise the
                // condominium fiscal code is filled. The declarant is the administrator in the
                // first case and the condominium in the second.
                case 2:
                    if (cessione.CondominioMinimo)
                    {
                        RB.CondominioMinimo = cessione.CondominioMinimoTracciato;
                    }
                    else
                    {
                        RB.CFCondominio = cessione.CodiceFiscaleCondominio.SafeUpper();
                    }
                    RB.CFAmministratoreCondominoIncaricato = cessione.CodiceFiscaleAmministratoreOIncaricato.SafeUpper();
                    RB.EmailAmministratoreCondominoIncaricato = cessione.EMailAmministratoreOIncaricato.SafeUpper();
                    RB.FirmaAmministratoreCondominoIncaricatoCB = cessione.FirmaAmministratoreOIncaricatoString;

                    RB.CodiceFiscaleDichiarante = cessione.CondominioMinimo ? RB.CFAmministratoreCondominoIncaricato.SafeUpper() : RB.CFCondominio.SafeUpper();
                    break;
            }

            // Chooses the fornitore fiscal code. "01" uses the declarant, unless the
            // representative role code is 2 or 7, in which case it uses the representative. "02"
            // uses the administrator and "10" the incaricato. Any other value leaves
            // RA.CodiceFiscaleFornitore unchanged.
            switch (cessione.TipologiaFornitore)
            {
                case "01":
                    if (RB.CodiceCaricaRappresentanteSoggettoBeneficiario != 2 && RB.CodiceCaricaRappresentanteSoggettoBeneficiario != 7)
                        RA.CodiceFiscaleFornitore = RB.CodiceFiscaleDichiarante;
                    else
                        RA.CodiceFiscaleFornitore = RB.CFRappresentanteSoggettoBeneficiario;
                    break;
                case "02":
                    RA.CodiceFiscaleFornitore = cessione.CodiceFiscaleAmministratoreOIncaricato.SafeUpper();
                    break;
                case "10":
                    RA.CodiceFiscaleFornitore = cessione.CodiceFiscaleIncaricato.SafeUpper();
                    break;
            }

            // The intermediary block is left out only when the role code is 2 or 7 and the
            // fornitore is the declarant or the representative.
            var usaIntermediario = true;
            var codiciCarica = new List<int> { 2, 7 };
            if (codiciCarica.Contains(RB.CodiceCaricaRappresentanteSoggettoBeneficiario))
            {
                if (RA.CodiceFiscaleFornitore == RB.CodiceFiscaleDichiarante ||
                    RA.CodiceFiscaleFornitore == RB.CFRappresentanteSoggettoBeneficiario)
                {
                    usaIntermediario = false;
                }
            }
            // Tests RA.TipoFornitore, not the cessione's TipologiaFornitore used by the switch
            // above.
            if (RA.TipoFornitore == "10" & usaIntermediario)
            {
                RB.Intermediario_CodiceFiscale = cessione.CodiceFiscaleIncaricato.SafeUpper();
                // Date and signature are copied only when the intermediary fiscal code is present.
                if (!string.IsNullOrWhiteSpace(RB.Intermediario_CodiceFiscale))
                {
                    RB.Intermediario_DataImpegno = cessione.DataImpegno;
                    RB.Intermediario_CbFirma = cessione.FirmaIncaricatoString;
                }
            }

            RB.IdentificatoAnnullamentoSostituzioneComunicazione = cessione.ProtocolloTelematicoIdentificativo;
            RB.ProgressivoAnnullamentoSostituzioneComunicazione = cessione.ProtocolloTelematicoProgressivo;

            RB.FlagAnnullamento_CB = cessione.AnnullamentoFlag;

            // A blank or "0" annulment flag means an ordinary communication; only in that case are
            // the intervention fields filled.
            if (string.IsNullOrWhiteSpace(RB.FlagAnnullamento_CB) || RB.FlagAnnullamento_CB == "0")
            {
                RB.TipologiaIntervento = cessione.TipologiaInterventoDetrazioneString;
                RB.AnnoSostenimentoSpesa_DA = cessione.AnnoSostenimentoSpesa.ToString();
                // The 2020 period is read only when the year of expense is 2020, so for any other
                // year it keeps its previous value.
                if (RB.AnnoSostenimentoSpesa_DA == "2020")
                {
                    RB.InterventoPeriodo2020 = cessione.Periodo2020;
                }
                // Convert.ToInt32 gives 0 for a null string and throws FormatException for
                // non-numeric text. Types 4–16, 19–21, 26 and 27 get the superbonus flag, but only
                // when the year is 2020 with period 2, or the year is 2021.
                if ((Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 4 && Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 16)
                    || (Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 19 && Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 21)
                    || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 26 || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 27
                    )
                {
                    // && binds tighter than ||, so this reads as (2020 and period 2) or 2021.
                    if (RB.AnnoSostenimentoSpesa_DA == "2020" && RB.InterventoPeriodo2020 == 2 || RB.AnnoSostenimentoSpesa_DA == "2021")
                    {
                        RB.SuperbonusIntervento_CB = cessione.InterventoSuperbonus ? "1" : "0";
                    }
                }

                // The same rule as the superbonus flag, but over a narrower set of types: 4–12,
                // 16, 19–21, 26 and 27. Type 13, for example, gets the superbonus flag but never
                // this one.
                if (Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 4 &&
                    Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 12 ||
                    Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 16 ||
                    Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 19 &&
                    Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 21 ||
                    Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 26 ||
                    Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 27)
                {
                    if (RB.AnnoSostenimentoSpesa_DA == "2020" && RB.InterventoPeriodo2020 == 2 || RB.AnnoSostenimentoSpesa_DA == "2021")
                    {
                        RB.SuperbonusIntervento_RestrizioniEdilizie_CB = cessione.ImmobileConRestrizioniEdilizie ? "1" : "0";
                    }
                }

                RB.ImportoComplessivoSpesaSostenuta = cessione.ImportoComplessivaSpesaSostenuta;
                RB.InterventoStatoAvanzamentoLavori = cessione.StatoAvanzamentoLavoriTracciato;
                RB.PrimaTrasmissioneIdentificativo = cessione.ProtocolloTelematicoTrasmissionePrimaComunicazione;
                // A blank progressive is copied as it is. Otherwise it is parsed and padded to six
                // digits, so "42" becomes "000042", and non-numeric text throws FormatException.
                if (string.IsNullOrWhiteSpace(cessione.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo))
                {
                    RB.PrimaTrasmissioneProgressivo = cessione.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo;
                }
                else
                {
                    RB.PrimaTrasmissioneProgressivo = int.Parse(cessione.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo).ToString().PadLeft(6, '0');
                }
                RB.PrimoAnnoSostenimentoSpesa_DA = cessione.PrimoAnnoSostenimentoSpesa.ToString();
            }

            // The ENEA code is filled for types 1, 2, 19 and 20. It is also filled for types 4–12,
            // 16 and 19–21 when both flags set above are "1", so those blocks must run first.
            if (Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 1 ||
                Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 2 ||
                ((Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 4 &&
                  Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 12 ||
                  Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 16 ||
                  Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 19 &&
                  Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 21) &&
                 RB.SuperbonusIntervento_CB == "1" && RB.SuperbonusIntervento_RestrizioniEdilizie_CB == "1") ||
                ((Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 19 ||
                  Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 20)))
            {
                //Codice ENEA
                RB.CodiceRicevuta_ENEA = cessione.CodiceIdentificativoENEA.SafeUpper();
                // The policy flag is written only next to a non-blank ENEA code.
                if (!string.IsNullOrWhiteSpace(RB.CodiceRicevuta_ENEA))
                {
                    RB.PolizzaAssicurativa_ENEA_CB = cessione.PolizzaAssicurativa ? "1" : "0";
                }
            }

            // The seismic block is filled for types 13, 14, 15, 26 and 27. It is also filled when
            // the superbonus flag is "1", or when the year is 2021 or 2020 with period 2.
            if (((new List<int>() { 13, 14, 15, 26, 27 }).Contains(Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString))) || RB.SuperbonusIntervento_CB == "1" || (RB.AnnoSostenimentoSpesa_DA == "2020" && RB.InterventoPeriodo2020 == 2 || RB.AnnoSostenimentoSpesa_DA == "2021"))
            {
                RB.CodiceIdentificativo_RischioSismico = cessione.CodiceIdentificativoAsseverazione.SafeUpper().SafeReplace(CARATTERI_DA_RIMUOVERE, ' ');
                RB.CodiceFiscaleProfessionista_RischioSismico = cessione.CodiceFiscaleProfessionistaAsseverazioneRischioSismico.SafeUpper();
                RB.PolizzaAssicurativa_RischioSismico_CB = cessione.PolizzaAssicurativaRischioSismico ? "1" : "0";
            }

            RB.CFResponsabileCAF = cessione.CodiceFiscaleResponsabileCAF.SafeUpper();
            RB.CFProfessionistaConformita = cessione.CodiceFiscaleProfessionista.SafeUpper();

            // The CAF code is used only when a CAF responsible fiscal code is present.
            if (!string.IsNullOrWhiteSpace(RB.CFResponsabileCAF))
            {
                RB.CFCAF = cessione.CodiceFiscaleCAF.SafeUpper();
            }

            RB.FirmaConformitaCB = cessione.FirmaResponsabileCAFOProfessionistaString;

            // The unit sequence is used twice below, once to count it and once to walk it.
            var unitaImmobiliari = cessione.GetUnitaImmobiliari();

            var unitaCount = 0;

            // Block numbers start at 1 and go up by one for each further run of ten entries. Each
            // of the three sequences has its own block counter.
            int blocchiCondomini = 1;
            int blocchiCess = 1;
            int blocchiCessionari = 1;
            // Counts the units; its value is added to the CC and DD link values.
            var progressivoMain = 0;

            // The unit count is written only when the communication is not an annulment, has no
            // beneficiary fiscal code, and belongs to a condominium, given either by a code or by
            // a CondominioMinimo above zero. It uses N0 formatting, which adds group separators
            // from the current culture for counts of 1000 or more.
            if (RB.FlagAnnullamento_CB != "1" && string.IsNullOrWhiteSpace(RB.CodiceFiscaleSoggettoBeneficiario))
            {
                if (!string.IsNullOrWhiteSpace(RB.CFCondominio) || RB.CondominioMinimo > 0)
                {
                    RB.UnitaImmobiliariCondominio = unitaImmobiliari.Count().ToString("N0");
                }
            }

            // Must follow all RB assignments, because the #B keys copy RB now. It must also come
            // before the BB keys, so that those are added after the #B keys.
            FillJsonObject();

            // Counts positions 1–10 in the current BB block. It is shared across units and
            // advances only for units that are not annulled.
            var immobiliCounter = 0;
            // Position counter for DD keys, shared across all units; it is not reset for each
            // unit.
            var cessioneOffset = 0;
            // Position counter for CC keys, shared across all units; it is not reset for each
            // unit.
            var cessioneCount = 0;
            // Each unit gets its own RecordC, numbered by unitaCount. progressivoMain counts units
            // only, while unitaCount also counts the extra RecordC entries made for cessionari.
            foreach (var ui in unitaImmobiliari)
            {
                var recC = new RecordC();
                progressivoMain++;
                unitaCount++;
                recC.ProgressivoModulo = unitaCount;

                RC.Add(recC);

                recC.CFIncaricato = RB.CodiceFiscaleDichiarante;
                // In an annulment the unit's RecordC keeps only its module number and
                // CFIncaricato.
                if (RB.FlagAnnullamento_CB != "1")
                {
                    // Il codice unità deve essere lungo al massimo 16 caratteri
                    var codiceUnita = ui.DatiCatastali.CodiceUnita ?? "";
                    // Shortening example: "ABCDEFGHIJKLMNOP\XYZ" splits into the parts
                    // "ABCDEFGHIJKLMNOP" and "XYZ". The prefix is cut to 16−3−1 = 12 characters
                    // and then joined with "\XYZ", giving "ABCDEFGHIJKL\XYZ", exactly 16
                    // characters.
                    if (codiceUnita.Length > 16)
                    {
                        var partiCodice = codiceUnita.Split('\\');
                        var codiceAccorciato = "";
                        for (var indiceParte = 0; indiceParte < partiCodice.Length - 1; indiceParte++)
                        {
                            if (codiceAccorciato.Length > 0)
                            {
                                codiceAccorciato += "\\";
                            }
                            codiceAccorciato += partiCodice[indiceParte];
                        }
                        // With no backslash, or with a last part of 16 or more characters, the
                        // code keeps just the first 16 characters.
                        if (partiCodice.Length < 2 || partiCodice.Last().Length >= 16)
                        {
                            codiceAccorciato = codiceUnita.Substring(0, 16);
                        }
                        else
                        {
                            // The prefix is always longer than the length asked for, because the
                            // whole code is over 16 characters, so this Substring stays within
                            // range.
                            codiceAccorciato = codiceAccorciato.Substring(0, 16 - partiCodice.Last().Length - 1);
                            codiceAccorciato += "\\";
                            codiceAccorciato += partiCodice.Last();
                        }
                        codiceUnita = codiceAccorciato;
                    }

                    string unitaImmoCatastale;
                    if (RB.TipoSoggetto != 1)
                    {
                        unitaImmoCatastale = codiceUnita.SafeUpper();
                    }
                    else
                    {
                        unitaImmoCatastale = "1";
                    }

                    // Example: the eleventh unit finds the counter at 10, so the block becomes 2
                    // and the position 1. Its first JSON key is "BB001000" followed by "00000002".
                    if (immobiliCounter == 10)
                    {
                        blocchiCondomini++;
                        immobiliCounter = 1;
                    }
                    else
                    {
                        immobiliCounter++;
                    }
                    ;
                    var progressivoMinore = immobiliCounter.ToString().PadLeft(3, '0');

                    // The JSON key carries the position and block, but the fixed-record key is
                    // always "BB001…", because each unit has its own RecordC.
                    RJson.Add("BB" + progressivoMinore + "000" + GetProgressivoModuloNumericoJSONFormattato(blocchiCondomini),
                        StringUtils.FirstNotNullNotEmpty(new[] { unitaImmoCatastale }));
                    // Values are left-aligned and padded to 16 characters, so accodaValoreRecord
                    // stores 24-character entries. A value longer than 16 makes it throw.
                    recC = accodaValoreRecord(recC, "BB001000", string.Format("{0,-16}", unitaImmoCatastale));
                    RJson.Add("BB" + progressivoMinore + "001" + GetProgressivoModuloNumericoJSONFormattato(blocchiCondomini),
                        StringUtils.FirstNotNullNotEmpty(new[] { ui.DatiCatastali.CodiceComune.SafeUpper() }));
                    recC = accodaValoreRecord(recC, "BB001001", string.Format("{0,-16}", ui.DatiCatastali.CodiceComune.SafeUpper()));

                    RJson.Add("BB" + progressivoMinore + "002" + GetProgressivoModuloNumericoJSONFormattato(blocchiCondomini),
                        StringUtils.FirstNotNullNotEmpty(new[] { (ui.DatiCatastali.TipologiaImmobile) }));
                    recC = accodaValoreRecord(recC, "BB001002", string.Format("{0,-16}", ui.DatiCatastali.TipologiaImmobile));
                    RJson.Add("BB" + progressivoMinore + "003" + GetProgressivoModuloNumericoJSONFormattato(blocchiCondomini),
                        StringUtils.FirstNotNullNotEmpty(new[] { ui.DatiCatastali.SezioneUrbanaComuneCatastale.SafeUpper() }));
                    recC = accodaValoreRecord(recC, "BB001003", string.Format("{0,-16}", ui.DatiCatastali.SezioneUrbanaComuneCatastale.SafeUpper()));
                    RJson.Add("BB" + progressivoMinore + "004" + GetProgressivoModuloNumericoJSONFormattato(blocchiCondomini),
                        StringUtils.FirstNotNullNotEmpty(new[] { ui.DatiCatastali.Foglio.SafeUpper() }));
                    recC = accodaValoreRecord(recC, "BB001004", string.Format("{0,-16}", ui.DatiCatastali.Foglio.SafeUpper()));
                    // The JSON gets both A05 and B05. B05 comes from the cessione, not from the
                    // unit, so every unit repeats the same value.
                    RJson.Add("BB" + progressivoMinore + "A05" + GetProgressivoModuloNumericoJSONFormattato(blocchiCondomini),
                        StringUtils.FirstNotNullNotEmpty(new[] { ui.DatiCatastali.ParticellaA.SafeUpper() }));
                    RJson.Add("BB" + progressivoMinore + "B05" + GetProgressivoModuloNumericoJSONFormattato(blocchiCondomini),
                        StringUtils.FirstNotNullNotEmpty(new[] { cessione.ParticellaB.SafeUpper() }));
                    RJson.Add("BB" + progressivoMinore + "006" + GetProgressivoModuloNumericoJSONFormattato(blocchiCondomini),
                        StringUtils.FirstNotNullNotEmpty(new[] { ui.DatiCatastali.Subalterno.SafeUpper() }));
                    recC = accodaValoreRecord(recC, "BB001006", string.Format("{0,-16}", ui.DatiCatastali.Subalterno.SafeUpper()));

                    // A05 is added to the fixed record after 006, and the fixed record has no B05
                    // entry.
                    recC = accodaValoreRecord(recC, "BB001A05", string.Format("{0,-16}", ui.DatiCatastali.ParticellaA.SafeUpper()));
                    var condominoItemCount = 0;
                    var TipologiaOpzione = "";
                    foreach (var itemCondomino in ui.Beneficiari)
                    {
                        condominoItemCount++;
                        // CC entries are written only for subject type 2. Their fixed-record keys
                        // use condominoItemCount, which restarts at 1 for each unit.
                        if (RB.TipoSoggetto == 2)
                        {
                            // Same block rule as the BB counter, but it keeps counting across all
                            // units. The twelfth beneficiary overall is therefore position 2 of
                            // block 2.
                            if (cessioneCount == 10)
                            {
                                blocchiCess++;
                                cessioneCount = 1;
                            }
                            else
                            {
                                cessioneCount++;
                            }
                            var progressivoCessione = cessioneCount.ToString().PadLeft(3, '0');

                            // Link value: the first ten characters of the fiscal code plus the
                            // unit number right-aligned in three characters, so unit 7 gives ten
                            // characters followed by "  7". A fiscal code shorter than ten
                            // characters makes Substring throw. A null from SafeUpper leaves only
                            // the number.
                            RCJson.Add("CC" + progressivoCessione + "000" + GetProgressivoModuloNumericoJSONFormattato(blocchiCess),
                                (itemCondomino.CodiceFiscaleCondominoBeneficiario.SafeUpper()?.Substring(0, 10)) + string.Format("{0,3}", progressivoMain.ToString()));
                            // The key is "CC0" plus a two-digit position, so the third beneficiary
                            // of a unit gives "CC003000".
                            recC = accodaValoreRecord(recC, "CC0" + string.Format("{0,2:00}", condominoItemCount) + "000",
                                string.Format("{0,-16}", (itemCondomino.CodiceFiscaleCondominoBeneficiario.SafeUpper()?.Substring(0, 10)) + string.Format("{0,3}", progressivoMain.ToString())));

                            RCJson.Add("CC" + progressivoCessione + "001" + GetProgressivoModuloNumericoJSONFormattato(blocchiCess),
                                StringUtils.FirstNotNullNotEmpty(new[] { itemCondomino.CodiceFiscaleCondominoBeneficiario.SafeUpper() }));
                            recC = accodaValoreRecord(recC, "CC0" + string.Format("{0,2:00}", condominoItemCount) + "001",
                                string.Format("{0,-16}", itemCondomino.CodiceFiscaleCondominoBeneficiario.SafeUpper()));

                            // CC1i002
                            TipologiaOpzione = itemCondomino.TipologiaOpzione.SafeUpper();

                            RCJson.Add("CC" + progressivoCessione + "002" + GetProgressivoModuloNumericoJSONFormattato(blocchiCess),
                                StringUtils.FirstNotNullNotEmpty(new[] { TipologiaOpzione }));
                            recC = accodaValoreRecord(recC, "CC0" + string.Format("{0,2:00}", condominoItemCount) + "002",
                                string.Format("{0,-16}", TipologiaOpzione));

                            // CC1i003
                            RCJson.Add("CC" + progressivoCessione + "003" + GetProgressivoModuloNumericoJSONFormattato(blocchiCess),
                                StringUtils.FirstNotNullNotEmpty(new[] { CleanNumber(itemCondomino.SpesaSostenuta) }));
                            // Amounts are right-aligned in 16 characters, while text fields are
                            // left-aligned.
                            recC = accodaValoreRecord(recC, "CC0" + string.Format("{0,2:00}", condominoItemCount) + "003",
                                string.Format("{0,16}", CleanNumber(itemCondomino.SpesaSostenuta)));

                            // CC1i004
                            RCJson.Add("CC" + progressivoCessione + "004" + GetProgressivoModuloNumericoJSONFormattato(blocchiCess),
                                StringUtils.FirstNotNullNotEmpty(new[] { CleanNumber(itemCondomino.AmmontareCreditoCedutoOScontatoBeneficiario) }));
                            recC = accodaValoreRecord(recC, "CC0" + string.Format("{0,2:00}", condominoItemCount) + "004",
                                string.Format("{0,16}", CleanNumber(itemCondomino.AmmontareCreditoCedutoOScontatoBeneficiario)));

                            // The 999 entry ties each beneficiary to the shortened unit code.
                            RCJson.Add("CC" + progressivoCessione + "999" + GetProgressivoModuloNumericoJSONFormattato(blocchiCess),
                                StringUtils.FirstNotNullNotEmpty(new[] { codiceUnita.SafeUpper() }));
                            recC = accodaValoreRecord(recC, "CC0" + string.Format("{0,2:00}", condominoItemCount) + "999",
                                string.Format("{0,-16}", codiceUnita.SafeUpper()));
                        }

                    }
                    // Cessionari are taken in groups of ten, starting at 1, 11, 21 and so on. For
                    // example, 25 cessionari give groups of 10, 10 and 5.
                    for (var cessionarioItemVariableIndex = 1; cessionarioItemVariableIndex <= ui.Cessionari.Count(); cessionarioItemVariableIndex += 10)
                    {
                        var itemCedenteList = ui.Cessionari.Skip(cessionarioItemVariableIndex - 1).Take(10).ToList();

                        // The first group shares the unit's RecordC. Each later group gets a new
                        // RecordC with the next module number, so its DD001–DD010 keys do not
                        // collide.
                        if (cessionarioItemVariableIndex > 10)
                        {
                            recC = new RecordC();
                            unitaCount++;
                            recC.ProgressivoModulo = unitaCount;
                            recC.CFIncaricato = RB.CodiceFiscaleDichiarante;
                            RC.Add(recC);
                        }

                        var itemCedenteCount = 0;
                        foreach (var itemCedente in itemCedenteList)
                        {
                            // Same block rule as the CC counter, shared across all units and
                            // groups.
                            if (cessioneOffset == 10)
                            {
                                blocchiCessionari++;
                                cessioneOffset = 1;
                            }
                            else
                            {
                                cessioneOffset++;
                            }
                            itemCedenteCount++;
                            var progressivoCessione = cessioneOffset.ToString().PadLeft(3, '0');

                            RDJson.Add("DD" + progressivoCessione + "001" + GetProgressivoModuloNumericoJSONFormattato(blocchiCessionari),
                                StringUtils.FirstNotNullNotEmpty(new[] { itemCedente.CodiceFiscaleCessionarioOFornitoreSconto.SafeUpper() }));
                            recC = accodaValoreRecord(recC, "DD0" + string.Format("{0,2:00}", itemCedenteCount) + "001",
                                string.Format("{0,-16}", itemCedente.CodiceFiscaleCessionarioOFornitoreSconto.SafeUpper()));

                            RDJson.Add("DD" + progressivoCessione + "002" + GetProgressivoModuloNumericoJSONFormattato(blocchiCessionari),
                                StringUtils.FirstNotNullNotEmpty(new[] { itemCedente.DataEsercizioOpzione.ToString("ddMMyyyy").SafeUpper() }));
                            // The date is formatted as ddMMyyyy and right-aligned.
                            recC = accodaValoreRecord(recC, "DD0" + string.Format("{0,2:00}", itemCedenteCount) + "002", string.Format("{0,16}", itemCedente.DataEsercizioOpzione.ToString("ddMMyyyy").SafeUpper()));

                            RDJson.Add("DD" + progressivoCessione + "003" + GetProgressivoModuloNumericoJSONFormattato(blocchiCessionari),
                                StringUtils.FirstNotNullNotEmpty(new[] { CleanNumber(itemCedente.AmmontareCreditoCedutoOScontatoCessionario) }));
                            recC = accodaValoreRecord(recC, "DD0" + string.Format("{0,2:00}", itemCedenteCount) + "003",
                                string.Format("{0,16}", CleanNumber(itemCedente.AmmontareCreditoCedutoOScontatoCessionario)));

                            if (RB.TipoSoggetto == 2)
                            {
                                // A blank cessionario type is written as "0"; this entry exists
                                // only for subject type 2.
                                var TipologiaCessionario = string.IsNullOrWhiteSpace(itemCedente.TipologiaCessionarioString) ? "0" : itemCedente.TipologiaCessionarioString;
                                RDJson.Add("DD" + progressivoCessione + "004" + GetProgressivoModuloNumericoJSONFormattato(blocchiCessionari),
                                    TipologiaCessionario);
                                recC = accodaValoreRecord(recC, "DD0" + string.Format("{0,2:00}", itemCedenteCount) + "004", string.Format("{0,16}", TipologiaCessionario));
                            }


                            // Built exactly like the CC…000 value, so a cessionario matches its
                            // beneficiary when both share the first ten characters of the fiscal
                            // code and the unit number.
                            RDJson.Add("DD" + progressivoCessione + "999" + GetProgressivoModuloNumericoJSONFormattato(blocchiCessionari),
                                (itemCedente.CodiceFiscaleCondominoBeneficiario.SafeUpper()?.Substring(0, 10)) + string.Format("{0,3}", progressivoMain.ToString()));
                            recC = accodaValoreRecord(recC, "DD0" + string.Format("{0,2:00}", itemCedenteCount) + "999",
                                string.Format("{0,-16}",
                                    (itemCedente.CodiceFiscaleCondominoBeneficiario.SafeUpper()?.Substring(0, 10)) + string.Format("{0,3}", progressivoMain.ToString())));
                        }
                    }
                }
            }

            // The CC keys are added after every #B and BB key, and the DD keys after them.
            foreach (var jsonC in RCJson)
            {
                RJson.Add(jsonC);
            }

            foreach (var jsonD in RDJson)
            {
                RJson.Add(jsonD);
            }

            // One B record is added for each Compila call; the number of C records is taken after
            // every unit and overflow record has been added to RC.
            RZ.NumeroRecordB++;
            RZ.NumeroRecordC = RC.Count();

            return resultSuggerimenti;
        }

        /// <summary>
        /// WriteFile starts the file with RA, and each AppendToFile adds to it, giving the order A,
        /// B, all of RC, then Z.
        /// </summary>
        public void GeneraFile(string nomeFile)
        {
            new FixedFileEngine(typeof(RecordA)).WriteFile(nomeFile, new[] { RA });
            new FixedFileEngine(typeof(RecordB)).AppendToFile(nomeFile, new[] { RB });
            new FixedFileEngine(typeof(RecordC)).AppendToFile(nomeFile, RC);
            new FixedFileEngine(typeof(RecordZ)).AppendToFile(nomeFile, new[] { RZ });
        }

        /// <summary>
        /// Serializes only RJson, which after Compila also holds the CC and DD keys, through a
        /// custom contract resolver.
        /// </summary>
        public string GeneraJsonFile()
        {
            return JsonConvert.SerializeObject(RJson, new JsonSerializerSettings()
            {
                ContractResolver = new SubstituteNullWithEmptyStringContractResolver()
            });
        }

        /// <summary>
        /// N0 formats with no decimals but with the current culture's group separators, and only
        /// dots are removed. 12345 becomes "12345" where the separator is a dot, but keeps a comma
        /// where the separator is a comma.
        /// </summary>
        private string CleanNumber(int value)
        {
            return value.ToString("N0").Replace(".", "");
        }

        /// <summary>
        /// Splits a long value over several entries under the same key. The first entry holds 16
        /// characters and each later one holds "+" plus 15. A 40-character value gives 16, then "+"
        /// with 15, then "+" with the last 9 padded to 15. New records go only to Records, not to
        /// RC.
        /// </summary>
        public T accodaValoreMultiploRecord<T>(T rec, string chiave, string valore, bool forzaAccodamento=false)
            where T : IRecordContenuto
        {
            // A blank value is skipped unless appending is forced; a forced null is stored as an
            // empty padded value.
            if (string.IsNullOrWhiteSpace(valore) && !forzaAccodamento) return rec;

            if (valore == null) valore = string.Empty;

            // Each entry is an 8-character key plus 16 characters, 24 in all. The 1800-character
            // limit lets a record hold 75 entries before a new one is started.
            if (rec.CampiNonPosizionali.Length + 24 > 1800)
            {
                var r = (T) rec.NewRecord();
                this.Records.Add(r);
                rec = r;
            }

            if (valore.Length <= 16)
            {
                rec.CampiNonPosizionali += $"{chiave}{string.Format("{0,-16}", valore)}";
            }
            else
            {
                rec.CampiNonPosizionali += $"{chiave}{string.Format("{0,-16}", valore.Substring(0, 16))}";

                valore = valore.Substring(16);

                // A remainder of exactly 15 characters skips the loop and is written by the final
                // entry below.
                while (valore.Length > 15)
                {
                    if (rec.CampiNonPosizionali.Length + 24 > 1800)
                    {
                        var r = (T) rec.NewRecord();
                        this.Records.Add(r);
                        rec = r;
                    }

                    rec.CampiNonPosizionali += $"{chiave}{string.Format("+{0,-15}", valore.Substring(0, 15))}";
                    valore = valore.Substring(15);
                }

                if (rec.CampiNonPosizionali.Length + 24 > 1800)
                {
                    var r = (T) rec.NewRecord();
                    this.Records.Add(r);
                    rec = r;
                }
                rec.CampiNonPosizionali += $"{chiave}{string.Format("+{0,-15}", valore)}";
            }

            return rec;
        }

        /// <summary>
        /// Adds one key/value pair, with no padding of its own, to the record, or to a new record
        /// when the current one is full. It returns the record actually used, so callers must
        /// reassign their variable, as Compila does with recC.
        /// </summary>
        public T accodaValoreRecord<T>(T rec, string chiave, string valore, bool forzaAccodamento=false)
            where T : IRecordContenuto
        {
            // A blank value is skipped unless appending is forced.
            if (string.IsNullOrWhiteSpace(valore) && !forzaAccodamento) return rec;

            // Longer values are refused instead of split; accodaValoreMultiploRecord is the
            // variant that splits them.
            if (valore.Length > 16)
            {
                throw new Exception($"Valore '{valore}' troppo lungo, campo non ammesso");
            }

            if (rec.CampiNonPosizionali.Length + 24 > 1800)
            {
                var r = (T)rec.NewRecord();
                this.Records.Add(r);
                rec = r;

                // An overflow RecordC is also added to RC, so GeneraFile writes it and RZ counts
                // it.
                if (rec is RecordC)
                {
                    var rc = rec as RecordC;
                    this.RC.Add(rc);
                }
            }

            rec.CampiNonPosizionali += $"{chiave}{valore}";
            return rec;
        }

        /// <summary>
        /// Appends only when test is true or appending is forced. Otherwise it returns the record
        /// unchanged.
        /// </summary>
        public T accodaValoreRecordTest<T>(T rec, string chiave, string valore, bool test, bool forzaAccodamento=false)
            where T : IRecordContenuto
        {
            if (!test && !forzaAccodamento) return rec;

            return accodaValoreRecord(rec, chiave, valore, forzaAccodamento);
        }

    }
}
