/*
 * Builds the rows of an account statement from a payment, a movement or a deposit, plus balance
 * rows that carry only a date or nothing at all. A payment fills the Dare column and a deposit
 * fills Avere, while a movement copies both, and SaldoRiga nets each row as Avere minus Dare. Each
 * source constructor copies the reconciliation state only when infoRiconciliazione is true.
 * Payments and deposits also collect their managements into _ElencoRipartizioni and, with
 * includeDetail, a sorted bullet list into Dettaglio. Ordinamento and Saldo are left for the
 * caller to set.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Spese;
using System.Linq;
using TormeRa.Common.Extensions;

namespace TormeRa.Model.Condomini.Fondi
{
    /// <summary>
    /// Holds a credit total, a debit total and the code they refer to.
    /// </summary>
    public struct Saldo
    {
        public decimal SaldoAvere { get; set; }
        public decimal SaldoDare { get; set; }
        public string CodiceRiferimento { get; set; }
    }

    public class RigaEstrattoconto
    {

        public RigaEstrattoconto(Pagamento p, bool infoRiconciliazione, bool includeDetail = false)
        {
            DataRiferimento = p.DataPagamento;
            Dare = p.Importo;
            Avere = 0;
            TipoRiga = TipoRigaEstrattoconto.Pagamento;
            Id = p.Id;
            if (infoRiconciliazione)
            {
                StatoRiconciliazione = p.StatoRiconciliazioneEsteso;
            }

            this.Descrizione = p.GetDescrizioneAutomatica();

            var dettaglioList = new List<Tuple<PagamentoSpesa, string>>();
            
            // Payment-expense links with no expense add nothing to the list of managements and
            // nothing to the detail.
            foreach (var spesaPagamento in p.PagamentiSpesa)
            {
                // Managements are collected only when the payment-expense has an expense set.
                if (spesaPagamento.Spesa != null)
                foreach (var rip in spesaPagamento.Spesa.SpeseGestione)
                {
                    // The list starts as a single space on the first management found, so it stays
                    // null when no expense has any managements.
                    if (_ElencoRipartizioni == null)
                    {
                        _ElencoRipartizioni = " ";
                    }

                    // Duplicates are skipped by a text search on the list built so far; each new
                    // management is followed by a newline.
                    if (!_ElencoRipartizioni.Contains(rip.Gestione.ToString()))
                    {
                        _ElencoRipartizioni += rip.Gestione.ToString() + "\n";
                    }
                }

                if (includeDetail && spesaPagamento.Spesa != null)
                {
                    // The amount uses the custom format "0.00 €", so 12.5 becomes "12.50 €" with
                    // the current culture's decimal separator.
                    var str = $"• {spesaPagamento.Spesa.InfoRiferimentoSpesa} - {spesaPagamento.Importo:0.00 €}";
                    dettaglioList.Add(new Tuple<PagamentoSpesa, string>(spesaPagamento, str));
                }
            }

            if (includeDetail && dettaglioList.Any())
            {
                // Lines are ordered by each expense's reference date and joined with newlines;
                // Dettaglio stays null when detail is off or no expense is linked.
                Dettaglio = dettaglioList.OrderBy(t => t.Item1.Spesa.InfoDataRiferimento).Select(t => t.Item2).Join("\n");
            }
        }

        /// <summary>
        /// A movement keeps its own Dare and Avere, so one row can carry both columns.
        /// </summary>
        public RigaEstrattoconto(Movimenti.Movimento m, bool infoRiconciliazione)
        {
            Avere = m.Avere;
            Dare = m.Dare;
            DataRiferimento = m.Data;
            Descrizione = m.Descrizione;
            TipoRiga = TipoRigaEstrattoconto.Movimento;
            Id = m.Id;
            if (infoRiconciliazione)
            {
                StatoRiconciliazione = m.StatoRiconciliazioneEsteso;
            }
        }

        /// <summary>
        /// The deposit's total amount goes to Avere, and the description names who paid and the
        /// subject's name.
        /// </summary>
        public RigaEstrattoconto(Gestioni.Versamenti.Versamento v, bool infoRiconciliazione, bool includeDetail = false)
        {
            Avere = v.ImportoComplessivo;
            Dare = 0;
            DataRiferimento = v.DataContabile;
            Descrizione = $"Versamento effettuato da {v.EffettuatoDa} ({v.Soggetto.Denominazione})";
            TipoRiga = TipoRigaEstrattoconto.Versamento;
            Id = v.Id;
            var dettaglioList = new List<Tuple<DateTime, string>>();
            if (infoRiconciliazione)
            {
                StatoRiconciliazione = v.StatoRiconciliazioneEsteso;
            }

            foreach (var rip in v.Ripartizioni)
            {
                if (_ElencoRipartizioni == null)
                {
                    _ElencoRipartizioni = " ";
                }

                if (rip.Rata != null)
                {
                    // Deposit managements are separated by " - ", unlike the newline used for
                    // payments.
                    if (!_ElencoRipartizioni.Contains(rip.Rata.Intestatario.Gestione.ToString()))
                    {
                        _ElencoRipartizioni += rip.Rata.Intestatario.Gestione + " - ";
                    }
                }
                else
                {
                    _ElencoRipartizioni = " ";
                }

                if (includeDetail && rip.Rata != null)
                {
                    var str = $"• {rip.Rata.Intestatario.Gestione.Descrizione} - {rip.Rata.Descrizione} - {rip.Rata.Intestatario.CodiceUnitaInGestione} - {rip.Importo:0.00 €}";
                    dettaglioList.Add(new Tuple<DateTime, string>(rip.Rata.DataScadenza, str));
                }
            }

            if (includeDetail && dettaglioList.Any())
            {
                Dettaglio = dettaglioList.OrderBy(t => t.Item1).Select(t => t.Item2).Join("\n");
            }
        }

        /// <summary>
        /// An automatic monthly balance row has only a date; its amounts stay zero and its Id is
        /// Guid.Empty, so it cannot be matched to any source record.
        /// </summary>
        public RigaEstrattoconto(DateTime data)
        {
            TipoRiga = TipoRigaEstrattoconto.SaldoMensileAutomatico;
            DataRiferimento = data;
            Id = Guid.Empty;
        }

        /// <summary>
        /// A plain balance row has no date and no source record.
        /// </summary>
        public RigaEstrattoconto()
        {
            TipoRiga = TipoRigaEstrattoconto.Saldo;
            Id = Guid.Empty;
        }

        public int Ordinamento { get; set; }
        public DateTime DataRiferimento { get; set; }
        public string Descrizione { get; set; }
        public decimal Dare { get; set; }
        public decimal Avere { get; set; }
        public decimal Saldo { get; set; }

        public TipoRigaEstrattoconto TipoRiga { get; private set; }

        public Guid Id { get; private set; }

        public StatoRiconciliazioneEsteso StatoRiconciliazione { get; set; }
        public String _ElencoRipartizioni { get; set; }
        public String Dettaglio { get; set; }

        /// <summary>
        /// With Avere 0 and Dare 150, SaldoRiga is -150.
        /// </summary>
        public decimal SaldoRiga => Avere - Dare;

    }
}
