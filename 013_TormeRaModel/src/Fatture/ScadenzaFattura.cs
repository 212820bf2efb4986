/*
 * Models one instalment of a Fattura as a persistent XPO object: stored fields hold its own
 * amount, withholding amount, dates and type, while most read-only properties derive figures on
 * demand from the parent invoice and the related collections. Invoice-level totals are apportioned
 * to the instalment by the ratio Importo / Fattura.NettoAPagare and rounded to two decimals. Paid
 * amounts and residuals come from the Pagamenti collection, partly through PersistentAlias
 * expressions that XPO can also evaluate in queries. Fattura must be set before any apportioned or
 * descriptive property is read, since each dereferences it without a null check.
 */
using System;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Utils;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Fatture.Dilazione;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Condomini;
using TormeRa.Model.Pagamenti.Bonifici;
using TormeRa.Model.Pagamenti.F24;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Fatture
{
    [Validator(typeof(ScadenzaFatturaValidator))]
    public class ScadenzaFattura : ConvertedEntity<Guid>
    {
        /// <summary>
        /// Share of the invoice's taxable amount for this instalment: with Fattura.Imponibile 1000,
        /// NettoAPagare 1200 and Importo 600 the ratio is 0.5 and the result 500.00. The zero check
        /// avoids the DivideByZeroException that decimal division throws. Each instalment is
        /// rounded on its own, so the shares across instalments may not add back exactly to the
        /// invoice figure.
        /// </summary>
        public decimal Imponibile
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round(Fattura.Imponibile * (Importo / Fattura.NettoAPagare), 2); }
        }

        public decimal TotaleRimborsiConRitenute
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round((Fattura.RimborsiRitenuteConIva + Fattura.RimborsiRitenuteSenzaIva) * (Importo / Fattura.NettoAPagare), 2); }
        }

        public decimal TotaleSpeseRimborsiSenzaRitenute
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round((Fattura.TotaleRimborsiSenzaRitenute + Fattura.TotaleSpese) * (Importo / Fattura.NettoAPagare), 2); }
        }

        public decimal TotaleIva
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round(Fattura.TotaleIva * (Importo / Fattura.NettoAPagare), 2); }
        }

        public decimal TotaleImportoLordo
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round(Fattura.TotaleImportoLordo * (Importo / Fattura.NettoAPagare), 2); }
        }

        /// <summary>
        /// Same apportioning as Imponibile, but applied to the taxable amount plus both
        /// withholding-subject reimbursement totals before the ratio is taken.
        /// </summary>
        public decimal ImponibileIrpef
        {
            get
            {
                if (Fattura.NettoAPagare == 0)
                    return 0;
                return Math.Round((Fattura.Imponibile + Fattura.RimborsiRitenuteConIva + Fattura.RimborsiRitenuteSenzaIva) * (Importo / Fattura.NettoAPagare), 2);
            }
        }

        public decimal RimborsiConIva
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round(Fattura.RimborsiConIva * (Importo / Fattura.NettoAPagare), 2); }
        }

        public decimal SpeseConIva
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round(Fattura.SpeseConIva * (Importo / Fattura.NettoAPagare), 2); }
        }

        public decimal CassaPrevidenziale
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round(Fattura.CassaPrevidenziale * (Importo / Fattura.NettoAPagare), 2); }
        }

        public decimal RimborsiSenzaIva
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round(Fattura.RimborsiSenzaIva * (Importo / Fattura.NettoAPagare), 2); }
        }

        public decimal SpeseSenzaIva
        {
            get { return Fattura.NettoAPagare == 0 ? 0 : Math.Round(Fattura.SpeseSenzaIva * (Importo / Fattura.NettoAPagare), 2); }
        }
        
        /// <summary>
        /// The payment, transfer-list and F24 collections are each passed to RimuoviRelazione
        /// before base.OnDeleting runs, while the instalment is still in its normal state;
        /// PianiRientro is not among them.
        /// </summary>
        protected override void OnDeleting()
        {
            RimuoviRelazione<ScadenzaDistintaBonifico>(Distinte);
            RimuoviRelazione<RigaErario>(RigheErarioF24);
            RimuoviRelazione<PagamentoScadenzaFattura>(Pagamenti);
            base.OnDeleting();
        }

        public DateTime? UltimaDataPagamento
        {
            get
            {
                // Casting to DateTime? makes Max return null over an empty sequence instead of
                // throwing, so an instalment with no Normale payments yields null.
                return Pagamenti.Where(x => x.Pagamento.Tipo == TipoPagamento.Normale).Max(x => (DateTime?)x.Pagamento.DataPagamento);
            }
        }

        public DateTime? UltimaDataPagamentoRitenute
        {
            get
            {
                return Pagamenti.Where(x => x.Pagamento.Tipo == TipoPagamento.Ritenute).Max(x => (DateTime?)x.Pagamento.DataPagamento);
            }
        }

        public DateTime? DataSaldo
        {
            get
            {
                // Returns null until the Importo of all payments, of any type, reaches the
                // instalment amount. With Importo 500 and payments of 200 and 300, the 500 total
                // is not below 500, so the latest Normale payment date is returned; that is still
                // null if every payment is of another type.
                if (Pagamenti.Count == 0 || Pagamenti.Sum(x => x.Importo) < Importo)
                    return null;

                return Pagamenti.Where(x => x.Pagamento.Tipo == TipoPagamento.Normale).Max(x => (DateTime?)x.Pagamento.DataPagamento);
            }
        }

        public DateTime? DataSaldoRitenute
        {
            get
            {
                // Same rule on the withholding side; when ImportoRitenute is 0, any single payment
                // passes the check and the latest Ritenute payment date, or null, is returned.
                if (Pagamenti.Count == 0 || Pagamenti.Sum(x => x.ImportoRitenute) < ImportoRitenute)
                    return null;

                return Pagamenti.Where(x => x.Pagamento.Tipo == TipoPagamento.Ritenute).Max(x => (DateTime?)x.Pagamento.DataPagamento);
            }
        }

        /// <summary>
        /// IsNull turns the empty-collection sum into 0; EvaluateAlias computes the expression in
        /// memory, and the same alias name can be used in XPO criteria.
        /// </summary>
        [PersistentAlias("IsNull(Pagamenti.Sum(Importo), 0m)")]
        public decimal TotalePagato
        {
            get { return Convert.ToDecimal(EvaluateAlias("TotalePagato")); }
        }

        [PersistentAlias("IsNull(Pagamenti.Sum(ImportoRitenute), 0m)")]
        public decimal RitenutePagate
        {
            get { return Convert.ToDecimal(EvaluateAlias("RitenutePagate")); }
        }

        /// <summary>
        /// When the instalment has F24 rows, only rows with TipoVersamento 0 are summed by
        /// NettoRiga; with no rows at all it falls back to RitenutePagate.
        /// </summary>
        [PersistentAlias("Iif(RigheErarioF24.Count() > 0, RigheErarioF24[TipoVersamento == 0].Sum(NettoRiga), RitenutePagate)")]
        public decimal RitenuteNormaliPagate
        {
            get { return Convert.ToDecimal(EvaluateAlias("RitenuteNormaliPagate")); }
        }

        /// <summary>
        /// Goes negative when payments exceed Importo; nothing here clamps it at zero.
        /// </summary>
        [PersistentAlias("Importo - TotalePagato")]
        public decimal Residuo
        {
            get { return Convert.ToDecimal(EvaluateAlias("Residuo")); }
        }

        [PersistentAlias("ImportoRitenute - RitenutePagate")]
        public decimal ResiduoRitenute
        {
            get { return Convert.ToDecimal(EvaluateAlias("ResiduoRitenute")); }
        }

        public Guid IdFattura
        {
            get
            {
                return Fattura.Id;
            }
        }

        public bool HasPianoRientro
        {
            get
            {
                return ScadenzaPianoRientro != null;
            }
        }

        /// <summary>
        /// The {2:yyyy} format prints only the year of DataFattura; Fattura.Fornitore must also be
        /// non-null.
        /// </summary>
        public string RiferimentoScadenza
        {
            get { return string.Format("{0} Fatt. num. {1}/{2:yyyy} Protocollo {3} di {4}", TipoScadenza, Fattura.NumeroFattura, Fattura.DataFattura, Fattura.NumeroAnnoProtocollo, Fattura.Fornitore.Denominazione); }
        }

        /// <summary>
        /// Computes the same value as TotaleImportoLordo.
        /// </summary>
        public decimal ImportoLordo
        {
            get
            {
                if (Fattura.NettoAPagare == 0)
                    return 0;
                return Math.Round(Fattura.TotaleImportoLordo * (Importo / Fattura.NettoAPagare), 2);
            }
        }

        /// <summary>
        /// The base date is the settlement date when the instalment is fully paid, otherwise the
        /// due date. A base date in July maps to the 20th of August, and any other month to the
        /// 16th of the following month, so March gives the 16th of April and December rolls into
        /// January of the next year. The day is set before AddMonths, and both days exist in every
        /// month. The result is then passed through GetNoWeekEndNoHoliday.
        /// </summary>
        public DateTime DataScadenzaRitenute
        {
            get
            {
                var data = DataSaldo ?? DataScadenza;
                if (data.Month == 7)
                    return new DateTime(data.Year, data.Month, 20).AddMonths(1).GetNoWeekEndNoHoliday();

                return new DateTime(data.Year, data.Month, 16).AddMonths(1).GetNoWeekEndNoHoliday();
            }
        }

        /// <summary>
        /// Filters by the calendar year of each payment's DataPagamento; the overload below takes
        /// payments dated in any earlier year.
        /// </summary>
        public decimal GetPagato(int annoRiferimento)
        {
            return Pagamenti.Where(x => x.Pagamento.DataPagamento.Year == annoRiferimento).Sum(x => x.Importo);
        }

        public decimal GetPagatoPrecedenteAdAnno(int annoRiferimento)
        {
            return Pagamenti.Where(x => x.Pagamento.DataPagamento.Year < annoRiferimento).Sum(x => x.Importo);
        }

        /// <summary>
        /// Adds two sources: F24 rows matching both the type and the reference year, by
        /// ImportoDebito, plus payments made by F24VersamentiEccesso for that F24 year, by
        /// ImportoRitenute. The second term is not filtered by tipo, so those payments count for
        /// every type requested.
        /// </summary>
        public decimal GetRitenutePagate(int annoRiferimento, TipoVersamentoF24 tipo)
        {
            return RigheErarioF24.Where(x => x.TipoVersamento == tipo && x.AnnoRiferimento == annoRiferimento).Sum(x => x.ImportoDebito) 
                + Pagamenti.Where(x => x.Pagamento.Metodo == MetodoPagamento.F24VersamentiEccesso && x.AnnoRiferimentoF24 == annoRiferimento).Sum(x => x.ImportoRitenute);
        }

        public decimal GetRitenutePagate(TipoVersamentoF24 tipo)
        {
            return RigheErarioF24.Where(x => x.TipoVersamento == tipo).Sum(x => x.ImportoDebito) 
                + Pagamenti.Where(x => x.Pagamento.Metodo == MetodoPagamento.F24VersamentiEccesso).Sum(x => x.ImportoRitenute);
        }

        /// <summary>
        /// Both bounds are inclusive and are compared as full DateTime values, times included;
        /// ToList runs the filter once before the count and the sum.
        /// </summary>
        public decimal GetPagato(DateTime inizio, DateTime fine)
        {
            var items = Pagamenti.Where(x => x.Pagamento.DataPagamento >= inizio && x.Pagamento.DataPagamento <= fine).ToList();
            if (items.Count == 0)
                return 0;

            return items.Sum(x => x.Importo);
        }

        /// <summary>
        /// An instalment in a repayment plan is described as its rata number over the count of the
        /// plan's ScadenzaDaGenerare; otherwise by type, invoice number and a short invoice date.
        /// </summary>
        public string GetDescrizionePagamento()
        {
            if (ScadenzaPianoRientro != null)
                return string.Format("Rata {0}/{1} piano di rientro {2}", ScadenzaPianoRientro.NumeroScadenza, ScadenzaPianoRientro.PianoRientro.ScadenzaDaGenerare.Count, ScadenzaPianoRientro.PianoRientro.Descrizione);

            return string.Format("{0} ft. {1} del {2:dd/MM/yy}", TipoScadenza, Fattura.NumeroFattura, Fattura.DataFattura);
        }

        public ScadenzaFattura() { }
        public ScadenzaFattura(Session session) : base(session) { }
        #region Relazioni

        private Fattura _fattura;
        [Association("Fattura-ScadenzaFattura")]
        [DisplayName("Fattura")]
        public Fattura Fattura
        {
            get { return _fattura; }
            set { SetPropertyValue("Fattura", ref _fattura, value); }
        }

        private ScadenzaPianoRientroFornitore _scadenzaPianoRientro;
        [Association("ScadenzaPianoRientroFornitore-ScadenzaFattura")]
        public ScadenzaPianoRientroFornitore ScadenzaPianoRientro
        {
            get { return _scadenzaPianoRientro; }
            set { SetPropertyValue("ScadenzaPianoRientro", ref _scadenzaPianoRientro, value); }
        }

        /// <summary>
        /// DeleteOnRemove makes XPO delete a payment removed from this collection, and Aggregated
        /// ties each payment's lifetime to the instalment.
        /// </summary>
        [Association("ScadenzaFattura-PagamentoScadenzaFattura"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<PagamentoScadenzaFattura> Pagamenti
        {
            get { return GetCollection<PagamentoScadenzaFattura>("Pagamenti"); }
        }

        [Association("ScadenzaFattura-ScadenzaDistintaBonifico"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<ScadenzaDistintaBonifico> Distinte
        {
            get { return GetCollection<ScadenzaDistintaBonifico>("Distinte"); }
        }

        /// <summary>
        /// Aggregated without DeleteOnRemove, unlike Pagamenti and Distinte, so removing a row from
        /// this collection only breaks its link to the instalment.
        /// </summary>
        [Association("ScadenzaFattura-RigaErarioF24"), Aggregated]
        public XPCollection<RigaErario> RigheErarioF24
        {
            get { return GetCollection<RigaErario>("RigheErarioF24"); }
        }

        [Association("ScadenzaFattura-ScadenzaFatturaPianoRientroFornitore"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<ScadenzaFatturaPianoRientroFornitore> PianiRientro
        {
            get { return GetCollection<ScadenzaFatturaPianoRientroFornitore>("PianiRientro"); }
        }
        #endregion // Relazioni

        #region Attributi

        private DateTime _dataScadenza;
        [DisplayName("DataScadenza")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataScadenza
        {
            get { return _dataScadenza; }
            set { SetPropertyValue("DataScadenza", ref _dataScadenza, value); }
        }

        private int _numeroRata;
        [DisplayName("NumeroRata")]
        public int NumeroRata
        {
            get { return _numeroRata; }
            set { SetPropertyValue("NumeroRata", ref _numeroRata, value); }
        }

        private decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        private decimal _importoRitenute;
        [DisplayName("ImportoRitenute")]
        public decimal ImportoRitenute
        {
            get { return _importoRitenute; }
            set { SetPropertyValue("ImportoRitenute", ref _importoRitenute, value); }
        }

        private TipoScadenzaFattura _tipoScadenza;
        [DisplayName("TipoScadenza")]
        public TipoScadenzaFattura TipoScadenza
        {
            get { return _tipoScadenza; }
            set { SetPropertyValue("TipoScadenza", ref _tipoScadenza, value); }
        }

        private DateTime? _dataSospensione;
        [DisplayName("DataSospensione")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime? DataSospensione
        {
            get { return _dataSospensione; }
            set { SetPropertyValue("DataSospensione", ref _dataSospensione, value); }
        }

        private DateTime? _dataAnnullamento;
        [DisplayName("DataAnnullamento")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime? DataAnnullamento
        {
            get { return _dataAnnullamento; }
            set { SetPropertyValue("DataAnnullamento", ref _dataAnnullamento, value); }
        }

        private string _note;
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue("Note", ref _note, value); }
        }

        private bool _escludiVersamentoRitenute;
        /// <summary>
        /// Attributo valorizzato all'importazione delle fatture per indicare che sono già state pagate le ritenute
        /// </summary>
        [DisplayName("EscludiVersamentoRitenute")]
        public bool EscludiVersamentoRitenute
        {
            get { return _escludiVersamentoRitenute; }
            set { SetPropertyValue("EscludiVersamentoRitenute", ref _escludiVersamentoRitenute, value); }
        }
        #endregion // Attributi
    }
}
