/*
 * Holds the data for one credit-transfer communication: header fields about the condominium and
 * its signers, the building's cadastral data, and a flat list of per-beneficiary rows. The
 * constructors fill the header from an AnnoDetrazione's Pratica.Condominio and, in the fuller
 * form, from a dialog model. Many bool or string properties have companion getters that turn them
 * into fixed flag text for output. GetUnitaImmobiliari groups the rows: it collects the distinct
 * serialized DatiCatastali of Beneficiari, then for each key calls GetBeneficiari and
 * GetCessionari, which filter the same rows by that key and sum amounts under their own composite
 * keys. The JSON string of a DatiCatastali is the only identity of a unit, so rows whose cadastral
 * fields are equal land in the same unit even when they hold different objects.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.DetrazioniFiscali.CessioneCredito;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// Beneficiari is a flat list in which each row carries its own DatiCatastali. Grouping by unit
    /// is not stored; it is recomputed on every call to GetUnitaImmobiliari.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2024 : ICessioneCreditoRiqualificazioneEnergetica, INomeFileDetrazioneFiscale
    {
        #region Costruttori
        /// <summary>
        /// Only Beneficiari is initialised, so grouping and adding rows work without a null check.
        /// Every other field keeps its type default until a caller sets it.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2024()
        {
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2024Beneficiario>();
        }

        /// <summary>
        /// Requires annoDetrazione.Pratica.Condominio to be non-null. CondominioMinimo.Value throws
        /// InvalidOperationException when the nullable has no value, whereas the model-based
        /// constructor maps that case to false. The building-level cadastral fields set here are
        /// separate from each beneficiary's DatiCatastali.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2024(AnnoDetrazione annoDetrazione)
        {
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2024Beneficiario>();
            AnnoDetrazioneId = annoDetrazione.Id;
            var condominio = annoDetrazione.Pratica.Condominio;
            CondominioDenominazione = condominio.Denominazione;
            CodiceFiscaleCondominio = condominio.CodiceFiscale;
            CondominioMinimo = condominio.CondominioMinimo.Value;
            NumeroUnitaPresentiNelCondominio = condominio.NumeroUnitaEffettive;

            CodiceComune = condominio.CodiceComune;
            TipologiaImmobile = condominio.TipoCatasto;
            SezioneUrbanaComuneCatastale = condominio.DocumentoCatastale;
            Foglio = condominio.Foglio;
            ParticellaA = condominio.ParticellaA;
            ParticellaB = condominio.ParticellaB;
            Subalterno = condominio.Subalterno;
        }
        /// <summary>
        /// Copies submission, signer and professional data from the model and building data from
        /// the condominium. A null CondominioMinimo becomes false. TipologiaInterventoDetrazione,
        /// InterventoSuperbonus, ImportoComplessivaSpesaSostenuta, the sconto/cessione flags,
        /// TotaleImportoCedutoOScontato and CreditoCedutoRateResidue are not set here and stay at
        /// their defaults.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2024(AnnoDetrazione annoDetrazione, RiqualificazioneEnergeticaDialogModel model)
        {
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2024Beneficiario>();

            TipologiaInvio = model.TipologiaInvio;
            ProtocolloTelematicoIdentificativo = model.ProtocolloTelematicoIdentificativo;
            ProtocolloTelematicoProgressivo = model.ProtocolloTelematicoProgressivo;
            EdiliziaLibera = model.EdiliziaLibera;

            AnnoDetrazioneId = annoDetrazione.Id;
            TipologiaFornitore = model.TipologiaFornitore;
            var condominio = annoDetrazione.Pratica.Condominio;
            CondominioDenominazione = condominio.Denominazione;
            CodiceFiscaleCondominio = condominio.CodiceFiscale;
            CondominioMinimo = condominio.CondominioMinimo.GetValueOrDefault();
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
            // The list is assigned by reference, so later changes to the model's list are visible
            // through this object.
            ProtocolliPrimaComunicazione = model.ProtocolliPrimaTrasmissione;
            PrimoAnnoSostenimentoSpesa = model.PrimoAnnoSostenimentoSpesa;

            CodiceComune = condominio.CodiceComune;
            TipologiaImmobile = condominio.TipoCatasto;
            SezioneUrbanaComuneCatastale = condominio.DocumentoCatastale;
            Foglio =  condominio.Foglio;
            ParticellaA = condominio.ParticellaA;
            ParticellaB = condominio.ParticellaB;
            Subalterno = condominio.Subalterno;
            NumeroRateResidue = model.NumeroRateResidue;
        }
        #endregion Costruttori

        #region Intestazione
        public Guid AnnoDetrazioneId { get; set; }
        public string CondominioDenominazione { get; set; }
        public string TipologiaFornitore { get; set; }
        public int TipologiaInvio { get; set; }
        /// <summary>
        /// Returns "1" only when TipologiaInvio is exactly 2; every other value, including the
        /// default 0, gives "0".
        /// </summary>
        public string AnnullamentoFlag
        {
            get 
            {
                if (TipologiaInvio == 2)
                    return "1";
                return "0";
            }
        }
        public string ProtocolloTelematicoIdentificativo { get; set; }
        public int ProtocolloTelematicoProgressivo { get; set; }
        public string CodiceFiscaleCondominio { get; set; }
        public bool CondominioMinimo { get; set; }
        /// <summary>
        /// This and the other "String" flags on bools follow one scheme: "X" when true, an empty
        /// string when false.
        /// </summary>
        public string CondominioMinimoString
        {
            get 
            { 
                if (CondominioMinimo)
                    return "X";
                return "";
            }
        }
        /// <summary>
        /// Encodes the flag as 1 for true and 2 for false, not 0 and 1, so a false value never
        /// shows as zero.
        /// </summary>
        public int CondominioMinimoTracciato
        {
            get
            {
                if (CondominioMinimo)
                    return 1;
                return 2;
            }
        }
        public string CodiceFiscaleAmministratoreOIncaricato { get; set; }
        public string EMailAmministratoreOIncaricato { get; set; }
        public string FirmaAmministratoreOIncaricato { get; set; }
        /// <summary>
        /// The flag reflects only whether signature text is present. Null, empty or whitespace-only
        /// text gives "0", anything else "1". The two signature flags below follow the same rule.
        /// </summary>
        public string FirmaAmministratoreOIncaricatoString
        {
            get
            {
                if (String.IsNullOrWhiteSpace(FirmaAmministratoreOIncaricato))
                    return "0";
                return "1";
            }
        }
        public string CodiceFiscaleIncaricato { get; set; }
        public DateTime DataImpegno { get; set; }
        public string FirmaIncaricato { get; set; }
        public string FirmaIncaricatoString
        {
            get
            {
                if (String.IsNullOrWhiteSpace(FirmaIncaricato))
                    return "0";
                return "1";
            }
        }
        public string CodiceFiscaleResponsabileCAF { get; set; }
        public string CodiceFiscaleCAF { get; set; }
        public string CodiceFiscaleProfessionista { get; set; }
        public string FirmaResponsabileCAFOProfessionista { get; set; }
        public string FirmaResponsabileCAFOProfessionistaString
        {
            get
            {
                if (String.IsNullOrWhiteSpace(FirmaResponsabileCAFOProfessionista))
                    return "0";
                return "1";
            }
        }
        public string CodiceIdentificativoENEA { get; set; }
        public bool PolizzaAssicurativa { get; set; }
        public string PolizzaAssicurativaString
        {
            get 
            {
                if (PolizzaAssicurativa)
                    return "X";
                return "";
            }
        }
        public string CodiceIdentificativoAsseverazione { get; set; }
        public string CodiceFiscaleProfessionistaAsseverazioneRischioSismico { get; set; }
        public bool PolizzaAssicurativaRischioSismico { get; set; }
        public string PolizzaAssicurativaRischioSismicoString
        {
            get 
            {
                if (PolizzaAssicurativaRischioSismico)
                    return "X";
                return "";
            }
        }
        public TipologiaInterventoDetrazione TipologiaInterventoDetrazione { get; set; }
        /// <summary>
        /// The text comes from the GetDescrizioneXml extension imported from
        /// TormeRa.Common.Extensions and is evaluated on each read.
        /// </summary>
        public string TipologiaInterventoDetrazioneString { get { return TipologiaInterventoDetrazione.GetDescrizioneXml(); } }
        public bool InterventoSuperbonus { get; set; }
        public string InterventoSuperbonusString
        {
            get 
            {
                if (InterventoSuperbonus)
                    return "X";
                return "";
            }
        }
        public bool ImmobileConRestrizioniEdilizie { get; set; }
        public string ImmobileConRestrizioniEdilizieString
        {
            get
            {
                if (ImmobileConRestrizioniEdilizie)
                    return "X";
                return "";
            }
        }
        public int NumeroUnitaPresentiNelCondominio { get; set; }
        public int ImportoComplessivaSpesaSostenuta { get; set; }
        public int AnnoSostenimentoSpesa { get; set; }
        public int? Periodo2020 { get; set; }
        public bool StatoAvanzamentoLavori { get; set; }
        public int NumeroSal { get; set; }
        /// <summary>
        /// Mirrors NumeroSal; the bool StatoAvanzamentoLavori has no effect on this value.
        /// </summary>
        public int StatoAvanzamentoLavoriTracciato { get => NumeroSal; }
        public string ProtocolloTelematicoTrasmissionePrimaComunicazione { get; set; }
        public string ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo { get; set; }
        public List<RiqualificazioneEnergeticaProtocolliDialogModel> ProtocolliPrimaComunicazione { get; set; }
        public int PrimoAnnoSostenimentoSpesa { get; set; }
        public bool EdiliziaLibera { get; set; }
        /// <summary>
        /// Unlike the "X"/empty flags, this one uses "1" and "0".
        /// </summary>
        public string EdiliziaLiberaString
        {
            get
            {
                if (EdiliziaLibera)
                    return "1";
                return "0";
            }
        }
        #endregion Intestazione


        #region Identificativo Singolo Immobile

        /// <summary>
        /// Always an empty string; it has no setter and no backing data.
        /// </summary>
        public string IdentificativoImmobile { get => ""; }
        public string CodiceComune { get; set; }
        public string TipologiaImmobile { get; set; }
        public string SezioneUrbanaComuneCatastale { get; set; }
        public string Foglio { get; set; }
        public string ParticellaA { get; set; }
        public string ParticellaB { get; set; }
        public string Subalterno { get; set; }
        #endregion Identificativo Singolo Immobile

        #region Dati Relativi Al Beneficiario (condomino)
        /// <summary>
        /// Always an empty string, like IdentificativoImmobile.
        /// </summary>
        public string IdentificativoSoggettoBeneficiario { get => ""; }

        public bool ContributoSottoFormaDiSconto { get; set; }
        public string ContributoSottoFormaDiScontoString
        {
            get
            {
                if (ContributoSottoFormaDiSconto)
                    return "X";
                return "";
            }
        }
        public bool CessioneCreditoImposta { get; set; }
        public string CessioneCreditoImpostaString
        {
            get 
            {
                if (CessioneCreditoImposta)
                    return "X";
                return "";
            }
        }
        #endregion Dati Relativi Al Beneficiario (condomino)
        public int TotaleImportoCedutoOScontato { get; set; }
        public int CreditoCedutoRateResidue { get; set; }
        public int NumeroRateResidue { get; set; }
        /// <summary>
        /// Recomputed on every read from the machine's local current date as eight digits, day
        /// first then month then four-digit year, with no separators.
        /// </summary>
        public string TerminePresentazioneComunicazione { get => DateTime.Today.ToString("ddMMyyyy"); }
        /// <summary>
        /// The public setter can replace the list or set it to null. GetUnitaImmobiliari then
        /// returns an empty list, because its loop never reaches the helpers that would dereference
        /// it.
        /// </summary>
        public List<CessioneCreditoRiqualificazioneEnergetica2024Beneficiario> Beneficiari { get; set; }

        /// <summary>
        /// Called only from GetUnitaImmobiliari with one unit's key. A row with null DatiCatastali
        /// yields a null key through ?. and matches only the null key. Matching rows are merged by
        /// beneficiary fiscal code plus TipologiaOpzione, and their int amounts are summed. For
        /// example, two rows for one code and option with spese 1000 and 500 and credit 800 and 400
        /// become one row with 1500 and 1200. Decimal amounts and cessionario data are not carried
        /// over, and each merged row has a fresh empty DatiCatastali.
        /// </summary>
        private List<CessioneCreditoRiqualificazioneEnergetica2024Beneficiario> GetBeneficiari(string datiCatastaliSerialized)
        {
            var result = new List<CessioneCreditoRiqualificazioneEnergetica2024Beneficiario>();
            foreach (var beneficiario in Beneficiari.Where(x => x.DatiCatastali?.DatiCatastaliSerialized == datiCatastaliSerialized))
            {
                // Linear search in the result, so the cost grows with rows times groups.
                var res = result.FirstOrDefault(x => x.CodiceFiscaleCondominoBeneficiario == beneficiario.CodiceFiscaleCondominoBeneficiario && x.TipologiaOpzione == beneficiario.TipologiaOpzione);
                if (res == null)
                {
                    res = new CessioneCreditoRiqualificazioneEnergetica2024Beneficiario() 
                    {
                        CodiceFiscaleCondominoBeneficiario = beneficiario.CodiceFiscaleCondominoBeneficiario, 
                        TipologiaOpzione = beneficiario.TipologiaOpzione,
                        SpesaSostenuta = 0,
                        AmmontareCreditoCedutoOScontatoBeneficiario = 0
                    };

                    result.Add(res);
                }
                res.SpesaSostenuta += beneficiario.SpesaSostenuta;
                res.AmmontareCreditoCedutoOScontatoBeneficiario += beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario;
            }
            return result;
        }
        /// <summary>
        /// Groups the same filtered rows by the pair (cessionario code, beneficiary code).
        /// TipologiaOpzione is not part of this key, so one beneficiary's rows under different
        /// options toward the same cessionario merge into a single entry.
        /// </summary>
        private List<CessioneCreditoRiqualificazioneEnergetica2024Cessionario> GetCessionari(string datiCatastaliSerialized)
        {
            var result = new List<CessioneCreditoRiqualificazioneEnergetica2024Cessionario>();
            foreach (var beneficiario in Beneficiari.Where(x => x.DatiCatastali?.DatiCatastaliSerialized == datiCatastaliSerialized))
            {
                var res = result.FirstOrDefault(x => x.CodiceFiscaleCessionarioOFornitoreSconto == beneficiario.CodiceFiscaleCessionarioOFornitoreSconto && x.CodiceFiscaleCondominoBeneficiario == beneficiario.CodiceFiscaleCondominoBeneficiario);
                if (res == null)
                {
                    // DataEsercizioOpzione and TipologiaCessionario are taken from the first row
                    // of each group; values on later rows of that group are ignored.
                    res = new CessioneCreditoRiqualificazioneEnergetica2024Cessionario()
                    {
                        CodiceFiscaleCessionarioOFornitoreSconto = beneficiario.CodiceFiscaleCessionarioOFornitoreSconto, 
                        DataEsercizioOpzione = beneficiario.DataEsercizioOpzione, 
                        AmmontareCreditoCedutoOScontatoCessionario = 0,
                        TipologiaCessionario = beneficiario.TipologiaCessionario,
                        CodiceFiscaleCondominoBeneficiario = beneficiario.CodiceFiscaleCondominoBeneficiario,
                    };

                    result.Add(res);
                }
                // Adds the beneficiary's credit amount. For example, rows of 300 and 200 to one
                // cessionario from one beneficiary give 500.
                res.AmmontareCreditoCedutoOScontatoCessionario += beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario;
            }

            return result;
        }

        public List<CessioneCreditoRiqualificazioneEnergetica2024UnitaImmobiliare> GetUnitaImmobiliari()
        {
            var result = new List<CessioneCreditoRiqualificazioneEnergetica2024UnitaImmobiliare>();
            // Distinct compares strings ordinally, and the units come out in the order their key
            // first appears in Beneficiari. An empty DatiCatastali object serializes with its null
            // fields included, so its key is a JSON string, not null. Its rows therefore form a
            // different unit from rows whose DatiCatastali is null.
            var datiCatastali = Beneficiari?.Select(x => x.DatiCatastali)?.Select(x => x?.DatiCatastaliSerialized)?.Distinct();
            foreach (var dati in datiCatastali ?? Enumerable.Empty<string>())
            {
                // Each unit gets a fresh object rebuilt from the key string, or an empty one when
                // the key is null. It is never shared with the beneficiary rows it groups, so
                // editing it does not touch them.
                var unitaImmobiliare = new CessioneCreditoRiqualificazioneEnergetica2024UnitaImmobiliare(dati == null ? new CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali() : JsonConvert.DeserializeObject<CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali>(dati));
                // Each key causes two full passes over Beneficiari, one here and one in
                // GetCessionari, and every row is serialized again in each pass.
                unitaImmobiliare.Beneficiari.AddRange(GetBeneficiari(dati));
                unitaImmobiliare.Cessionari.AddRange(GetCessionari(dati));
                result.Add(unitaImmobiliare);
            }

            return result;
        }
    }

    /// <summary>
    /// One input row: a beneficiary's spending and credit toward one cessionario, tied to one
    /// cadastral unit through DatiCatastali.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2024Beneficiario
    {
        /// <summary>
        /// Starts with an all-null DatiCatastali, so rows built this way share one unit with any
        /// others whose cadastral fields are all null.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2024Beneficiario()
        {
            DatiCatastali = new CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali();
        }

        /// <summary>
        /// Stores the given reference as is. A null argument puts the row in the null-key unit when
        /// grouping.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2024Beneficiario(CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali datiCatastali)
        {
            DatiCatastali = datiCatastali;
        }
        /// <summary>
        /// Identifies the row by the beneficiary's fiscal code alone.
        /// </summary>
        public string Identificativo => CodiceFiscaleCondominoBeneficiario;
        public string CodiceFiscaleCondominoBeneficiario { get; set; }
        public string TipologiaOpzione { get; set; }
        public int SpesaSostenuta { get; set; }
        /// <summary>
        /// The decimal companions play no part in grouping; only the int amounts are summed.
        /// </summary>
        public decimal SpesaSostenutaDecimal { get; set; }
        public int AmmontareCreditoCedutoOScontatoBeneficiario { get; set; }
        public decimal AmmontareCreditoCedutoOScontatoBeneficiarioDecimal { get; set; }
        public string CodiceFiscaleCessionarioOFornitoreSconto { get; set; }
        public DateTime DataEsercizioOpzione { get; set; }
        public TipologiaCessionario TipologiaCessionario { get; set; }
        public CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali DatiCatastali { get; set; }
    }

    /// <summary>
    /// Output row built by GetCessionari, one per pair of cessionario and beneficiary fiscal codes
    /// within a unit.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2024Cessionario
    {
        public string CodiceFiscaleCessionarioOFornitoreSconto { get; set; }
        public DateTime DataEsercizioOpzione { get; set; }
        public int AmmontareCreditoCedutoOScontatoCessionario { get; set; }
        public TipologiaCessionario TipologiaCessionario { get; set; }
        /// <summary>
        /// Writes the enum's underlying integer as text; a member whose value is 3 gives "3",
        /// whatever its name.
        /// </summary>
        public string TipologiaCessionarioString { get => $"{(int)TipologiaCessionario}"; }

        public string CodiceFiscaleCondominoBeneficiario { get; set; }
    }

    /// <summary>
    /// Every property here, including CodiceUnita, which the header's building data lacks, goes
    /// into the serialized key. Two units differ when any field differs, even only by letter case
    /// or whitespace.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali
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
        /// would read the property, which would serialize again without end. The string follows the
        /// property declaration order, so adding, removing or reordering properties changes every
        /// key.
        /// </summary>
        [JsonIgnore]
        public string DatiCatastaliSerialized => JsonConvert.SerializeObject(this ?? new CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali());
    }

    /// <summary>
    /// Output container for one cadastral unit, holding the merged beneficiary and cessionario rows
    /// produced by GetUnitaImmobiliari.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2024UnitaImmobiliare
    {
        public CessioneCreditoRiqualificazioneEnergetica2024UnitaImmobiliare()
        {
            DatiCatastali = new CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali();
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2024Beneficiario>();
            Cessionari = new List<CessioneCreditoRiqualificazioneEnergetica2024Cessionario>();
        }

        /// <summary>
        /// Stores the given DatiCatastali reference and starts with empty lists, so AddRange can be
        /// called straight away.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2024UnitaImmobiliare(CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali datiCatastali)
        {
            DatiCatastali = datiCatastali;
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2024Beneficiario>();
            Cessionari = new List<CessioneCreditoRiqualificazioneEnergetica2024Cessionario>();
        }
        public CessioneCreditoRiqualificazioneEnergetica2024DatiCatastali DatiCatastali { get; set; }

        public List<CessioneCreditoRiqualificazioneEnergetica2024Beneficiario> Beneficiari { get; set; }
        public List<CessioneCreditoRiqualificazioneEnergetica2024Cessionario> Cessionari { get; set; }
    }
}
