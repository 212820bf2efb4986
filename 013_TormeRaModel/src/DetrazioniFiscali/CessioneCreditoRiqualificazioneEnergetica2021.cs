/*
 * Builds one 2021 condominium credit-transfer communication from a deduction year, its condominium
 * and a dialog model, and exposes its values in the text and number forms the output record uses.
 * Rows in Beneficiari each carry their own cadastral data. GetUnitaImmobiliari uses each row's
 * JSON-serialized cadastral data as a grouping key. For each distinct key it builds one unit, and
 * GetBeneficiari and GetCessionari fill that unit's aggregated lists from the same key.
 * Beneficiari must be filled before GetUnitaImmobiliari is called, and the derived properties are
 * recomputed on every read.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.DetrazioniFiscali.CessioneCredito;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class CessioneCreditoRiqualificazioneEnergetica2021 : ICessioneCreditoRiqualificazioneEnergetica, INomeFileDetrazioneFiscale
    {
        #region Constructors

        /// <summary>
        /// Leaves every value at its default except Beneficiari, which starts as an empty list so
        /// GetUnitaImmobiliari can iterate it.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2021()
        {
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2021Beneficiario>();
        }

        /// <summary>
        /// Requires annoDetrazione.Pratica.Condominio to be non-null, or a NullReferenceException
        /// is thrown. TipologiaInterventoDetrazione, InterventoSuperbonus,
        /// ImportoComplessivaSpesaSostenuta, ContributoSottoFormaDiSconto, CessioneCreditoImposta
        /// and TotaleImportoCedutoOScontato are not assigned here and keep their defaults until
        /// set.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2021(AnnoDetrazione annoDetrazione, RiqualificazioneEnergeticaDialogModel model)
        {
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2021Beneficiario>();

            TipologiaInvio = model.TipologiaInvio;
            ProtocolloTelematicoIdentificativo = model.ProtocolloTelematicoIdentificativo;
            ProtocolloTelematicoProgressivo = model.ProtocolloTelematicoProgressivo;

            AnnoDetrazioneId = annoDetrazione.Id;

            TipologiaFornitore = model.TipologiaFornitore;

            var condominio = annoDetrazione.Pratica.Condominio;

            CondominioDenominazione = condominio.Denominazione;
            CodiceFiscaleCondominio = condominio.CodiceFiscale;
            // Reading .Value assumes the condominium's flag is set; if it is an empty nullable,
            // this line throws InvalidOperationException.
            CondominioMinimo = condominio.CondominioMinimo.Value;
            CodiceFiscaleAmministratoreOIncaricato = model.CFAmministratoreCondominio;
            EMailAmministratoreOIncaricato = model.EmailAmministratoreCondominio;
            FirmaAmministratoreOIncaricato = model.FirmaAmministratoreOIncaricato;
            CodiceFiscaleIncaricato = model.CodiceFiscaleIncaricato;
            DataImpegno = model.DataImpegno;
            FirmaIncaricato = model.FirmaIncaricato;
            CodiceFiscaleResponsabileCAF = model.CodiceFiscaleResponsabileCAF;
            CodiceFiscaleCAF = model.CodiceFiscaleCAF;
            CodiceFiscaleProfessionista = model.CodiceFiscaleProfessionista;
            FirmaResponsabileCAFOProfessionista = model.FirmaResponsabileCAFOProfessionista;
            CodiceIdentificativoENEA = model.CodiceEnea;
            PolizzaAssicurativa = model.PolizzaAssicurativa;
            CodiceIdentificativoAsseverazione = model.CodiceRischioSismico;
            CodiceFiscaleProfessionistaAsseverazioneRischioSismico = model.CFProfessionistaRischioSismico;
            PolizzaAssicurativaRischioSismico = model.PolizzaAssicurativaRischioSismico;
            ImmobileConRestrizioniEdilizie = model.ImmobileRestrizioniEdilizie;
            NumeroUnitaPresentiNelCondominio = condominio.NumeroUnitaEffettive;

            AnnoSostenimentoSpesa = model.AnnoSostenimentoSpesa;
            Periodo2020 = model.Periodo2020;
            StatoAvanzamentoLavori = model.StatoAvanzamentoLavori;
            NumeroSal = model.NumeroSal;
            ProtocolloTelematicoTrasmissionePrimaComunicazione = model.ProtocolloTelematicoTrasmissionePrimaComunicazione;
            ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo = model.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo;
            // Copies the reference to the model's list, not its items, so later changes to that
            // list are visible through both objects.
            ProtocolliPrimaComunicazione = model.ProtocolliPrimaTrasmissione;
            PrimoAnnoSostenimentoSpesa = model.PrimoAnnoSostenimentoSpesa;

            CodiceComune = condominio.CodiceComune;
            TipologiaImmobile = condominio.TipoCatasto;
            SezioneUrbanaComuneCatastale = condominio.DocumentoCatastale;
            Foglio = condominio.Foglio;
            ParticellaA = condominio.ParticellaA;
            ParticellaB = condominio.ParticellaB;
            Subalterno = condominio.Subalterno;

            // Rounds half away from zero before converting. For example, 1234.5 becomes 1235 and
            // -2.5 becomes -3, where default banker's rounding would give 1234 and -2. A value
            // outside int range makes Convert.ToInt32 throw OverflowException.
            CreditoCedutoRateResidue = Convert.ToInt32(Math.Round(model.CreditoCedutoRateResidue, 0, MidpointRounding.AwayFromZero));
            NumeroRateResidue = model.NumeroRateResidue;
        }
        #endregion

        #region IDTO

        public Guid AnnoDetrazioneId { get; set; }

        public string CondominioDenominazione { get; set; }

        public string TipologiaFornitore { get; set; }

        #endregion

        #region Tracciato

        public int TipologiaInvio { get; set; }

        /// <summary>
        /// Gives "1" only when TipologiaInvio is exactly 2; every other value, including 0 and 1,
        /// gives "0".
        /// </summary>
        public string AnnullamentoFlag
        {
            get
            {
                return TipologiaInvio == 2 ? "1" : "0";
            }
        }

        public string ProtocolloTelematicoIdentificativo { get; set; }

        public int ProtocolloTelematicoProgressivo { get; set; }

        public string CodiceFiscaleCondominio { get; set; }

        public bool CondominioMinimo { get; set; }

        /// <summary>
        /// Checkbox form: "X" when true, an empty string when false.
        /// </summary>
        public string CondominioMinimoString
        {
            get
            {
                return CondominioMinimo ? "X" : "";
            }
        }

        /// <summary>
        /// Numeric form uses 1 for true and 2 for false, never 0.
        /// </summary>
        public int CondominioMinimoTracciato
        {
            get
            {
                return CondominioMinimo ? 1 : 2;
            }
        }

        public string CodiceFiscaleAmministratoreOIncaricato { get; set; }

        public string EMailAmministratoreOIncaricato { get; set; }

        public string FirmaAmministratoreOIncaricato { get; set; }

        /// <summary>
        /// Only the presence of a signature is output. Null, empty or whitespace-only text gives
        /// "0", and any other text gives "1".
        /// </summary>
        public string FirmaAmministratoreOIncaricatoString
        {
            get
            {
                return string.IsNullOrWhiteSpace(FirmaAmministratoreOIncaricato) ? "0" : "1";
            }
        }

        public string CodiceFiscaleIncaricato { get; set; }

        public DateTime DataImpegno { get; set; }

        public string FirmaIncaricato { get; set; }

        /// <summary>
        /// Same presence test as the administrator signature: "1" only when the text has a
        /// non-whitespace character.
        /// </summary>
        public string FirmaIncaricatoString
        {
            get
            {
                return string.IsNullOrWhiteSpace(FirmaIncaricato) ? "0" : "1";
            }
        }

        public string CodiceFiscaleResponsabileCAF { get; set; }

        public string CodiceFiscaleCAF { get; set; }

        public string CodiceFiscaleProfessionista { get; set; }

        public string FirmaResponsabileCAFOProfessionista { get; set; }

        /// <summary>
        /// "0" for a null, empty or whitespace-only signature, otherwise "1".
        /// </summary>
        public string FirmaResponsabileCAFOProfessionistaString
        {
            get
            {
                return string.IsNullOrWhiteSpace(FirmaResponsabileCAFOProfessionista) ? "0" : "1";
            }
        }

        public string CodiceIdentificativoENEA { get; set; }

        public bool PolizzaAssicurativa { get; set; }

        public string PolizzaAssicurativaString
        {
            get
            {
                return PolizzaAssicurativa ? "X" : "";
            }
        }

        public string CodiceIdentificativoAsseverazione { get; set; }

        public string CodiceFiscaleProfessionistaAsseverazioneRischioSismico { get; set; }

        public bool PolizzaAssicurativaRischioSismico { get; set; }

        public string PolizzaAssicurativaRischioSismicoString
        {
            get
            {
                return PolizzaAssicurativaRischioSismico ? "X" : "";
            }
        }

        public TipologiaInterventoDetrazione TipologiaInterventoDetrazione { get; set; }

        public string TipologiaInterventoDetrazioneString
        {
            get
            {
                // Delegates to the GetDescrizioneXml extension. Since neither constructor sets
                // TipologiaInterventoDetrazione, the enum's default value is used until a caller
                // assigns one.
                return TipologiaInterventoDetrazione.GetDescrizioneXml();
            }
        }

        public bool InterventoSuperbonus { get; set; }

        public string InterventoSuperbonusString
        {
            get
            {
                return InterventoSuperbonus ? "X" : "";
            }
        }

        public bool ImmobileConRestrizioniEdilizie { get; set; }

        public string ImmobileConRestrizioniEdilizieString
        {
            get
            {
                return ImmobileConRestrizioniEdilizie ? "X" : "";
            }
        }

        public int NumeroUnitaPresentiNelCondominio { get; set; }

        public int ImportoComplessivaSpesaSostenuta { get; set; }

        public int AnnoSostenimentoSpesa { get; set; }

        public int? Periodo2020 { get; set; }

        public bool StatoAvanzamentoLavori { get; set; }

        public int NumeroSal { get; set; }

        /// <summary>
        /// Outputs NumeroSal as it stands, without looking at the StatoAvanzamentoLavori flag. A
        /// false flag with NumeroSal 3 still yields 3.
        /// </summary>
        public int StatoAvanzamentoLavoriTracciato
        {
            get
            {
                return NumeroSal;
            }
        }

        public string ProtocolloTelematicoTrasmissionePrimaComunicazione { get; set; }

        public string ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo { get; set; }

        public List<RiqualificazioneEnergeticaProtocolliDialogModel> ProtocolliPrimaComunicazione { get; set; }

        public int PrimoAnnoSostenimentoSpesa { get; set; }

        /// <summary>
        /// Always an empty string.
        /// </summary>
        public string IdentificativoImmobile
        {
            get
            {
                return "";
            }
        }

        public string CodiceComune { get; set; }

        public string TipologiaImmobile { get; set; }

        public string SezioneUrbanaComuneCatastale { get; set; }

        public string Foglio { get; set; }

        public string ParticellaA { get; set; }

        public string ParticellaB { get; set; }

        public string Subalterno { get; set; }

        /// <summary>
        /// Always an empty string, whatever the beneficiaries hold.
        /// </summary>
        public string IdentificativoSoggettoBeneficiario
        {
            get
            {
                return "";
            }
        }

        public bool ContributoSottoFormaDiSconto { get; set; }

        public string ContributoSottoFormaDiScontoString
        {
            get
            {
                return ContributoSottoFormaDiSconto ? "X" : "";
            }
        }

        public bool CessioneCreditoImposta { get; set; }

        public string CessioneCreditoImpostaString
        {
            get
            {
                return CessioneCreditoImposta ? "X" : "";
            }
        }

        public int TotaleImportoCedutoOScontato { get; set; }

        public int CreditoCedutoRateResidue { get; set; }

        public int NumeroRateResidue { get; set; }

        /// <summary>
        /// Not stored: each read formats the current local date as eight digits, day then month
        /// then four-digit year, so day 5 of month 3 starts with "0503". Two reads on either side
        /// of midnight differ.
        /// </summary>
        public string TerminePresentazioneComunicazione => DateTime.Today.ToString("ddMMyyyy");

        public List<CessioneCreditoRiqualificazioneEnergetica2021Beneficiario> Beneficiari { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Merges the rows that share the given cadastral key into one row per pair of beneficiary
        /// tax code and option type, summing the spend and the ceded amount. For example, two
        /// matching rows with spend 100 and 50 and credit 90 and 45 become one row with 150 and
        /// 135. Rows keep first-seen order. The output rows carry only these four values, plus the
        /// empty cadastral data set by the default constructor.
        /// </summary>
        private List<CessioneCreditoRiqualificazioneEnergetica2021Beneficiario> GetBeneficiari(string datiCatastaliSerialized)
        {
            var beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2021Beneficiario>();

            // Rows whose DatiCatastali is null yield a null key through ?. and so match the null
            // group built in GetUnitaImmobiliari. The key is re-serialized for every row on every
            // call.
            foreach (var beneficiario in Beneficiari.Where(x => x.DatiCatastali?.DatiCatastaliSerialized == datiCatastaliSerialized))
            {
                var ben = beneficiari.FirstOrDefault(x => x.CodiceFiscaleCondominoBeneficiario == beneficiario.CodiceFiscaleCondominoBeneficiario &&
                x.TipologiaOpzione == beneficiario.TipologiaOpzione);
                if (ben == null)
                {
                    ben = new CessioneCreditoRiqualificazioneEnergetica2021Beneficiario
                    {
                        CodiceFiscaleCondominoBeneficiario = beneficiario.CodiceFiscaleCondominoBeneficiario,
                        TipologiaOpzione = beneficiario.TipologiaOpzione,
                        SpesaSostenuta = 0,
                        AmmontareCreditoCedutoOScontatoBeneficiario = 0
                    };
                    beneficiari.Add(ben);
                }
                ben.SpesaSostenuta += beneficiario.SpesaSostenuta;
                ben.AmmontareCreditoCedutoOScontatoBeneficiario += beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario;
            }
            return beneficiari;
        }

        /// <summary>
        /// Merges rows with the same cadastral key into one entry per pair of transferee and
        /// beneficiary tax codes, summing the ceded amount. The date and TipologiaCessionario come
        /// from the first row of each pair, and later rows' values are dropped. TipologiaOpzione is
        /// not in this key, so rows that GetBeneficiari keeps apart can merge here. For example, 30
        /// and 20 ceded by the same beneficiary to the same transferee give 50.
        /// </summary>
        private List<CessioneCreditoRiqualificazioneEnergetica2021Cessionario> GetCessionari(string datiCatastaliSerialized)
        {
            var cessionari = new List<CessioneCreditoRiqualificazioneEnergetica2021Cessionario>();

            foreach (var beneficiario in Beneficiari.Where(x => x.DatiCatastali?.DatiCatastaliSerialized == datiCatastaliSerialized))
            {
                var ces = cessionari.FirstOrDefault(x => x.CodiceFiscaleCessionarioOFornitoreSconto == beneficiario.CodiceFiscaleCessionarioOFornitoreSconto && x.CodiceFiscaleCondominoBeneficiario == beneficiario.CodiceFiscaleCondominoBeneficiario);
                if (ces == null)
                {
                    ces = new CessioneCreditoRiqualificazioneEnergetica2021Cessionario
                    {
                        CodiceFiscaleCessionarioOFornitoreSconto = beneficiario.CodiceFiscaleCessionarioOFornitoreSconto,
                        DataEsercizioOpzione = beneficiario.DataEsercizioOpzione,
                        AmmontareCreditoCedutoOScontatoCessionario = 0,
                        TipologiaCessionario = beneficiario.TipologiaCessionario,
                        CodiceFiscaleCondominoBeneficiario = beneficiario.CodiceFiscaleCondominoBeneficiario
                    };
                    cessionari.Add(ces);
                }
                ces.AmmontareCreditoCedutoOScontatoCessionario += beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario;
            }
            return cessionari;
        }

        public List<CessioneCreditoRiqualificazioneEnergetica2021UnitaImmobiliare> GetUnitaImmobiliari()
        {
            var unitaImmobiliari = new List<CessioneCreditoRiqualificazioneEnergetica2021UnitaImmobiliare>();

            // Beneficiaries with null DatiCatastali share a null key and end up in one unit; a
            // null Beneficiari list makes the foreach below throw.
            var datiCatastali = Beneficiari?.Select(x => x.DatiCatastali)?.Select(x => x?.DatiCatastaliSerialized)?.Distinct();

            // An empty Beneficiari list produces no units. Each key yields exactly one unit,
            // because the keys were deduplicated as strings.
            foreach (var dc in datiCatastali)
            {
                // Each unit gets a new cadastral object rebuilt from the JSON key, not the
                // instance held by any beneficiary, so later edits to the unit do not reach the
                // beneficiaries. The null key gives empty cadastral data.
                var datiCatastali2020 = new CessioneCreditoRiqualificazioneEnergetica2021UnitaImmobiliare(dc == null ? new CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali() : JsonConvert.DeserializeObject<CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali>(dc));
                // Both helpers rescan the whole Beneficiari list for each unit, so the work grows
                // with units times rows.
                datiCatastali2020.Beneficiari.AddRange(GetBeneficiari(dc));
                datiCatastali2020.Cessionari.AddRange(GetCessionari(dc));
                unitaImmobiliari.Add(datiCatastali2020);
            }
            return unitaImmobiliari;
        }
        #endregion
    }

    public class CessioneCreditoRiqualificazioneEnergetica2021Beneficiario
    {
        /// <summary>
        /// Same value as CodiceFiscaleCondominoBeneficiario, exposed under another name.
        /// </summary>
        public string Identificativo { get => CodiceFiscaleCondominoBeneficiario; }

        public string CodiceFiscaleCondominoBeneficiario { get; set; }

        public string TipologiaOpzione { get; set; }

        public int SpesaSostenuta { get; set; }

        /// <summary>
        /// GetBeneficiari sums only the int SpesaSostenuta, so this decimal value is not carried
        /// into aggregated rows.
        /// </summary>
        public decimal SpesaSostenutaDecimal { get; set; }

        public int AmmontareCreditoCedutoOScontatoBeneficiario { get; set; }

        /// <summary>
        /// Not read by the aggregation in GetBeneficiari or GetCessionari; only the int amount is
        /// summed.
        /// </summary>
        public decimal AmmontareCreditoCedutoOScontatoBeneficiarioDecimal { get; set; }

        public string CodiceFiscaleCessionarioOFornitoreSconto { get; set; }

        public DateTime DataEsercizioOpzione { get; set; }

        public TipologiaCessionario TipologiaCessionario { get; set; }

        public CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali DatiCatastali { get; set; }

        /// <summary>
        /// Starts with non-null, all-empty cadastral data. Rows built this way serialize to the
        /// same key and are grouped into one unit, separate from rows holding null.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2021Beneficiario()
        {
            DatiCatastali = new CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali();
        }

        /// <summary>
        /// Stores the given reference as is. Passing null gives a row whose key is null and which
        /// falls into the empty-cadastral unit.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2021Beneficiario(CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali datiCatastali)
        {
            DatiCatastali = datiCatastali;
        }
    }

    public class CessioneCreditoRiqualificazioneEnergetica2021Cessionario
    {
        public string CodiceFiscaleCessionarioOFornitoreSconto { get; set; }

        public DateTime DataEsercizioOpzione { get; set; }

        public int AmmontareCreditoCedutoOScontatoCessionario { get; set; }

        public TipologiaCessionario TipologiaCessionario { get; set; }

        public string TipologiaCessionarioString
        {
            get
            {
                // The enum's underlying number as text, so a member with value 3 gives "3".
                return $"{(int)TipologiaCessionario}";
            }
        }

        public string CodiceFiscaleCondominoBeneficiario { get; set; }
    }

    public class CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali
    {
        public string CodiceComune { get; set; }

        public string TipologiaImmobile { get; set; }

        public string SezioneUrbanaComuneCatastale { get; set; }

        public string Foglio { get; set; }

        public string ParticellaA { get; set; }

        public string ParticellaB { get; set; }

        public string Subalterno { get; set; }

        public string CodiceUnita { get; set; }

        /// <summary>
        /// JsonIgnore keeps this property out of its own serialization. Without it, serializing
        /// would call this getter again and recurse without end. The key is an exact string of all
        /// eight values, CodiceUnita included, so units differing only in letter case or spacing of
        /// any value are kept separate.
        /// </summary>
        [JsonIgnore]
        public string DatiCatastaliSerialized => JsonConvert.SerializeObject(this ?? new CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali());
    }

    /// <summary>
    /// One cadastral unit together with the beneficiaries and transferees aggregated for it by
    /// GetUnitaImmobiliari.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2021UnitaImmobiliare
    {
        public CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali DatiCatastali { get; set; }

        public List<CessioneCreditoRiqualificazioneEnergetica2021Beneficiario> Beneficiari { get; set; }

        public List<CessioneCreditoRiqualificazioneEnergetica2021Cessionario> Cessionari { get; set; }

        /// <summary>
        /// All three members start non-null and empty.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2021UnitaImmobiliare()
        {
            DatiCatastali = new CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali();
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2021Beneficiario>();
            Cessionari = new List<CessioneCreditoRiqualificazioneEnergetica2021Cessionario>();
        }
        /// <summary>
        /// Keeps the given cadastral object by reference, including null, while both lists start
        /// empty.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2021UnitaImmobiliare(CessioneCreditoRiqualificazioneEnergetica2021DatiCatastali datiCatastali)
        {
            DatiCatastali = datiCatastali;
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2021Beneficiario>();
            Cessionari = new List<CessioneCreditoRiqualificazioneEnergetica2021Cessionario>();
        }
    }
}
