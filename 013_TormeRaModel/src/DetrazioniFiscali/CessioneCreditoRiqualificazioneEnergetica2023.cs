/*
 * Assembles one record for a condominium's credit transfer or discount communication. It copies
 * condominium and cadastral data from an AnnoDetrazione, plus the dialog model's values when given
 * one, and exposes flags as fixed text or numeric codes. A caller fills Beneficiari with one row
 * per beneficiary, each carrying its own cadastral data. GetUnitaImmobiliari then groups those
 * rows into units by the serialized cadastral data. Each unit receives beneficiary totals, keyed
 * by tax code and option type, and transferee totals, keyed by transferee and beneficiary tax
 * codes. Beneficiari must be non-null and filled before that call, because every grouping step
 * reads it again.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Condomini;
using TormeRa.Model.DetrazioniFiscali.CessioneCredito;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// Neither constructor sets TipologiaInterventoDetrazione, InterventoSuperbonus,
    /// ImportoComplessivaSpesaSostenuta, ContributoSottoFormaDiSconto, CessioneCreditoImposta,
    /// TotaleImportoCedutoOScontato or CreditoCedutoRateResidue, so they keep their type defaults
    /// until a caller assigns them.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2023 : ICessioneCreditoRiqualificazioneEnergetica, INomeFileDetrazioneFiscale
    {
        /// <summary>
        /// Both other constructors chain here, so Beneficiari always starts as an empty list. The
        /// Where calls in GetBeneficiari and GetCessionari would throw on a null list.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2023()
        {
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2023Beneficiario>();
        }

        /// <summary>
        /// Takes only identity and cadastral fields from annoDetrazione.Pratica.Condominio. Reading
        /// that chain throws NullReferenceException if Pratica or Condominio is null.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2023(AnnoDetrazione annoDetrazione) : this()
        {
            AnnoDetrazioneId = annoDetrazione.Id;
            var condominio = annoDetrazione.Pratica.Condominio;
            CondominioDenominazione = condominio.Denominazione;
            CodiceFiscaleCondominio = condominio.CodiceFiscale;
            // A null CondominioMinimo on the condominium becomes false, so CondominioMinimoString
            // gives "" and CondominioMinimoTracciato gives 2.
            CondominioMinimo = condominio.CondominioMinimo ?? default;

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
        /// Sets the same condominium and cadastral fields as the single-argument constructor, then
        /// adds every value taken from the dialog model. It does not call that constructor, so a
        /// field added to one must also be added to the other.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2023(AnnoDetrazione annoDetrazione, RiqualificazioneEnergeticaDialogModel model) : this()
        {
            TipologiaInvio = model.TipologiaInvio;
            ProtocolloTelematicoIdentificativo = model.ProtocolloTelematicoIdentificativo;
            ProtocolloTelematicoProgressivo = model.ProtocolloTelematicoProgressivo;
            EdiliziaLibera = model.EdiliziaLibera;
            AnnoDetrazioneId = annoDetrazione.Id;
            TipologiaFornitore = model.TipologiaFornitore;

            var condominio = annoDetrazione.Pratica.Condominio;
            CondominioDenominazione = condominio.Denominazione;
            CodiceFiscaleCondominio = condominio.CodiceFiscale;
            CondominioMinimo = condominio.CondominioMinimo ?? default;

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
            // Assigns the model's list reference itself, so later changes to that list through
            // either object are seen by both.
            ProtocolliPrimaComunicazione = model.ProtocolliPrimaTrasmissione;
            PrimoAnnoSostenimentoSpesa = model.PrimoAnnoSostenimentoSpesa;
            
            CodiceComune = condominio.CodiceComune;
            TipologiaImmobile = condominio.TipoCatasto;
            SezioneUrbanaComuneCatastale = condominio.DocumentoCatastale;
            Foglio = condominio.Foglio;
            ParticellaA = condominio.ParticellaA;
            ParticellaB = condominio.ParticellaB;
            Subalterno = condominio.Subalterno;

            NumeroRateResidue = model.NumeroRateResidue;
        }

        public Guid AnnoDetrazioneId { get; set; }
        public string CondominioDenominazione { get; set; }


        public string TipologiaFornitore { get; set; }

        public int TipologiaInvio { get; set; }

        /// <summary>
        /// Only TipologiaInvio 2 yields "1"; every other value, including an unset 0, yields "0".
        /// </summary>
        public string AnnullamentoFlag => TipologiaInvio == 2 ? "1" : "0";

        public string ProtocolloTelematicoIdentificativo { get; set; }

        public int ProtocolloTelematicoProgressivo { get; set; }

        public string CodiceFiscaleCondominio { get; set; }

        public bool CondominioMinimo { get; set; }

        /// <summary>
        /// One flag has two output encodings: true gives "X" here and 1 below, while false gives ""
        /// here and 2 below.
        /// </summary>
        public string CondominioMinimoString => CondominioMinimo ? "X" : "";

        public int CondominioMinimoTracciato => CondominioMinimo ? 1 : 2;

        public string CodiceFiscaleAmministratoreOIncaricato { get; set; }
        public string EMailAmministratoreOIncaricato { get; set; }
        public string FirmaAmministratoreOIncaricato { get; set; }
        /// <summary>
        /// A signature that is null, empty or only whitespace counts as absent ("0"); any other
        /// text gives "1". The same rule holds for the other two signature strings below.
        /// </summary>
        public string FirmaAmministratoreOIncaricatoString => string.IsNullOrWhiteSpace(FirmaAmministratoreOIncaricato) ? "0" : "1";

        public string CodiceFiscaleIncaricato { get; set; }

        public DateTime DataImpegno { get; set; }

        public string FirmaIncaricato { get; set; }

        public string FirmaIncaricatoString => string.IsNullOrWhiteSpace(FirmaIncaricato) ? "0" : "1";

        public string CodiceFiscaleResponsabileCAF { get; set; }

        public string CodiceFiscaleCAF { get; set; }

        public string CodiceFiscaleProfessionista { get; set; }

        public string FirmaResponsabileCAFOProfessionista { get; set; }

        public string FirmaResponsabileCAFOProfessionistaString => string.IsNullOrWhiteSpace(FirmaResponsabileCAFOProfessionista) ? "0" : "1";

        public string CodiceIdentificativoENEA { get; set; }

        public bool PolizzaAssicurativa { get; set; }

        public string PolizzaAssicurativaString => PolizzaAssicurativa ? "X" : "";

        public string CodiceIdentificativoAsseverazione { get; set; }

        public string CodiceFiscaleProfessionistaAsseverazioneRischioSismico { get; set; }

        public bool PolizzaAssicurativaRischioSismico { get; set; }

        public string PolizzaAssicurativaRischioSismicoString => PolizzaAssicurativaRischioSismico ? "X" : "";

        public TipologiaInterventoDetrazione TipologiaInterventoDetrazione { get; set; }

        /// <summary>
        /// The text comes from the GetDescrizioneXml extension applied to the current enum value,
        /// which defaults to the enum's zero value when nothing assigns it.
        /// </summary>
        public string TipologiaInterventoDetrazioneString => TipologiaInterventoDetrazione.GetDescrizioneXml();

        public bool InterventoSuperbonus { get; set; }
        public string InterventoSuperbonusString => InterventoSuperbonus ? "X" : "";

        public bool ImmobileConRestrizioniEdilizie { get; set; }
        public string ImmobileConRestrizioniEdilizieString => ImmobileConRestrizioniEdilizie ? "X" : "";

        public int NumeroUnitaPresentiNelCondominio { get; set; }

        public int ImportoComplessivaSpesaSostenuta { get; set; }

        public int AnnoSostenimentoSpesa { get; set; }

        public int? Periodo2020 { get; set; }

        public bool StatoAvanzamentoLavori { get; set; }

        public int NumeroSal { get; set; }
        /// <summary>
        /// Returns NumeroSal, not StatoAvanzamentoLavori, so the output is the progress number
        /// itself, for example 2 when NumeroSal is 2.
        /// </summary>
        public int StatoAvanzamentoLavoriTracciato => NumeroSal;

        public string ProtocolloTelematicoTrasmissionePrimaComunicazione { get; set; }

        public string ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo { get; set; }

        public List<RiqualificazioneEnergeticaProtocolliDialogModel> ProtocolliPrimaComunicazione { get; set; }

        public int PrimoAnnoSostenimentoSpesa { get; set; }

        public bool EdiliziaLibera { get; set; }

        public string EdiliziaLiberaString => EdiliziaLibera ? "1" : "0";
        /// <summary>
        /// Always an empty string, regardless of the cadastral fields.
        /// </summary>
        public string IdentificativoImmobile => "";

        public string CodiceComune { get; set; }
        public string TipologiaImmobile { get; set; }
        public string SezioneUrbanaComuneCatastale { get; set; }
        public string Foglio { get; set; }
        public string ParticellaA { get; set; }
        public string ParticellaB { get; set; }
        public string Subalterno { get; set; }
        public string IdentificativoSoggettoBeneficiario => "";

        public bool ContributoSottoFormaDiSconto { get; set; }
        public string ContributoSottoFormaDiScontoString => ContributoSottoFormaDiSconto ? "X" : "";

        public bool CessioneCreditoImposta { get; set; }
        public string CessioneCreditoImpostaString => CessioneCreditoImposta ? "X" : "";

        public int TotaleImportoCedutoOScontato { get; set; }

        public int CreditoCedutoRateResidue { get; set; }

        public int NumeroRateResidue { get; set; }
        /// <summary>
        /// Evaluated on every read from the machine's current local date, as two-digit day,
        /// two-digit month and four-digit year. Day 5 of month 3 gives "0503" followed by the year,
        /// so two reads on either side of midnight differ.
        /// </summary>
        public string TerminePresentazioneComunicazione => DateTime.Today.ToString("ddMMyyyy");

        public List<CessioneCreditoRiqualificazioneEnergetica2023Beneficiario> Beneficiari { get; set; }

        /// <summary>
        /// Gathers the rows whose cadastral key equals datiCatastaliSerialized and merges them by
        /// tax code plus TipologiaOpzione, summing the int amounts. For example, two rows for the
        /// same code and option with SpesaSostenuta 100 and 50 become one record with 150. Rows
        /// with a different option stay separate. The decimal companions are not copied or summed.
        /// Each merged record gets a fresh empty DatiCatastali from the parameterless constructor.
        /// </summary>
        private List<CessioneCreditoRiqualificazioneEnergetica2023Beneficiario> GetBeneficiari(string datiCatastaliSerialized)
        {
            var result = new List<CessioneCreditoRiqualificazioneEnergetica2023Beneficiario>();
            // A row whose DatiCatastali is null yields a null key through ?. and so matches only
            // when datiCatastaliSerialized is null.
            foreach (var beneficiario in Beneficiari.Where(x => x.DatiCatastali?.DatiCatastaliSerialized == datiCatastaliSerialized))
            {
                // FirstOrDefault scans the records built so far, so merging costs time
                // proportional to the number of records for each row.
                var record = result.FirstOrDefault(x => x.CodiceFiscaleCondominoBeneficiario == beneficiario.CodiceFiscaleCondominoBeneficiario && x.TipologiaOpzione == beneficiario.TipologiaOpzione);
                if (record == null)
                {
                    record = new CessioneCreditoRiqualificazioneEnergetica2023Beneficiario()
                    {
                        CodiceFiscaleCondominoBeneficiario = beneficiario.CodiceFiscaleCondominoBeneficiario,
                        TipologiaOpzione = beneficiario.TipologiaOpzione,
                        SpesaSostenuta = 0,
                        AmmontareCreditoCedutoOScontatoBeneficiario = 0
                    };
                    result.Add(record);
                }
                record.SpesaSostenuta += beneficiario.SpesaSostenuta;
                record.AmmontareCreditoCedutoOScontatoBeneficiario += beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario;
            }
            return result;
        }

        /// <summary>
        /// Merges the same filtered rows by transferee tax code plus beneficiary tax code, summing
        /// each row's AmmontareCreditoCedutoOScontatoBeneficiario into the transferee total.
        /// DataEsercizioOpzione and TipologiaCessionario come from the first row of each pair.
        /// Later rows with a different date or type are added under the first one's values.
        /// </summary>
        private List<CessioneCreditoRiqualificazioneEnergetica2023Cessionario> GetCessionari(string datiCatastaliSerialized)
        {
            var result = new List<CessioneCreditoRiqualificazioneEnergetica2023Cessionario>();
            foreach (var beneficiario in Beneficiari.Where(x => x.DatiCatastali?.DatiCatastaliSerialized == datiCatastaliSerialized))
            {
                var record = result.FirstOrDefault(x => x.CodiceFiscaleCessionarioOFornitoreSconto == beneficiario.CodiceFiscaleCessionarioOFornitoreSconto && x.CodiceFiscaleCondominoBeneficiario == beneficiario.CodiceFiscaleCondominoBeneficiario);
                if (record == null)
                {
                    record = new CessioneCreditoRiqualificazioneEnergetica2023Cessionario()
                    {
                        CodiceFiscaleCessionarioOFornitoreSconto = beneficiario.CodiceFiscaleCessionarioOFornitoreSconto,
                        DataEsercizioOpzione = beneficiario.DataEsercizioOpzione,
                        AmmontareCreditoCedutoOScontatoCessionario = 0,
                        TipologiaCessionario = beneficiario.TipologiaCessionario,
                        CodiceFiscaleCondominoBeneficiario = beneficiario.CodiceFiscaleCondominoBeneficiario
                    };
                    result.Add(record);
                }
                record.AmmontareCreditoCedutoOScontatoCessionario += beneficiario.AmmontareCreditoCedutoOScontatoBeneficiario;
            }
            return result;
        }

        /// <summary>
        /// Returns one unit per distinct cadastral key, in first-appearance order, each holding the
        /// outputs of GetBeneficiari and GetCessionari for that key. An empty Beneficiari gives an
        /// empty list.
        /// </summary>
        public List<CessioneCreditoRiqualificazioneEnergetica2023UnitaImmobiliare> GetUnitaImmobiliari()
        {
            // Units are keyed by the JSON form of their cadastral data, so two beneficiaries fall
            // in the same unit only when all eight fields, CodiceUnita included, match exactly.
            // Distinct keeps the order in which keys first appear among Beneficiari. Beneficiaries
            // whose DatiCatastali is null share a null key and end up in one unit.
            var datiCatastaliSerializedOrdered = Beneficiari?.Select(x => x.DatiCatastali)?.Select(x => x?.DatiCatastaliSerialized)?.Distinct();
            var result = new List<CessioneCreditoRiqualificazioneEnergetica2023UnitaImmobiliare>();
            foreach (var serialized in datiCatastaliSerializedOrdered)
            {
                // Each distinct serialized key is turned back into the cadastral data it was made
                // from, so every unit carries the exact field values its beneficiaries were
                // grouped by; a null key gives empty cadastral data.
                var unita = new CessioneCreditoRiqualificazioneEnergetica2023UnitaImmobiliare(serialized == null ? new CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali() : JsonConvert.DeserializeObject<CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali>(serialized));

                // Both helpers re-filter the whole Beneficiari list for each key, so the work
                // grows with units times rows.
                var beneficiari = GetBeneficiari(serialized);
                unita.Beneficiari.AddRange(beneficiari);

                var cessionari = GetCessionari(serialized);
                unita.Cessionari.AddRange(cessionari);

                result.Add(unita);
            }

            return result;
        }

    }

    /// <summary>
    /// One input row: a beneficiary, the amounts tied to one option, the transferee or discount
    /// supplier and the unit's cadastral data.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2023Beneficiario
    {
        /// <summary>
        /// This constructor gives a non-null but all-null DatiCatastali, whose key is the JSON of
        /// empty fields. A row given null through the other constructor has a null key instead, so
        /// the two end up in different units even though both carry no cadastral values.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2023Beneficiario()
        {
            DatiCatastali = new CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali();
        }

        public CessioneCreditoRiqualificazioneEnergetica2023Beneficiario(CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali datiCatastali)
        {
            DatiCatastali = datiCatastali;
        }

        /// <summary>
        /// Alias of CodiceFiscaleCondominoBeneficiario; it has no setter and no storage of its own.
        /// </summary>
        public string Identificativo => CodiceFiscaleCondominoBeneficiario;

        public string CodiceFiscaleCondominoBeneficiario { get; set; }

        public string TipologiaOpzione { get; set; }

        public int SpesaSostenuta { get; set; }

        /// <summary>
        /// Not read by the aggregation in GetBeneficiari, which sums only the int SpesaSostenuta.
        /// </summary>
        public decimal SpesaSostenutaDecimal { get; set; }

        public int AmmontareCreditoCedutoOScontatoBeneficiario { get; set; }

        /// <summary>
        /// Not read by the aggregation either; GetBeneficiari and GetCessionari sum only the int
        /// AmmontareCreditoCedutoOScontatoBeneficiario.
        /// </summary>
        public decimal AmmontareCreditoCedutoOScontatoBeneficiarioDecimal { get; set; }

        public string CodiceFiscaleCessionarioOFornitoreSconto { get; set; }

        public DateTime DataEsercizioOpzione { get; set; }

        public TipologiaCessionario TipologiaCessionario { get; set; }

        public CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali DatiCatastali { get; set; }
    }

    /// <summary>
    /// Output row built only by GetCessionari, holding one transferee's total for one beneficiary
    /// within one unit.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2023Cessionario
    {
        public CessioneCreditoRiqualificazioneEnergetica2023Cessionario() : base()
        {
        }

        public string CodiceFiscaleCessionarioOFornitoreSconto { get; set; }

        public DateTime DataEsercizioOpzione { get; set; }

        public int AmmontareCreditoCedutoOScontatoCessionario { get; set; }

        public TipologiaCessionario TipologiaCessionario { get; set; }

        /// <summary>
        /// Writes the enum's underlying integer as decimal text. A member whose value is 3 gives
        /// "3", not the member's name.
        /// </summary>
        public string TipologiaCessionarioString => $"{(int)TipologiaCessionario}";

        public string CodiceFiscaleCondominoBeneficiario { get; set; }
    }

    /// <summary>
    /// The eight string fields are the grouping key for units. Two rows share a unit only when
    /// every field, null versus empty string included, produces identical JSON.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali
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
        /// JsonIgnore keeps this property out of its own serialization. Without it, SerializeObject
        /// would read this getter again and recurse without end. The key's field order follows the
        /// declaration order above, so equal values always give equal strings.
        /// </summary>
        [JsonIgnore]
        public string DatiCatastaliSerialized => JsonConvert.SerializeObject(this ?? new CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali());
    }

    /// <summary>
    /// Output unit: one cadastral identity plus its merged beneficiary and transferee rows.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2023UnitaImmobiliare
    {
        public CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali DatiCatastali { get; set; }
        public List<CessioneCreditoRiqualificazioneEnergetica2023Beneficiario> Beneficiari { get; set; }
        public List<CessioneCreditoRiqualificazioneEnergetica2023Cessionario> Cessionari { get; set; }

        public CessioneCreditoRiqualificazioneEnergetica2023UnitaImmobiliare()
        {
            DatiCatastali = new CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali();
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2023Beneficiario>();
            Cessionari = new List<CessioneCreditoRiqualificazioneEnergetica2023Cessionario>();
        }

        /// <summary>
        /// Stores the given cadastral object as is. GetUnitaImmobiliari passes either a freshly
        /// deserialized object or a new empty one, so units never share it with the input rows.
        /// </summary>
        public CessioneCreditoRiqualificazioneEnergetica2023UnitaImmobiliare(CessioneCreditoRiqualificazioneEnergetica2023DatiCatastali datiCatastali)
        {
            DatiCatastali = datiCatastali;
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2023Beneficiario>();
            Cessionari = new List<CessioneCreditoRiqualificazioneEnergetica2023Cessionario>();
        }
    }

}
