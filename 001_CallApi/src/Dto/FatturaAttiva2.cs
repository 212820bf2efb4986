/*
 * Holds invoice data with its list of payment due entries, each with its own amount and optional
 * collection date.
 */
using System;
using System.Collections.Generic;

namespace CallApi.Dto
{
    public class FatturaAttivaDto
    {
        public Guid Id { get; set; }
        public  DateTime DataEmissione { get; set; }
        /// <summary>
        /// Nullable and separate from each instalment's DataIncasso; nothing here keeps the two in
        /// step.
        /// </summary>
        public DateTime? DataIncasso { get; set; }
        public string RagioneSocialeCliente { get; set; }
        public string NumeroFattura { get; set; }
        public decimal ImportoNetto { get; set; }
        public decimal ImportoPagato { get; set; }
        /// <summary>
        /// Derived and read-only: 100 net with 30 paid gives 70, and paying more than the net
        /// amount makes it negative.
        /// </summary>
        public decimal ImportoDaPagare { get => ImportoNetto - ImportoPagato; }
        public string XmlString { get; set; }
        public SoggettoDto Soggetto { get; set; }
        /// <summary>
        /// Lista delle scadenze di pagamento
        /// </summary>
        public List<ScadenzaPagamentiAttivaDto> ScadenzePagamentiAttive { get; set; }
    }
    public class ScadenzaPagamentiAttivaDto
    {
        public Guid Id { get; set; }
        public decimal ImportoPagamento { get; set; }
        public DateTime? DataIncasso { get; set; }
    }
}
