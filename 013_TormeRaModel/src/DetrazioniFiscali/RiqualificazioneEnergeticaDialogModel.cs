/*
 * Plain data carrier made only of auto-properties, with no logic or validation, holding the values
 * entered for a submission. It groups transmission protocol data, signatory and tax-code strings,
 * spending years, instalment data and a list of earlier transmission protocols. Unset members keep
 * their language defaults: strings and the list stay null, numbers are 0, flags are false, so
 * callers must fill or check them before use.
 */
using System;
using System.Collections.Generic;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class RiqualificazioneEnergeticaDialogModel
    {
        public int TipologiaInvio { get; set; }
        public string ProtocolloTelematicoIdentificativo { get; set; }
        public int ProtocolloTelematicoProgressivo { get; set; }
        public string TipologiaFornitore { get; set; }
        public string CodiceEnea { get; set; }
        public bool PolizzaAssicurativa { get; set; }
        public string CFAmministratoreCondominio { get; set; }
        public string EmailAmministratoreCondominio { get; set; }
        public string FirmaAmministratoreOIncaricato { get; set; }
        public bool ImmobileRestrizioniEdilizie { get; set; }
        public int AnnoSostenimentoSpesa { get; set; }
        /// <summary>
        /// The only nullable number here, so null can mean not set, unlike the other ints, which
        /// default to 0.
        /// </summary>
        public int? Periodo2020 { get; set; }
        public bool StatoAvanzamentoLavori { get; set; }
        public int NumeroSal { get; set; }
        public string ProtocolloTelematicoTrasmissionePrimaComunicazione { get; set; }
        public string ProtocolloTelematicoTrasmissionePrimaComunicazioneProgressivo { get; set; }
        public int PrimoAnnoSostenimentoSpesa { get; set; }
        public decimal CreditoCedutoRateResidue { get; set; }
        public int NumeroRateResidue { get; set; }
        public string CodiceFiscaleIncaricato { get; set; }
        /// <summary>
        /// Left unset, this holds DateTime.MinValue, not a null.
        /// </summary>
        public DateTime DataImpegno { get; set; }
        public string FirmaIncaricato { get; set; }
        public string CodiceFiscaleCAF { get; set; }
        public string CodiceFiscaleResponsabileCAF { get; set; }
        public string CodiceFiscaleProfessionista { get; set; }
        public string FirmaResponsabileCAFOProfessionista { get; set; }
        public string CodiceRischioSismico { get; set; }
        public string CFProfessionistaRischioSismico { get; set; }
        public bool PolizzaAssicurativaRischioSismico { get; set; }
        /// <summary>
        /// Not initialized here, so it is null until a caller assigns a list.
        /// </summary>
        public List<RiqualificazioneEnergeticaProtocolliDialogModel> ProtocolliPrimaTrasmissione { get; set; }
        public bool EdiliziaLibera { get; set; }
    }
}
