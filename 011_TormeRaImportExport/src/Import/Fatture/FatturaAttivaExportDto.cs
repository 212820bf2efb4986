/*
 * Carries the values for one outgoing invoice export as a flat record: transmission fields, two
 * groups of party identity and address fields (CP_ and CC_), general document data, withholding
 * and pension-fund amounts, one VAT summary and the payment amount. Body lines go in a list of
 * DettaglioLineeFattura. Neither class has logic. Country, fiscal regime and currency fields start
 * with fixed defaults, and every other field is left for the caller to fill.
 */
using System;
using System.Collections.Generic;

namespace TormeRa.ImportExport.Import.Fatture
{
    public class FatturaAttivaExportDto
    {
        public string DT_IdPaese { get; set; } = "IT";
        public string DT_IdCodice { get; set; }
        public string DT_ProgressivoInvio { get; set; }
        public string DT_FormatoTrasmissione { get; set; }
        public string DT_CodiceDestinatario { get; set; }
        public string DT_PECDestinatario { get; set; }
        public string CP_DA_IdPaese { get; set; } = "IT";
        public string CP_DA_IdCodice { get; set; }
        public string CP_DA_Denominazione { get; set; }
        public string CP_DA_RegimeFiscale { get; set; } = "RF01";
        public string CP_S_Indirizzo { get; set; }
        public string CP_S_CAP { get; set; }
        public string CP_S_Comune { get; set; }
        public string CP_S_Provincia { get; set; }
        public string CP_S_Nazione { get; set; }
        public string CC_DA_CodiceFiscale { get; set; }
        public string CC_DA_PartitaIva { get; set; }
        public string CC_DA_Denominazione { get; set; }
        public string CC_S_Indirizzo { get; set; }
        public string CC_S_CAP { get; set; }
        public string CC_S_Civico { get; set; }
        public string CC_S_Comune { get; set; }
        public string CC_S_Provincia { get; set; }
        public string CC_S_Nazione { get; set; }
        public string DGD_TipoDocumento { get; set; }
        public string DGD_Divisa { get; set; } = "EUR";
        public string DGD_TipoCassa { get; set; }
        public string DGD_TipoRitenuta { get; set; }
        public string DGD_ModalitaPagamento { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so it holds DateTime.MinValue until it is assigned.
        /// </summary>
        public DateTime DGD_DataEmissione { get; set; }
        public string DGD_Numero { get; set; }
        public string DGD_Causale { get; set; }
        public decimal DGD_AliquotaRitenuta { get; set; }
        public decimal DGD_ImportoRitenuta { get; set; }
        public decimal DGD_AliquotaCassaPrevidenziale { get; set; }
        public decimal DGD_ImportoContributoCassaPrevidenziale { get; set; }
        public decimal DGD_AliquotaIVACassaPrevidenziale { get; set; }
        /// <summary>
        /// Not initialized here, so it stays null until a list is assigned and must be set before
        /// anything iterates it.
        /// </summary>
        public List<DettaglioLineeFattura> ListaDettaglioFatture { get; set; }
        public decimal DR_AliquotaIva { get; set; }
        public decimal DR_ImponibileImporto { get; set; }
        public decimal DR_Imposta { get; set; }
        public decimal DR_EsigibileIva { get; set; }
        public decimal DP_ImportoPagamento { get; set; }
    }

    /// <summary>
    /// One body line of the invoice. Nothing here computes PrezzoTotale from Quantita and
    /// PrezzoUnitario, so whoever fills the line must keep them consistent.
    /// </summary>
    public class DettaglioLineeFattura
    {
        public string Descrizione { get; set; }
        public decimal Quantita { get; set; }
        public decimal PrezzoUnitario { get; set; }
        public decimal PrezzoTotale { get; set; }
        public decimal AliquotaIva { get; set; }
        /// <summary>
        /// Only a flag: no withholding amount is stored per line.
        /// </summary>
        public bool RitenutaPresente { get; set; }
    }
}
