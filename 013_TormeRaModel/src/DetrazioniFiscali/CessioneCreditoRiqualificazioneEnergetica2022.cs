/*
 * Holds the header fields of a credit-transfer communication for one condominium, plus a flat list
 * of beneficiary rows, and regroups those rows by cadastral unit. The constructors copy identity
 * and cadastral data from the condominium reached through the AnnoDetrazione. The fuller
 * constructor also copies sender, signature, certification and progress data from the dialog
 * model. Read-only companion properties turn booleans and codes into the text or numeric flags the
 * output format needs. Once Beneficiari is filled, GetUnitaImmobiliari groups the rows by
 * serialised cadastral data. It then merges each group into per-beneficiary and per-transferee
 * totals.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali.CessioneCredito;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// Most derived properties are recomputed on every read, so changing a backing field is enough
    /// to change the output.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2022 : ICessioneCreditoRiqualificazioneEnergetica, INomeFileDetrazioneFiscale
    {
        /// <summary>
        /// Leaves every field at its default, with only Beneficiari set to an empty list. The
        /// caller must fill the rest.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2022()
        {
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario>();
        }

        /// <summary>
        /// Reads annoDetrazione.Pratica.Condominio without null checks, so a missing link throws
        /// NullReferenceException. Only identity and cadastral fields are copied; sender and
        /// signature data stay at their defaults.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2022(AnnoDetrazione annoDetrazione)
        {
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario>();

            AnnoDetrazioneId = annoDetrazione.Id;
            Condominio cond = annoDetrazione.Pratica.Condominio;
            CondominioDenominazione = cond.Denominazione;
            CodiceFiscaleCondominio = cond.CodiceFiscale;
            CondominioMinimo = cond.CondominioMinimo ?? false;
            NumeroUnitaPresentiNelCondominio = cond.NumeroUnitaEffettive;
            CodiceComune = cond.CodiceComune;
            TipologiaImmobile = cond.TipoCatasto;
            SezioneUrbanaComuneCatastale = cond.DocumentoCatastale;
            Foglio = cond.Foglio;
            ParticellaA = cond.ParticellaA;
            ParticellaB = cond.ParticellaB;
            Subalterno = cond.Subalterno;
        }

        /// <summary>
        /// Takes cadastral and identity data from the condominium and everything else from the
        /// dialog model. Amounts, option flags, TipologiaInterventoDetrazione and
        /// InterventoSuperbonus are not set here and must be assigned by the caller.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2022(AnnoDetrazione annoDetrazione, RiqualificazioneEnergeticaDialogModel model)
        {
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario>();

            TipologiaInvio = model.TipologiaInvio;
            ProtocolloTelematicoIdentificativo = model.ProtocolloTelematicoIdentificativo;
            ProtocolloTelematicoProgressivo = model.ProtocolloTelematicoProgressivo;
            EdiliziaLibera = model.EdiliziaLibera;
            AnnoDetrazioneId = annoDetrazione.Id;
            TipologiaFornitore = model.TipologiaFornitore;

            Condominio cond = annoDetrazione.Pratica.Condominio;
            CondominioDenominazione = cond.Denominazione;
            CodiceFiscaleCondominio = cond.CodiceFiscale;
            CondominioMinimo = cond.CondominioMinimo ?? false;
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
            NumeroUnitaPresentiNelCondominio = cond.NumeroUnitaEffettive;
            AnnoSostenimentoSpesa = model.AnnoSostenimentoSpesa;
            Periodo2020 = model.Periodo2020;
            StatoAvanzamentoLavori = model.StatoAvanzamentoLavori;
            NumeroSal = model.NumeroSal;
            ProtocolloTelematicoTrasmissionePrimaComunicazione = model.ProtocolloTelematicoTrasmissionePrimaComunicazione;
            ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo = model.ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo;
            // The model's list reference is assigned directly, so both objects share the same list
            // instance.
            ProtocolliPrimaComunicazione = model.ProtocolliPrimaTrasmissione;
            PrimoAnnoSostenimentoSpesa = model.PrimoAnnoSostenimentoSpesa;
            CodiceComune = cond.CodiceComune;
            TipologiaImmobile = cond.TipoCatasto;
            SezioneUrbanaComuneCatastale = cond.DocumentoCatastale;
            Foglio = cond.Foglio;
            ParticellaA = cond.ParticellaA;
            ParticellaB = cond.ParticellaB;
            Subalterno = cond.Subalterno;
            NumeroRateResidue = model.NumeroRateResidue;
        }

        public Guid AnnoDetrazioneId { get; set; }
        public string CondominioDenominazione { get; set; }
        public string TipologiaFornitore { get; set; }
        public int TipologiaInvio { get; set; }
        /// <summary>
        /// TipologiaInvio 2 gives "1"; any other value, including the default 0, gives "0".
        /// </summary>
        public string AnnullamentoFlag
        {
            get
            {
                if (TipologiaInvio == 2)
                    return "1";
                else
                    return "0";
            }
        }
        public string ProtocolloTelematicoIdentificativo { get; set; }
        public int ProtocolloTelematicoProgressivo { get; set; }
        public string CodiceFiscaleCondominio { get; set; }
        /// <summary>
        /// Filled from the condominium's nullable flag, with null treated as false.
        /// </summary>
        public bool CondominioMinimo { get; set; }
        /// <summary>
        /// True gives "X" and false gives an empty string. The other boolean String properties
        /// below follow the same pattern.
        /// </summary>
        public string CondominioMinimoString
        {
            get
            {
                if (CondominioMinimo)
                    return "X";
                else
                    return "";
            }
        }
        /// <summary>
        /// Numeric form of the same flag: 1 when true, 2 when false. A condominium whose flag was
        /// null therefore yields 2.
        /// </summary>
        public int CondominioMinimoTracciato
        {
            get
            {
                if (CondominioMinimo)
                    return 1;
                else
                    return 2;
            }
        }
        public string CodiceFiscaleAmministratoreOIncaricato { get; set; }
        public string EMailAmministratoreOIncaricato { get; set; }
        public string FirmaAmministratoreOIncaricato { get; set; }
        /// <summary>
        /// "0" when the signature text is null, empty or whitespace only, otherwise "1". The other
        /// Firma String properties follow the same rule.
        /// </summary>
        public string FirmaAmministratoreOIncaricatoString
        {
            get
            {
                if (string.IsNullOrWhiteSpace(FirmaAmministratoreOIncaricato))
                    return "0";
                else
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
                if (string.IsNullOrWhiteSpace(FirmaIncaricato))
                    return "0";
                else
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
                if (string.IsNullOrWhiteSpace(FirmaResponsabileCAFOProfessionista))
                    return "0";
                else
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
                else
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
                else
                    return "";
            }
        }
        public TipologiaInterventoDetrazione TipologiaInterventoDetrazione { get; set; }
        /// <summary>
        /// Recomputed on each read from the enum value through the GetDescrizioneXml extension.
        /// </summary>
        public string TipologiaInterventoDetrazioneString
        {
            get
            {
                return TipologiaInterventoDetrazione.GetDescrizioneXml();
            }
        }
        public bool InterventoSuperbonus { get; set; }
        public string InterventoSuperbonusString
        {
            get
            {
                if (InterventoSuperbonus)
                    return "X";
                else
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
                else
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
        /// Returns NumeroSal unchanged; the StatoAvanzamentoLavori boolean is not consulted.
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
        public bool EdiliziaLibera { get; set; }
        /// <summary>
        /// Numeric-text form, unlike the "X" flags: true gives "1", false gives "0".
        /// </summary>
        public string EdiliziaLiberaString
        {
            get
            {
                if (EdiliziaLibera)
                    return "1";
                else
                    return "0";
            }
        }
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
                if (ContributoSottoFormaDiSconto)
                    return "X";
                else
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
                else
                    return "";
            }
        }
        public int TotaleImportoCedutoOScontato { get; set; }
        public int CreditoCedutoRateResidue { get; set; }
        public int NumeroRateResidue { get; set; }
        /// <summary>
        /// Formats today's local date as two-digit day, two-digit month and four-digit year with no
        /// separators. The value therefore changes from one day to the next and is not stored.
        /// </summary>
        public string TerminePresentazioneComunicazione
        {
            get
            {
                return DateTime.Today.ToString("ddMMyyyy");
            }
        }
        /// <summary>
        /// Flat input rows; a beneficiary may appear several times with different transferees or
        /// options. Grouping happens only when GetUnitaImmobiliari reads this list.
        /// </summary>
        public List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario> Beneficiari { get; set; }

        /// <summary>
        /// Merges this unit's rows into one entry per beneficiary tax code and option type, summing
        /// SpesaSostenuta and AmmontareCreditoCedutoOScontatoBeneficiario. For example, rows (A,
        /// opt1, 100, 90) and (A, opt1, 50, 40) become (A, opt1, 150, 130).
        /// </summary>
        private List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario> GetBeneficiari(string datiCatastaliSerialized)
        {
            List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario> list = new List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario>();
            // A null key matches only rows whose DatiCatastali is null, because a non-null
            // DatiCatastali always serialises to a non-null string.
            foreach (CessioneCreditoRiqualificazioneEnergetica2022Beneficiario beneficiario in Beneficiari.Where(x => x.DatiCatastali?.DatiCatastaliSerialized == datiCatastaliSerialized))
            {
                // Linear search over the entries built so far, so the merge is quadratic in the
                // number of rows per unit.
                var newBeneficiario = list.FirstOrDefault(x => x.CodiceFiscaleCondominoBeneficiario == beneficiario.CodiceFiscaleCondominoBeneficiario &&
                    x.TipologiaOpzione == beneficiario.TipologiaOpzione);
                if (newBeneficiario == null)
                {
                    // The merged entry is built with the parameterless constructor. It gets a
                    // fresh empty DatiCatastali, and its decimal amounts, transferee fields and
                    // date are left at defaults.
                    newBeneficiario = new CessioneCreditoRiqualificazioneEnergetica2022Beneficiario
                    {
                        CodiceFiscaleCondominoBeneficiario = beneficiario.CodiceFiscaleCondominoBeneficiario,
                        TipologiaOpzione = beneficiario.TipologiaOpzione,
                        SpesaSostenuta = 0,
                        AmmontareCreditoCedutoOScontatoBeneficiario = 0
                    };
                    list.Add(newBeneficiario);
                }
                newBeneficiario.SpesaSostenuta += beneficiario.SpesaSostenuta;
                newBeneficiario.AmmontareCreditoCedutoOScontatoBeneficiario += beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario;
            }
            return list;
        }

        /// <summary>
        /// Merges this unit's rows into one entry per pair of transferee tax code and beneficiary
        /// tax code, summing the ceded amount. TipologiaOpzione is not part of the key, so rows
        /// with different options for the same pair are added together.
        /// </summary>
        private List<CessioneCreditoRiqualificazioneEnergetica2022Cessionario> GetCessionari(string datiCatastaliSerialized)
        {
            List<CessioneCreditoRiqualificazioneEnergetica2022Cessionario> list = new List<CessioneCreditoRiqualificazioneEnergetica2022Cessionario>();
            foreach (CessioneCreditoRiqualificazioneEnergetica2022Beneficiario beneficiario in Beneficiari.Where(x => x.DatiCatastali?.DatiCatastaliSerialized == datiCatastaliSerialized))
            {
                var newCessionario = list.FirstOrDefault(x => x.CodiceFiscaleCessionarioOFornitoreSconto == beneficiario.CodiceFiscaleCessionarioOFornitoreSconto &&
                    x.CodiceFiscaleCondominoBeneficiario == beneficiario.CodiceFiscaleCondominoBeneficiario);
                if (newCessionario == null)
                {
                    // DataEsercizioOpzione and TipologiaCessionario come from the first row of
                    // each pair. Later rows with other values only add their amount.
                    newCessionario = new CessioneCreditoRiqualificazioneEnergetica2022Cessionario
                    {
                        CodiceFiscaleCessionarioOFornitoreSconto = beneficiario.CodiceFiscaleCessionarioOFornitoreSconto,
                        DataEsercizioOpzione = beneficiario.DataEsercizioOpzione,
                        AmmontareCreditoCedutoOScontatoCessionario = 0,
                        TipologiaCessionario = beneficiario.TipologiaCessionario,
                        CodiceFiscaleCondominoBeneficiario = beneficiario.CodiceFiscaleCondominoBeneficiario
                    };
                    list.Add(newCessionario);
                }
                newCessionario.AmmontareCreditoCedutoOScontatoCessionario += beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario;
            }
            return list;
        }

        /// <summary>
        /// Builds one unit per distinct serialised DatiCatastali, in order of first appearance in
        /// Beneficiari. A row with an empty DatiCatastali object and a row with a null one get
        /// different keys and so land in separate units, even though both units end up with empty
        /// cadastral data.
        /// </summary>
        public List<CessioneCreditoRiqualificazioneEnergetica2022UnitaImmobiliare> GetUnitaImmobiliari()
        {
            List<CessioneCreditoRiqualificazioneEnergetica2022UnitaImmobiliare> unitaImmobiliari = new List<CessioneCreditoRiqualificazioneEnergetica2022UnitaImmobiliare>();
            // The null-conditional operators do not guard the loop: a null Beneficiari gives a
            // null sequence and foreach throws. Beneficiaries with null DatiCatastali share a
            // null key and end up in one unit.
            IEnumerable<string> datiCatastaliSerializedList = Beneficiari?.Select(x => x.DatiCatastali)?.Select(x => x?.DatiCatastaliSerialized)?.Distinct();
            foreach (var datiCatastaliSerialized in datiCatastaliSerializedList)
            {
                // The unit's DatiCatastali is a fresh deserialised copy, not the beneficiary's
                // instance, or an empty one for the null key.
                CessioneCreditoRiqualificazioneEnergetica2022UnitaImmobiliare item = new 
                    CessioneCreditoRiqualificazioneEnergetica2022UnitaImmobiliare(datiCatastaliSerialized == null ? new CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali() : JsonConvert.DeserializeObject<CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali>(datiCatastaliSerialized));
                // Both helpers rescan the whole Beneficiari list for each key.
                item.Beneficiari.AddRange(GetBeneficiari(datiCatastaliSerialized));
                item.Cessionari.AddRange(GetCessionari(datiCatastaliSerialized));
                unitaImmobiliari.Add(item);
            }
            return unitaImmobiliari;
        }
    }    
}
