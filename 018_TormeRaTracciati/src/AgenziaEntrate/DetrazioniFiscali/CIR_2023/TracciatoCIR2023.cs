/*
 * Turns a CessioneCreditoRiqualificazioneEnergetica2023 into two parallel outputs: fixed-width
 * records (one A, one B, RecordC modules, one Z) written with FileHelpers, and a flat key/value
 * dictionary serialized with Newtonsoft.Json. Compila is the entry point. It fills RB and the
 * supplier code in RA from the input, then calls FillJsonObject to copy that header into RJson. It
 * then walks the property units, appending cadastral data, beneficiaries and assignees both as
 * 8-character keys with 16-character values inside RecordC modules and as counter-based keys in
 * RJson, RCJson and RDJson. GeneraFile and GeneraJsonFile only read this state, so they belong
 * after Compila, and the dictionaries reject a repeated key, so Compila runs once per instance.
 */
using FileHelpers;
using MoreLinq;
using Newtonsoft.Json;
using TormeRa.Common.Extensions;
using TormeRa.Common.Segnalazioni;
using TormeRa.Common.Utils;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Tracciati.SerializerSettings;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali.CIR_2023
{
    /// <summary>
    /// Holds the state of one output: Compila fills the records and dictionaries in place, and the
    /// two Genera methods read them.
    /// </summary>
    public class TracciatoCIR2023
    {
        #region Proprieta'

        /// <summary>
        /// Compila assigns only CodiceFiscaleFornitore here, and it reads TipoFornitore as it
        /// stands when Compila is called.
        /// </summary>
        public RecordA RA { get; set; } = new RecordA();


        public RecordB RB { get; set; } = new RecordB();


        /// <summary>
        /// One RecordC per property unit, plus one more for each further chunk of 10 assignees and
        /// one whenever accodaValoreRecord finds a record full; RZ.NumeroRecordC is taken from this
        /// count.
        /// </summary>
        public List<RecordC> RC { get; set; } = new List<RecordC>();


        public RecordZ RZ { get; set; } = new RecordZ();


        /// <summary>
        /// Receives every record that either accoda method opens when the current one would pass
        /// 1800 characters of free fields.
        /// </summary>
        public List<IRecordContenuto> Records;

        /// <summary>
        /// Used through IDictionary, an ExpandoObject throws on a key added twice, so each key may
        /// go in only once: header keys "#Bnnn", unit keys "BB…", then the CC and DD entries copied
        /// in at the end of Compila.
        /// </summary>
        public IDictionary<string, Object> RJson { get; set; } = new ExpandoObject();


        /// <summary>
        /// Staging area for beneficiary "CC" keys; they are copied into RJson only after every unit
        /// has been processed.
        /// </summary>
        public IDictionary<string, Object> RCJson { get; set; } = new ExpandoObject();


        /// <summary>
        /// Staging area for assignee "DD" keys; they are copied into RJson after the CC entries.
        /// </summary>
        public IDictionary<string, Object> RDJson { get; set; } = new ExpandoObject();

        #endregion Proprieta'

        #region Fields

        /// <summary>
        /// Characters passed to SafeReplace with a space when the seismic-risk identification code
        /// is copied.
        /// </summary>
        private char[] CARATTERI_DA_RIMUOVERE = new char[] { '\'' };

        #endregion Fields

        public TracciatoCIR2023()
        {
            // Only Records is set here; the other members are set by their own initializers.
            Records = new List<IRecordContenuto>();
        }

        /// <summary>
        /// Copies the RA/RB header into RJson under keys #B001–#B046. It reads RB as it is at call
        /// time, so Compila calls it only after every RB field is set, and a second call throws
        /// because the keys already exist. Numbers go through ToString, and the nullable date and
        /// period get explicit defaults.
        /// </summary>
        public void FillJsonObject()
        {
            this.RJson.Add("#B001", "");
            this.RJson.Add("#B002", new String[] { RA.CodiceFiscaleFornitore }.FirstNotNullNotEmpty());
            // #B003 is a constant value, not taken from any field.
            this.RJson.Add("#B003", "00000001");
            this.RJson.Add("#B004", new String[] { RA.TipoFornitore }.FirstNotNullNotEmpty());

            this.RJson.Add("#B005", new String[] { RB.CodiceFiscaleDichiarante }.FirstNotNullNotEmpty());
            this.RJson.Add("#B006", RB.ProgressivoModulo.ToString());
            this.RJson.Add("#B007", new String[] { RB.IdentificativoProduttoreSoftware }.FirstNotNullNotEmpty());
            this.RJson.Add("#B008", RB.TipoSoggetto.ToString());
            this.RJson.Add("#B009", new String[] { RB.CodiceFiscaleSoggettoBeneficiario }.FirstNotNullNotEmpty());
            this.RJson.Add("#B010", new String[] { RB.TelefonoSoggettoBeneficiario }.FirstNotNullNotEmpty());
            this.RJson.Add("#B011", new String[] { RB.EmailSoggettoBeneficiario }.FirstNotNullNotEmpty());
            this.RJson.Add("#B012", new String[] { RB.CFRappresentanteSoggettoBeneficiario }.FirstNotNullNotEmpty());
            this.RJson.Add("#B013", RB.CodiceCaricaRappresentanteSoggettoBeneficiario.ToString());
            this.RJson.Add("#B014", new String[] { RB.FirmaSoggettoBeneficiarioCB }.FirstNotNullNotEmpty());
            // A blank condominium code is written as a string of eleven zeros instead of an empty
            // value.
            this.RJson.Add("#B015", string.IsNullOrWhiteSpace(RB.CFCondominio) ? "00000000000" : RB.CFCondominio);
            this.RJson.Add("#B016", RB.CondominioMinimo.ToString());
            this.RJson.Add("#B017", new String[] { RB.CFAmministratoreCondominoIncaricato }.FirstNotNullNotEmpty());
            this.RJson.Add("#B018", new String[] { RB.EmailAmministratoreCondominoIncaricato }.FirstNotNullNotEmpty());
            this.RJson.Add("#B019", new String[] { RB.FirmaAmministratoreCondominoIncaricatoCB }.FirstNotNullNotEmpty());
            this.RJson.Add("#B020", new String[] { RB.Intermediario_CodiceFiscale }.FirstNotNullNotEmpty());
            // The date uses the ddMMyyyy layout, e.g. 5 March 2023 gives "05032023"; with no date
            // the value is empty.
            this.RJson.Add("#B021", RB.Intermediario_DataImpegno.HasValue ? RB.Intermediario_DataImpegno.Value.ToString("ddMMyyyy") : "");
            this.RJson.Add("#B022", new String[] { RB.Intermediario_CbFirma }.FirstNotNullNotEmpty());
            this.RJson.Add("#B023", new String[] { RB.CFResponsabileCAF }.FirstNotNullNotEmpty());
            this.RJson.Add("#B024", new String[] { RB.CFCAF }.FirstNotNullNotEmpty());
            this.RJson.Add("#B025", new String[] { RB.CFProfessionistaConformita }.FirstNotNullNotEmpty());
            this.RJson.Add("#B026", new String[] { RB.FirmaConformitaCB }.FirstNotNullNotEmpty());
            this.RJson.Add("#B027", new String[] { RB.CodiceRicevuta_ENEA }.FirstNotNullNotEmpty());
            this.RJson.Add("#B028", new String[] { RB.PolizzaAssicurativa_ENEA_CB }.FirstNotNullNotEmpty());
            this.RJson.Add("#B029", new String[] { RB.CodiceIdentificativo_RischioSismico }.FirstNotNullNotEmpty());
            this.RJson.Add("#B030", new String[] { RB.CodiceFiscaleProfessionista_RischioSismico }.FirstNotNullNotEmpty());
            this.RJson.Add("#B031", new String[] { RB.PolizzaAssicurativa_RischioSismico_CB }.FirstNotNullNotEmpty());
            this.RJson.Add("#B032", new String[] { RB.IdentificatoAnnullamentoSostituzioneComunicazione }.FirstNotNullNotEmpty());
            this.RJson.Add("#B033", RB.ProgressivoAnnullamentoSostituzioneComunicazione.ToString());
            this.RJson.Add("#B034", new String[] { RB.FlagAnnullamento_CB }.FirstNotNullNotEmpty());
            this.RJson.Add("#B035", new String[] { RB.TipologiaIntervento }.FirstNotNullNotEmpty());
            this.RJson.Add("#B036", new String[] { RB.SuperbonusIntervento_CB }.FirstNotNullNotEmpty());
            this.RJson.Add("#B037", new String[] { RB.SuperbonusIntervento_RestrizioniEdilizie_CB }.FirstNotNullNotEmpty());
            // Compila fills this unit count just before calling this method, and only for a
            // non-annulled condominium without a beneficiary code.
            this.RJson.Add("#B038", new String[] { RB.UnitaImmobiliariCondominio }.FirstNotNullNotEmpty());
            this.RJson.Add("#B039", RB.ImportoComplessivoSpesaSostenuta.ToString());
            this.RJson.Add("#B040", new String[] { RB.AnnoSostenimentoSpesa_DA }.FirstNotNullNotEmpty());
            // A null InterventoPeriodo2020 is written as "0".
            this.RJson.Add("#B041", (RB.InterventoPeriodo2020)?.ToString() ?? "0");
            this.RJson.Add("#B042", RB.InterventoStatoAvanzamentoLavori.ToString());
            this.RJson.Add("#B043", new String[] { RB.PrimaTrasmissioneIdentificativo }.FirstNotNullNotEmpty());
            this.RJson.Add("#B044", new String[] { RB.PrimaTrasmissioneProgressivo }.FirstNotNullNotEmpty());
            this.RJson.Add("#B045", new String[] { RB.PrimoAnnoSostenimentoSpesa_DA }.FirstNotNullNotEmpty());
            this.RJson.Add("#B046", new String[] { RB.EdiliziaLibera }.FirstNotNullNotEmpty());
        }
        /// <summary>
        /// Left-pads a progressive with zeros to eight digits for the JSON keys: 2 becomes
        /// "00000002".
        /// </summary>
        private string GetProgressivoModuloNumericoJSONFormattato(int progressivoModuloNumericoJSON)
        {
            return progressivoModuloNumericoJSON.ToString().PadLeft(8, '0');
        }

        /// <summary>
        /// Fills RB and RA from the input, calls FillJsonObject, then builds one RecordC module per
        /// unit with its BB, CC and DD entries, and finally merges the CC and DD entries into RJson
        /// and updates RZ. Intervention types are read with Convert.ToInt32, so a non-numeric
        /// TipologiaInterventoDetrazioneString throws FormatException, while a null one reads as 0.
        /// </summary>
        public List<Segnalazione> Compila(CessioneCreditoRiqualificazioneEnergetica2023 cessione)
        {
            var segnalazioni = new List<Segnalazione>();

            // TipoSoggetto is set to 2 before the switch, so the case 2 branch runs, along with
            // every later TipoSoggetto == 2 test.
            RB.TipoSoggetto = 2;

            switch(RB.TipoSoggetto)
            {
                case 1:
                    RB.CodiceFiscaleSoggettoBeneficiario = "".SafeUpper();
                    RB.CodiceFiscaleDichiarante = RB.CodiceFiscaleSoggettoBeneficiario;
                    if(!string.IsNullOrWhiteSpace(RB.CodiceFiscaleSoggettoBeneficiario))
                    {
                        RB.TelefonoSoggettoBeneficiario = "".SafeUpper();
                        RB.EmailSoggettoBeneficiario = "".SafeUpper();
                        RB.FirmaSoggettoBeneficiarioCB = "";
                    }

                    if(StringUtils.IsPartitaIva(RB.CodiceFiscaleSoggettoBeneficiario))
                    {
                        RB.CFRappresentanteSoggettoBeneficiario = "".SafeUpper();
                        if(!string.IsNullOrWhiteSpace(RB.CFRappresentanteSoggettoBeneficiario))
                        {
                            RB.CodiceCaricaRappresentanteSoggettoBeneficiario = 1;
                        }
                    }
                    break;

                case 2:
                    // With a minimum condominium only CondominioMinimo is filled, otherwise only
                    // CFCondominio; the declarant code below follows the same choice.
                    if(cessione.CondominioMinimo)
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

                    // The declarant is the administrator's code for a minimum condominium,
                    // otherwise the condominium's code, upper-cased.
                    RB.CodiceFiscaleDichiarante = cessione.CondominioMinimo ? RB.CFAmministratoreCondominoIncaricato.SafeUpper() : RB.CFCondominio.SafeUpper();
                    break;
            }

            // The supplier code depends on the supplier type. "01" takes the declarant's code, or
            // the representative's code when the role code is 2 or 7; "02" takes the
            // administrator's code and "10" the intermediary's. Any other value leaves
            // RA.CodiceFiscaleFornitore unchanged.
            switch(cessione.TipologiaFornitore)
            {
                case "01":
                    if(RB.CodiceCaricaRappresentanteSoggettoBeneficiario != 2
                        && RB.CodiceCaricaRappresentanteSoggettoBeneficiario != 7)
                    {
                        RA.CodiceFiscaleFornitore = RB.CodiceFiscaleDichiarante;
                    }
                    else
                    {
                        RA.CodiceFiscaleFornitore = RB.CFRappresentanteSoggettoBeneficiario;

                    }
                    break;
                case "02":
                    RA.CodiceFiscaleFornitore = cessione.CodiceFiscaleAmministratoreOIncaricato.SafeUpper();
                    break;
                case "10":
                        RA.CodiceFiscaleFornitore = cessione.CodiceFiscaleIncaricato.SafeUpper();
                    break;
                default:break;
            }

            // escludiRB stays true unless the role code is 2 or 7 and the supplier code equals the
            // declarant's or the representative's. For example, role 7 with the supplier code
            // equal to the representative's sets it false, which skips the intermediary block
            // below.
            var codiciDaEscludere = new System.Collections.Generic.List<int>() { 2, 7 };
            var escludiRB = true;

            if (codiciDaEscludere.Contains(RB.CodiceCaricaRappresentanteSoggettoBeneficiario))
            {
                if (RA.CodiceFiscaleFornitore == RB.CodiceFiscaleDichiarante || RA.CodiceFiscaleFornitore == RB.CFRappresentanteSoggettoBeneficiario)
                {
                    escludiRB = false;
                }
            }


            // This compares RA.TipoFornitore, which Compila does not assign, and not
            // cessione.TipologiaFornitore. Date and signature are copied only when the
            // intermediary code is non-blank.
            if (RA.TipoFornitore == "10" && escludiRB)
            {
                    RB.Intermediario_CodiceFiscale = cessione.CodiceFiscaleIncaricato.SafeUpper();
                    if(!string.IsNullOrWhiteSpace(RB.Intermediario_CodiceFiscale))
                    {
                        RB.Intermediario_DataImpegno = cessione.DataImpegno;
                        RB.Intermediario_CbFirma = cessione.FirmaIncaricatoString;
                    }
                
            }

            // Annulment and substitution references are copied whatever the flag holds.
            RB.IdentificatoAnnullamentoSostituzioneComunicazione = cessione.ProtocolloTelematicoIdentificativo;
            RB.ProgressivoAnnullamentoSostituzioneComunicazione = cessione.ProtocolloTelematicoProgressivo;
            RB.FlagAnnullamento_CB = cessione.AnnullamentoFlag;

            // A blank or "0" annulment flag fills the intervention data; with any other flag these
            // RB fields keep their prior values.
            if(string.IsNullOrWhiteSpace(RB.FlagAnnullamento_CB) || RB.FlagAnnullamento_CB == "0")
            {
                RB.TipologiaIntervento = cessione.TipologiaInterventoDetrazioneString;

                RB.ImportoComplessivoSpesaSostenuta = cessione.ImportoComplessivaSpesaSostenuta;

                RB.AnnoSostenimentoSpesa_DA = cessione.AnnoSostenimentoSpesa.ToString();

                // The superbonus flag is set only for intervention types 4–16, 19–21, 26 or 27
                // together with year 2022 and period 2, or any year after 2020. E.g. type 13 in
                // 2023 gets "1" or "0", while type 3 never gets a value.
                if(((Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 4 && Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 16)
                   || (Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 19 && Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 21)
                   || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 26 || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 27) &&
                    ((RB.AnnoSostenimentoSpesa_DA == "2022" && RB.InterventoPeriodo2020 == 2) || Convert.ToInt32(RB.AnnoSostenimentoSpesa_DA) > 2020))
                {
                    RB.SuperbonusIntervento_CB = cessione.InterventoSuperbonus ? "1" : "0";
                }

                // Same test as above, but types 13–15 are left out. Type 13 in 2023 therefore gets
                // the superbonus flag but not the building-restriction flag.
                if(((Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 4 && Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 12)
                   || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 16
                   || (Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 19 && Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 21)
                   || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 26 || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 27) &&
                    ((RB.AnnoSostenimentoSpesa_DA == "2022" && RB.InterventoPeriodo2020 == 2) || Convert.ToInt32(RB.AnnoSostenimentoSpesa_DA) > 2020))
                {
                    RB.SuperbonusIntervento_RestrizioniEdilizie_CB = cessione.ImmobileConRestrizioniEdilizie ? "1" : "0";
                }

                // InterventoPeriodo2020 is copied only for spending year 2022.
                if(RB.AnnoSostenimentoSpesa_DA == "2022")
                {
                    RB.InterventoPeriodo2020 = cessione.Periodo2020;
                }

                RB.InterventoStatoAvanzamentoLavori = cessione.StatoAvanzamentoLavoriTracciato;
                RB.PrimaTrasmissioneIdentificativo = cessione.ProtocolloTelematicoTrasmissionePrimaComunicazione;
                // A blank progressive is copied as it is. Otherwise it is parsed as an integer and
                // zero-padded to six digits, so "42" and "0042" both give "000042"; a non-numeric
                // value throws FormatException.
                if(string.IsNullOrWhiteSpace(cessione.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo))
                {
                    RB.PrimaTrasmissioneProgressivo = cessione.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo;
                }
                else
                {
                    RB.PrimaTrasmissioneProgressivo = int.Parse(cessione.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo).ToString().PadLeft(6, '0');
                }

                RB.PrimoAnnoSostenimentoSpesa_DA = cessione.PrimoAnnoSostenimentoSpesa.ToString();

            }

            // Since && binds tighter than ||, the receipt code is filled for types 1, 2, 19 and 20
            // unconditionally, and for 4–12, 16 and 21 only when one of the two superbonus flags
            // is "1".
            if(Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 1 || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 2 ||
               (((Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 4 && Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 12)
                  || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 16
                   || (Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) >= 19 && Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) <= 21))
               && (RB.SuperbonusIntervento_CB == "1" || RB.SuperbonusIntervento_RestrizioniEdilizie_CB == "1") || (Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 19 || Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString) == 20)))
            {
                // The insurance flag is set only when a receipt code is present.
                RB.CodiceRicevuta_ENEA = cessione.CodiceIdentificativoENEA.SafeUpper();
                if(!string.IsNullOrWhiteSpace(RB.CodiceRicevuta_ENEA))
                {
                    RB.PolizzaAssicurativa_ENEA_CB = cessione.PolizzaAssicurativa ? "1" : "0";
                }
            }

            // This is a negated conjunction. The seismic data is filled when the type is 13, 14,
            // 15, 26 or 27, or the superbonus flag is "1", or the year is 2022 with period 2, or
            // the year is after 2020; it is skipped only when all four fail.
            if(!(!new List<int>() { 13, 14, 15, 26, 27 }.Contains(Convert.ToInt32(cessione.TipologiaInterventoDetrazioneString)) && !(RB.SuperbonusIntervento_CB == "1") &&
                !(RB.AnnoSostenimentoSpesa_DA == "2022" && RB.InterventoPeriodo2020 == 2) && Convert.ToInt32(RB.AnnoSostenimentoSpesa_DA) <= 2020))
            {
                // The code is upper-cased first, then CARATTERI_DA_RIMUOVERE and a space are
                // passed to SafeReplace.
                RB.CodiceIdentificativo_RischioSismico = cessione.CodiceIdentificativoAsseverazione.SafeUpper().SafeReplace(CARATTERI_DA_RIMUOVERE, ' ');
                RB.CodiceFiscaleProfessionista_RischioSismico = cessione.CodiceFiscaleProfessionistaAsseverazioneRischioSismico.SafeUpper();
                RB.PolizzaAssicurativa_RischioSismico_CB = cessione.PolizzaAssicurativaRischioSismico ? "1" : "0";
            }

            RB.CFResponsabileCAF = cessione.CodiceFiscaleResponsabileCAF.SafeUpper();
            RB.CFProfessionistaConformita = cessione.CodiceFiscaleProfessionista.SafeUpper();


            // The CAF code is copied only alongside a non-blank CAF manager code.
            if(!string.IsNullOrWhiteSpace(RB.CFResponsabileCAF))
            {
                RB.CFCAF = cessione.CodiceFiscaleCAF.SafeUpper();
            }

            RB.FirmaConformitaCB = cessione.FirmaResponsabileCAFOProfessionistaString;

            // This is a string comparison on RB.TipologiaIntervento: types "1", "2", "18", "19",
            // "20" and "28" get no EdiliziaLibera value.
            if(!new List<String>() { "1", "2", "18", "19", "20", "28" }.Contains(RB.TipologiaIntervento))
                RB.EdiliziaLibera = cessione.EdiliziaLiberaString;

            var unitaMisurabi = cessione.GetUnitaImmobiliari();

            // progressivotodulo numbers the RecordC modules, and progressivoIndicaizoneInModulo
            // counts units and supplies the three-character suffix of the particella keys. The
            // other three progressives number the JSON key blocks of ten.
            int progressivotodulo = 0;
            int progressivoImmobili = 1;
            int progressivoBeneficiario = 1;
            int progressivoCessionario = 1;
            int progressivoIndicaizoneInModulo = 0;

            // The unit count is set only for a non-annulled communication with no beneficiary code
            // and either a condominium code or a minimum-condominium value. From 1000 upward, "N0"
            // inserts the current culture's group separator.
            if(RB.FlagAnnullamento_CB != "1" && string.IsNullOrWhiteSpace(RB.CodiceFiscaleSoggettoBeneficiario) && (!string.IsNullOrWhiteSpace(RB.CFCondominio) || RB.CondominioMinimo > 0))
            {
                RB.UnitaImmobiliariCondominio = unitaMisurabi.Count().ToString("N0");
            }

            // The order matters here: this runs after every RB field above is set and before the
            // loop adds BB keys to RJson.
            FillJsonObject();

            // These counters run 1..10 across all units, not per module. When a counter already
            // holds 10, the next item resets it to 1 and bumps its progressive, so the 11th unit
            // gets counter "001" with progressive "00000002".
            int cessionariCounter = 0;
            int beneficiariCounter = 0;
            int immobiliCounter = 0;
            foreach(var immobile in unitaMisurabi)
            {
                var recordImmobile = new RecordC();

                // Each unit opens a new module, and its RecordC joins RC before any field is
                // appended.
                progressivoIndicaizoneInModulo++;
                progressivotodulo++;

                recordImmobile.ProgressivoModulo = progressivotodulo;

                RC.Add(recordImmobile);

                // Every module, including those opened for extra assignees, carries the
                // declarant's code.
                recordImmobile.CFIncaricato = RB.CodiceFiscaleDichiarante;

                // An annulled communication ("1") still gets one RecordC per unit with its module
                // number, but no unit, beneficiary or assignee fields and no JSON entries.
                if(RB.FlagAnnullamento_CB != "1")
                {
                    var codicUnita = immobile.DatiCatastali.CodiceUnita ?? "";

                    // A code longer than 16 characters is shortened to fit one 16-character field,
                    // keeping the last backslash segment when it is shorter than 16.
                    if(codicUnita.Length > 16)
                    {
                        var usplitted = codicUnita.Split('\\');
                        var codiceTemp = "";
                        // This rejoins every segment except the last with backslashes.
                        for(int i = 0; i < usplitted.Length - 1; i++)
                        {
                            if(codiceTemp.Length > 0)
                                codiceTemp += "\\";

                            codiceTemp += usplitted[i];
                        }

                        // Without a backslash, or with a last segment of 16 or more characters,
                        // the first 16 characters are kept.
                        if(usplitted.Length < 2 || usplitted.Last().Length >= 16)
                        {
                            codiceTemp = codicUnita.Substring(0, 16);
                        }
                        else
                        {
                            // Example: "ABCDEFGHIJKL\MNOPQR" (19 characters) keeps 16−6−1 = 9
                            // characters of the prefix, giving "ABCDEFGHI\MNOPQR". Because the
                            // whole code exceeds 16 characters, the prefix is always longer than
                            // this cut.
                            codiceTemp = codiceTemp.Substring(0, 16 - usplitted.Last().Length - 1);
                            codiceTemp += "\\";
                            codiceTemp += usplitted.Last();
                        }

                        codicUnita = codiceTemp;
                    }
                    // For TipoSoggetto 1 the unit field is "1" instead of the code.
                    var codiceUnitaImmobiliareParsed = RB.TipoSoggetto == 1 ? "1" : codicUnita?.SafeUpper();

                    if (immobiliCounter == 10)
                    {
                        progressivoImmobili++;
                        immobiliCounter = 1;
                    }
                    else
                        immobiliCounter++;

                    // Nel caso più elementi vengano accodati con la stessa chiave
                    // fare attenzione a usare l'utility appropriata
                    string immobiliCounterFormatted = immobiliCounter.ToString().PadLeft(3, '0');

                    // A JSON key is "BB" + 3-digit counter + 3-character field code + 8-digit
                    // progressive, e.g. "BB001000" + "00000002". The record key is always "BB001"
                    // plus the field code, because a module holds a single unit.
                    this.RJson.Add("BB" + immobiliCounterFormatted + "000" + GetProgressivoModuloNumericoJSONFormattato(progressivoImmobili), new String[] { codiceUnitaImmobiliareParsed }.FirstNotNullNotEmpty());
                    // accodaValoreRecord may move on to a new record when the current one is full,
                    // so its return value must replace recordImmobile every time.
                    recordImmobile = this.accodaValoreRecord(recordImmobile, "BB001000", String.Format("{0,-16}", codiceUnitaImmobiliareParsed), false);

                    this.RJson.Add("BB" + immobiliCounterFormatted + "001" + GetProgressivoModuloNumericoJSONFormattato(progressivoImmobili), new String[] { immobile.DatiCatastali.CodiceComune.SafeUpper() }.FirstNotNullNotEmpty());
                    recordImmobile = this.accodaValoreRecord(recordImmobile, "BB001001", String.Format("{0,-16}", immobile.DatiCatastali.CodiceComune.SafeUpper()), false);

                    this.RJson.Add("BB" + immobiliCounterFormatted + "002" + GetProgressivoModuloNumericoJSONFormattato(progressivoImmobili), new String[] { immobile.DatiCatastali.TipologiaImmobile }.FirstNotNullNotEmpty());
                    recordImmobile = this.accodaValoreRecord(recordImmobile, "BB001002", String.Format("{0,-16}", immobile.DatiCatastali.TipologiaImmobile), false);

                    this.RJson.Add("BB" + immobiliCounterFormatted + "003" + GetProgressivoModuloNumericoJSONFormattato(progressivoImmobili), new String[] { immobile.DatiCatastali.SezioneUrbanaComuneCatastale.SafeUpper() }.FirstNotNullNotEmpty());
                    recordImmobile = this.accodaValoreRecord(recordImmobile, "BB001003", String.Format("{0,-16}", immobile.DatiCatastali.SezioneUrbanaComuneCatastale.SafeUpper()), false);

                    this.RJson.Add("BB" + immobiliCounterFormatted + "004" + GetProgressivoModuloNumericoJSONFormattato(progressivoImmobili), new String[] { immobile.DatiCatastali.Foglio.SafeUpper() }.FirstNotNullNotEmpty());
                    recordImmobile = this.accodaValoreRecord(recordImmobile, "BB001004", String.Format("{0,-16}", immobile.DatiCatastali.Foglio.SafeUpper()), false);

                    // Particella A goes to both outputs, while particella B comes from the input
                    // as a whole, not from the unit, and goes only to JSON.
                    this.RJson.Add("BB" + immobiliCounterFormatted + "A05" + GetProgressivoModuloNumericoJSONFormattato(progressivoImmobili), new String[] { immobile.DatiCatastali.ParticellaA.SafeUpper() }.FirstNotNullNotEmpty());
                    this.RJson.Add("BB" + immobiliCounterFormatted + "B05" + GetProgressivoModuloNumericoJSONFormattato(progressivoImmobili), new String[] { cessione.ParticellaB.SafeUpper() }.FirstNotNullNotEmpty());

                    this.RJson.Add("BB" + immobiliCounterFormatted + "006" + GetProgressivoModuloNumericoJSONFormattato(progressivoImmobili), new String[] { immobile.DatiCatastali.Subalterno.SafeUpper() }.FirstNotNullNotEmpty());
                    recordImmobile = this.accodaValoreRecord(recordImmobile, "BB001006", String.Format("{0,-16}", immobile.DatiCatastali.Subalterno.SafeUpper()), false);

                    // In the record, particella A follows the subalterno field.
                    recordImmobile = this.accodaValoreRecord(recordImmobile, "BB001A05", String.Format("{0,-16}", immobile.DatiCatastali.ParticellaA.SafeUpper()), false);

                    // The first local is the beneficiary index inside the module ("01", "02"… in
                    // the "CC0nn" keys). The list collects particellas of option "A"
                    // beneficiaries, which the assignees are checked against later.
                    var progressivoBeneficiariModulo = 0;
                    string tipologiaTemp = "";
                    List<string> particellaBeneficiariDaImputare = new List<string>();
                    foreach(var beneficiario in immobile.Beneficiari)
                    {
                        progressivoBeneficiariModulo++;

                        // Beneficiary fields are written only for TipoSoggetto 2.
                        if(RB.TipoSoggetto == 2)
                        {
                            if (beneficiariCounter == 10)
                            {
                                progressivoBeneficiario++;
                                beneficiariCounter = 1;
                            }
                            else
                                beneficiariCounter++;

                            string beneficiarioCounterFormatted = beneficiariCounter.ToString().PadLeft(3, '0');

                            // Nel caso più elementi vengano accodati con la stessa chiave
                            // fare attenzione a usare l'utility appropriata
                            string beneficiarioParticella = beneficiario.CodiceFiscaleCondominoBeneficiario?.SafeUpper()?.Substring(0, 10) + String.Format("{0,3}", progressivoIndicaizoneInModulo.ToString());

                            // The particella is the first 10 characters of the upper-cased fiscal
                            // code plus the unit index right-aligned in three characters, e.g.
                            // "RSSMRA80A0" + "  3" for the third unit. A code shorter than 10
                            // throws, and a null code leaves only the suffix.
                            this.RCJson.Add("CC" + beneficiarioCounterFormatted + "000" + GetProgressivoModuloNumericoJSONFormattato(progressivoBeneficiario), beneficiarioParticella);
                            // The record key is "CC0" + 2-digit index + field code, e.g. the third
                            // beneficiary's code field is "CC003001".
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "CC0" + String.Format("{0,2:00}", progressivoBeneficiariModulo) + "000", beneficiarioParticella.PadRight(16), false);

                            this.RCJson.Add("CC" + beneficiarioCounterFormatted + "001" + GetProgressivoModuloNumericoJSONFormattato(progressivoBeneficiario), new String[] { beneficiario.CodiceFiscaleCondominoBeneficiario.SafeUpper() }.FirstNotNullNotEmpty());
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "CC0" + String.Format("{0,2:00}", progressivoBeneficiariModulo) + "001", String.Format("{0,-16}", beneficiario.CodiceFiscaleCondominoBeneficiario.SafeUpper()), false);

                            // Option "A" beneficiaries are remembered by particella so that
                            // matching assignees later get type "0".
                            tipologiaTemp = beneficiario.TipologiaOpzione.SafeUpper();
                            if (tipologiaTemp == "A")
                                particellaBeneficiariDaImputare.Add(beneficiarioParticella);

                            this.RCJson.Add("CC" + beneficiarioCounterFormatted + "002" + GetProgressivoModuloNumericoJSONFormattato(progressivoBeneficiario), new String[] { tipologiaTemp }.FirstNotNullNotEmpty());
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "CC0" + String.Format("{0,2:00}", progressivoBeneficiariModulo) + "002", String.Format("{0,-16}", tipologiaTemp), false);

                            // Amounts are right-aligned in 16 characters after CleanNumber removes
                            // the grouping dots.
                            this.RCJson.Add("CC" + beneficiarioCounterFormatted + "003" + GetProgressivoModuloNumericoJSONFormattato(progressivoBeneficiario), new String[] { CleanNumber(beneficiario.SpesaSostenuta) }.FirstNotNullNotEmpty());
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "CC0" + String.Format("{0,2:00}", progressivoBeneficiariModulo) + "003", String.Format("{0,16}", CleanNumber(beneficiario.SpesaSostenuta)), false);

                            this.RCJson.Add("CC" + beneficiarioCounterFormatted + "004" + GetProgressivoModuloNumericoJSONFormattato(progressivoBeneficiario), new String[] { CleanNumber(beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario) }.FirstNotNullNotEmpty());
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "CC0" + String.Format("{0,2:00}", progressivoBeneficiariModulo) + "004", String.Format("{0,16}", CleanNumber(beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario)), false);

                            // Field 999 repeats the unit code as shortened above, upper-cased.
                            this.RCJson.Add("CC" + beneficiarioCounterFormatted + "999" + GetProgressivoModuloNumericoJSONFormattato(progressivoBeneficiario), new String[] { codicUnita?.SafeUpper() }.FirstNotNullNotEmpty());
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "CC0" + String.Format("{0,2:00}", progressivoBeneficiariModulo) + "999", String.Format("{0,-16}", codicUnita?.SafeUpper()), false);
                        }

                    }

                    // Assignees are taken 10 at a time, and each chunk after the first opens a new
                    // RecordC with the next module number and restarts the DD index. E.g. 23
                    // assignees fill modules n, n+1 and n+2 with 10, 10 and 3.
                    var progressivoCessionariModulo = 0;
                    for(int i = 1; i <= immobile.Cessionari.Count(); i += 10)
                    {
                        var cessionariFiltrati = immobile.Cessionari.Skip(i - 1).Take(10).ToList();

                        // i > 10 holds from the second chunk (i = 11) on; the first chunk stays in
                        // the unit's own record.
                        if(i > 10)
                        {
                            // From here on, recordImmobile refers to the new module, not the
                            // unit's first record.
                            recordImmobile = new RecordC();

                            progressivotodulo++;

                            recordImmobile.ProgressivoModulo = progressivotodulo;
                            recordImmobile.CFIncaricato = RB.CodiceFiscaleDichiarante;

                            progressivoCessionariModulo = 0;
                            RC.Add(recordImmobile);
                        }

                        foreach(var cessionario in cessionariFiltrati)
                        {
                            if (cessionariCounter == 10)
                            {
                                progressivoCessionario++;
                                cessionariCounter = 1;
                            }
                            else
                                cessionariCounter++;
                            
                            progressivoCessionariModulo++;
                            string cessionarioCounterFormatted = cessionariCounter.ToString().PadLeft(3, '0');
                            // Built like the beneficiary particella, but from the assignee's
                            // beneficiary code, so it matches a beneficiary of the same unit whose
                            // code shares the first 10 characters.
                            string cessionarioParticella = cessionario.CodiceFiscaleCondominoBeneficiario?.SafeUpper()?.Substring(0, 10) + String.Format("{0,3}", progressivoIndicaizoneInModulo.ToString());

                            this.RDJson.Add("DD" + cessionarioCounterFormatted + "001" + GetProgressivoModuloNumericoJSONFormattato(progressivoCessionario), new String[] { cessionario.CodiceFiscaleCessionarioOFornitoreSconto.SafeUpper() }.FirstNotNullNotEmpty());
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "DD0" + String.Format("{0,2:00}", progressivoCessionariModulo) + "001", String.Format("{0,-16}", cessionario.CodiceFiscaleCessionarioOFornitoreSconto.SafeUpper()), false);

                            this.RDJson.Add("DD" + cessionarioCounterFormatted + "002" + GetProgressivoModuloNumericoJSONFormattato(progressivoCessionario), new String[] { cessionario.DataEsercizioOpzione.ToString("ddMMyyyy").SafeUpper() }.FirstNotNullNotEmpty());
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "DD0" + String.Format("{0,2:00}", progressivoCessionariModulo) + "002", String.Format("{0,16}", cessionario.DataEsercizioOpzione.ToString("ddMMyyyy").SafeUpper()), false);

                            this.RDJson.Add("DD" + cessionarioCounterFormatted + "003" + GetProgressivoModuloNumericoJSONFormattato(progressivoCessionario), new String[] { CleanNumber(cessionario.AmmontareCreditoCedutoOScontatoCessionario) }.FirstNotNullNotEmpty());
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "DD0" + String.Format("{0,2:00}", progressivoCessionariModulo) + "003", CleanNumber(cessionario.AmmontareCreditoCedutoOScontatoCessionario).PadLeft(16), false);

                            if(RB.TipoSoggetto == 2)
                            {
                                // The type is "0" when the assignee matches an option "A"
                                // beneficiary or has no type, otherwise its own type,
                                // right-aligned in 16 characters.
                                var tipologiaCessionario = particellaBeneficiariDaImputare.Contains(cessionarioParticella) ? "0" : (string.IsNullOrWhiteSpace(cessionario.TipologiaCessionarioString) ) ? "0" : cessionario.TipologiaCessionarioString;
                                this.RDJson.Add("DD" + cessionarioCounterFormatted + "004" + GetProgressivoModuloNumericoJSONFormattato(progressivoCessionario), tipologiaCessionario);
                                recordImmobile = this.accodaValoreRecord(recordImmobile, "DD0" + String.Format("{0,2:00}", progressivoCessionariModulo) + "004", tipologiaCessionario.PadLeft(16), false);
                            }

                            // Field 999 carries the particella, left-aligned and padded to 16.
                            this.RDJson.Add("DD" + cessionarioCounterFormatted + "999" + GetProgressivoModuloNumericoJSONFormattato(progressivoCessionario), cessionarioParticella);
                            recordImmobile = this.accodaValoreRecord(recordImmobile, "DD0" + String.Format("{0,2:00}", progressivoCessionariModulo) + "999", cessionarioParticella.PadRight(16), false);
                        }
                    }
                }
            }

            // CC entries, then DD entries, are copied in after all units; their prefixes differ
            // from "#B" and "BB", so keys from different groups do not collide.
            foreach(var keyValue in RCJson)
                this.RJson.Add(keyValue);

            foreach(var keyValue in RDJson)
                this.RJson.Add(keyValue);

            // NumeroRecordC counts every RecordC in RC, including those opened for extra assignees
            // or by accodaValoreRecord when a record filled up.
            RZ.NumeroRecordB++;
            RZ.NumeroRecordC = RC.Count();

            return segnalazioni;
        }



        /// <summary>
        /// Writes the fixed-width file in the order A, B, every C, Z. WriteFile creates or
        /// overwrites the file, and each AppendToFile adds to it. Call it after Compila so RC and
        /// RZ are filled.
        /// </summary>
        public void GeneraFile(String nomeFile)
        {

            new FixedFileEngine(typeof(RecordA)).WriteFile(nomeFile, new RecordA[] { RA });
            new FixedFileEngine(typeof(RecordB)).AppendToFile(nomeFile, new RecordB[] { RB });
            new FixedFileEngine(typeof(RecordC)).AppendToFile(nomeFile, RC);
            new FixedFileEngine(typeof(RecordZ)).AppendToFile(nomeFile, new RecordZ[] { RZ });

        }


        /// <summary>
        /// Returns RJson as JSON text without writing anything to disk; call it after Compila.
        /// </summary>
        public string GeneraJsonFile()
        {
            string jsonString = JsonConvert.SerializeObject(RJson, new JsonSerializerSettings()
            {
                ContractResolver = new SubstituteNullWithEmptyStringContractResolver(),
            });

            return jsonString;
        }

        /// <summary>
        /// Formats with "N0" and strips '.', so in a culture that groups with '.', 1234567 becomes
        /// "1.234.567" and then "1234567". No other separator is removed.
        /// </summary>
        private string CleanNumber(int value)
        {
            return value.ToString("N0").Replace(".", "");
        }


        /// <summary>
        /// Appends a value of any length as 24-character fields (8-character key plus 16
        /// characters): the first 16 characters as they are, then 15-character slices each prefixed
        /// with "+" under the same key. E.g. 40 characters give three fields: 16, "+" and 15, "+"
        /// and 9 padded. Before each field, a record that would pass 1800 characters is replaced by
        /// rec.NewRecord(), which is added to Records but not to RC; callers must keep the returned
        /// record.
        /// </summary>
        public T accodaValoreMultiploRecord<T>(T rec, string chiave, string valore, bool forzaAccodamento = false) where T : IRecordContenuto
        {
            // A blank value is skipped unless forced; a forced null becomes empty and is written
            // as 16 spaces.
            if (string.IsNullOrWhiteSpace(valore) && !forzaAccodamento)
                return rec;

            if (valore == null)
                valore = string.Empty;

            // Each field adds 24 characters, and the free-field area is capped at 1800.
            if (rec.CampiNonPosizionali.Length + 24 > 1800)
            {
                var newRecord = (T)rec.NewRecord();
                Records.Add(newRecord);
                rec = newRecord;
            }
            
            if (valore.Length <= 16)
            {
                rec.CampiNonPosizionali += chiave + string.Format("{0,-16}", valore);
            }
            else
            {

                rec.CampiNonPosizionali += chiave + string.Format("{0,-16}", valore.Substring(0, 16));

                //Rimuovo il campo gia' inserito
                valore = valore.Substring(16);

                // The loop runs while more than 15 characters remain; exactly 15 left fall through
                // to the final field.
                while(valore.Length > 15)
                {
                    if (rec.CampiNonPosizionali.Length + 24 > 1800)
                    {
                        var newRecord = (T)rec.NewRecord();
                        Records.Add(newRecord);
                        rec = newRecord;
                    }

                    rec.CampiNonPosizionali += chiave + string.Format("+{0,-15}", valore.Substring(0, 15));

                    //Rimuovo il campo gia' inserito
                    valore = valore.Substring(15);
                }

                if (rec.CampiNonPosizionali.Length + 24 > 1800)
                {
                    var newRecord = (T)rec.NewRecord();
                    Records.Add(newRecord);
                    rec = newRecord;
                }

                rec.CampiNonPosizionali += chiave + string.Format("+{0,-15}", valore);
            }
            return rec;
        }

        /// <summary>
        /// Appends one 8-character key and a value of up to 16 characters, unpadded, so callers pad
        /// the value themselves. If those 24 characters would push the area past 1800,
        /// rec.NewRecord() is added to Records (and to RC for a RecordC) and the value goes there.
        /// Returns the record now in use.
        /// </summary>
        public T accodaValoreRecord<T>(T rec, string chiave, string valore, bool forzaAccodamento = false) where T : IRecordContenuto
        {
            if (string.IsNullOrWhiteSpace(valore) && !forzaAccodamento)
                return rec;

            // Unlike accodaValoreMultiploRecord, this method never splits a value across fields.
            if(valore.Length > 16)
                throw new Exception("Valore '" + valore + "' troppo lungo, campo non ammesso");

            if (rec.CampiNonPosizionali.Length + 24 > 1800)
            {
                var newRecord = (T)rec.NewRecord();
                Records.Add(newRecord);
                rec = newRecord;
                if (rec is RecordC)
                {
                    var recorC = rec as RecordC;
                    this.RC.Add(recorC);
                }
            }
            rec.CampiNonPosizionali += chiave + valore;

            return rec;
        }

        public T accodaValoreRecordTest<T>(T rec, string chiave, string valore, bool test, bool forzaAccodamento = false) where T : IRecordContenuto
        {
            // Does nothing unless test or forzaAccodamento is set; otherwise it behaves like
            // accodaValoreRecord, so a blank value is still skipped unless forced.
            if (!test && !forzaAccodamento)
                return rec;

            return accodaValoreRecord(rec, chiave, valore, forzaAccodamento);
        }
    }
}
