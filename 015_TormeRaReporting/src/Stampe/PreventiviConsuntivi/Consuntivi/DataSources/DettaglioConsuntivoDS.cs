using System;
using System.Collections.Generic;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    /// <summary>
    /// Data of the detailed final statement: ledgers (shared and individually charged), their
    /// groups, accounts and expense rows, built from the Consuntivo with the same rules as the
    /// per-table statement.
    /// </summary>
    public class DettaglioConsuntivoDS : DettaglioConsuntivoTABELLADS
    {
        public DettaglioConsuntivoDS(Consuntivo consuntivo, DettaglioConsuntivoPrintConfig config, IDettaglioConsuntivoReport report, bool Tabella = false)
            : base(consuntivo, config, report, Tabella)
        {
        }
    }

    /// <summary>A ledger of the detailed statement with its total and its groups of accounts.</summary>
    public class MastroDettaglioConsuntivoDS
    {
        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public int Ordinamento { get; set; }
        public decimal Totale { get; set; }
        public List<GruppoDettaglioConsuntivoDS> Gruppi { get; set; } = new List<GruppoDettaglioConsuntivoDS>();
    }

    /// <summary>Accounts of a ledger sharing one grouping description (empty when ungrouped).</summary>
    public class GruppoDettaglioConsuntivoDS
    {
        public string Raggruppamento { get; set; }
        public int Ordinamento { get; set; }
        public List<ContoDettaglioConsuntivoDS> Conti { get; set; } = new List<ContoDettaglioConsuntivoDS>();
    }

    /// <summary>An account with its total and, when itemised, its expense rows.</summary>
    public class ContoDettaglioConsuntivoDS
    {
        public int Ordinamento { get; set; }
        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public decimal Totale { get; set; }
        public bool EscludiFornitore { get; set; }
        public List<RigaDettaglioConsuntivoDS> Righe { get; set; } = new List<RigaDettaglioConsuntivoDS>();
    }

    /// <summary>One expense of an account; ExtendedLayout marks rows printed on the wide layout.</summary>
    public class RigaDettaglioConsuntivoDS
    {
        public int Ordinamento { get; set; }
        public DateTime DataDocumento { get; set; }
        public DateTime? DataPagamento { get; set; }
        public string DataPagamentoRitenuta { get; set; }
        public Model.Fatture.Fattura Fattura { get; set; }
        public string NumeroFattura { get; set; }
        public string Fornitore { get; set; }
        public string Riferimento { get; set; }
        public string Descrizione { get; set; }
        public decimal Importo { get; set; }
        public bool ExtendedLayout { get; set; }
        public string Intestatario { get; set; }
        public string CodiceUnita { get; set; }
    }
}
