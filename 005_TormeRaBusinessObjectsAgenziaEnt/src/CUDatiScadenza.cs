/*
 * Holds one payment deadline (scadenza) record: the protocol and invoice identifiers, three dates
 * and a set of amounts tied to an invoice and its withholding. Each property is marked
 * YAXSerializableField, so YAXLib reads and writes it through the property. Each setter passes its
 * own name via nameof to RaiseAndSetIfChanged, so the change notification names the property. The
 * class derives none of the totals from the other amounts. TotaleScadenza, ImponibileIrpef,
 * RitenuteVersate and TotalePagato are stored exactly as set, so whoever fills the object must
 * keep them consistent.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common;
using ReactiveUI;
using System;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU
{
    public class CUDatiScadenza : BusinessObject
    {
        [YAXSerializableField]
        public string Protocollo { get { return _protocollo; } set { this.RaiseAndSetIfChanged(ref _protocollo, value, nameof(Protocollo)); } }
        /// <summary>
        /// The "o" round-trip format writes the date in ISO 8601 with fractional seconds and its
        /// kind or offset, so reading it back gives the same DateTime value.
        /// </summary>
        [YAXSerializableField][YAXFormat("o")]
        public DateTime DataFattura { get { return _dataFattura; } set { this.RaiseAndSetIfChanged(ref _dataFattura, value, nameof(DataFattura)); } }

        [YAXSerializableField]
        public string NumeroFattura { get { return _numeroFattura; } set { this.RaiseAndSetIfChanged(ref _numeroFattura, value, nameof(NumeroFattura)); } }
        /// <summary>
        /// Nullable, so "not yet paid" stays null instead of being forced to DateTime.MinValue; the
        /// same holds for DataF24 below.
        /// </summary>
        [YAXSerializableField][YAXFormat("o")]
        public DateTime? DataPagamento { get { return _dataPagamento; } set { this.RaiseAndSetIfChanged(ref _dataPagamento, value, nameof(DataPagamento)); } }
        [YAXSerializableField][YAXFormat("o")]
        public DateTime? DataF24 { get { return _dataF24; } set { this.RaiseAndSetIfChanged(ref _dataF24, value, nameof(DataF24)); } }
        [YAXSerializableField]
        public decimal CompensiOnorari { get { return _compensiOnorari; } set { this.RaiseAndSetIfChanged(ref _compensiOnorari, value, nameof(CompensiOnorari)); } }
        [YAXSerializableField]
        public decimal RimborsiConRitenute { get { return _rimborsiConRitenute; } set { this.RaiseAndSetIfChanged(ref _rimborsiConRitenute, value, nameof(RimborsiConRitenute)); } }
        [YAXSerializableField]
        public decimal ImportiEsclusiECassa { get { return _importiEsclusiECassa; } set { this.RaiseAndSetIfChanged(ref _importiEsclusiECassa, value, nameof(ImportiEsclusiECassa)); } }
        [YAXSerializableField]
        public decimal TotaleIva { get { return _totaleIva; } set { this.RaiseAndSetIfChanged(ref _totaleIva, value, nameof(TotaleIva)); } }
        [YAXSerializableField]
        public decimal TotaleScadenza { get { return _totaleScadenza; } set { this.RaiseAndSetIfChanged(ref _totaleScadenza, value, nameof(TotaleScadenza)); } }
        [YAXSerializableField]
        public decimal ImponibileIrpef { get { return _imponibileIrpef; } set { this.RaiseAndSetIfChanged(ref _imponibileIrpef, value, nameof(ImponibileIrpef)); } }
        /// <summary>
        /// Held as an int, so only whole-number rates fit: 20 is valid, but 20.5 cannot be stored
        /// without losing the fraction.
        /// </summary>
        [YAXSerializableField]
        public int AliquotaRitenute { get { return _aliquotaRitenute; } set { this.RaiseAndSetIfChanged(ref _aliquotaRitenute, value, nameof(AliquotaRitenute)); } }
        [YAXSerializableField]
        public decimal RitenuteVersate { get { return _ritenuteVersate; } set { this.RaiseAndSetIfChanged(ref _ritenuteVersate, value, nameof(RitenuteVersate)); } }
        [YAXSerializableField]
        public decimal TotalePagato { get { return _totalePagato; } set { this.RaiseAndSetIfChanged(ref _totalePagato, value, nameof(TotalePagato)); } }


        /// <summary>
        /// Backing fields. Writing them directly skips the change notifications, so code should go
        /// through the properties.
        /// </summary>
        private string _protocollo;
        private DateTime _dataFattura;
        private string _numeroFattura;
        private DateTime? _dataPagamento;
        private DateTime? _dataF24;
        private decimal _compensiOnorari;
        private decimal _rimborsiConRitenute;
        private decimal _importiEsclusiECassa;
        private decimal _totaleIva;
        private decimal _totaleScadenza;
        private decimal _imponibileIrpef;
        private int _aliquotaRitenute;
        private decimal _ritenuteVersate;
        private decimal _totalePagato;


    }
}
