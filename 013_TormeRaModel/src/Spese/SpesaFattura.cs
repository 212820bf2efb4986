/*
 * Models an expense backed by a supplier invoice: reference texts, date, supplier, document number
 * and detraction type are all read from the linked Fattura. AggiornaPagamenti looks up payments
 * that settle this invoice's due dates and links the ones not yet attached as PagamentoSpesa. It
 * splits each of those payments across the expense's gestioni in proportion to their shares, so it
 * relies on SpeseGestione already holding the split. The automatism type and date are stored here,
 * and SpesaFatturaUtils combines them into an extended status.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Model.Fatture;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Spese.AutomatismiSuddivisione;
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Pagamenti;
using FluentValidation.Attributes;

namespace TormeRa.Model.Spese
{
    /// <summary>
    /// Fields of this subclass live in the base Spesa table, as the XPO ParentTable mapping does;
    /// validation uses SpesaFatturaValidator.
    /// </summary>
    [MapInheritance(DevExpress.Xpo.MapInheritanceType.ParentTable)]
    [Validator(typeof(SpesaFatturaValidator))]
    public class SpesaFattura : Spesa
    {
        public SpesaFattura() : base() { }

        public SpesaFattura(Session session) : base(session) { }

        private Fattura _fattura;
        /// <summary>
        /// Fattura riferita alla spesa condominiale
        /// </summary>
        [Association("Fattura-SpesaFattura")]
        [DisplayName("Fattura")]
        public Fattura Fattura
        {
            get { return _fattura; }
            set { SetPropertyValue(nameof(Fattura), ref _fattura, value); }
        }



        /// <summary>
        /// Reads Fattura and its Fornitore without null checks, so both must be set; the validator
        /// enforces a non-null Fattura.
        /// </summary>
        public string DescrizioneSpesa => $"Fattura nr. {Fattura.NumeroFattura} del {Fattura.DataFattura:dd/MM/yyyy} di {Fattura.Fornitore.Denominazione} prot. {Fattura.NumeroProtocollo}/{Fattura.AnnoProtocollo}";

        public override DateTime InfoDataRiferimento
        {
            get
            {
                return Fattura.DataFattura;
            }
        }

        public override string InfoRiferimentoSpesa
        {
            get
            {
                return $"{InfoDataRiferimento:dd/MM/yyyy} - fatt. nr. {Fattura.NumeroFattura} del {Fattura.DataFattura:dd/MM/yyyy} rif. doc. {Fattura.NumeroProtocollo}/{Fattura.AnnoProtocollo} - {Fattura.Fornitore.Denominazione}";
            }
        }

        public override string InfoRiferimentoDebito
        {
            get
            {
                return $"fatt. {Fattura.NumeroFattura} rif.doc. {Fattura.NumeroProtocollo}/{Fattura.AnnoProtocollo}";
            }
        }

        public override Anagrafiche.Fornitore InfoFornitore => Fattura.Fornitore;


        public override string InfoNumeroFattura => Fattura.NumeroFattura;

        public override string InfoRiferimentoDocumento => $"{Fattura.NumeroProtocollo}/{Fattura.AnnoProtocollo}";


        /// <summary>
        /// Unlike the members above, this yields null when no invoice is linked instead of
        /// dereferencing it.
        /// </summary>
        public override TipologiaInterventoDetrazione? InfoTipologiaDetrazione => this.Fattura?.TipologiaDetrazione;


        /// <summary>
        /// Clears the type on the linked Fattura object itself, not a field of this expense.
        /// </summary>
        public override void RestTipologiaDetrazione()
        {
            Fattura.TipologiaDetrazione = null;
        }

        /// <summary>
        /// Returns true when at least one new payment link was added. Suspended payments are
        /// skipped unless agganciaSospesi is set.
        /// </summary>
        public bool AggiornaPagamenti(bool agganciaSospesi = false, decimal importoCredito = 0m)
        {
            XPQuery<Pagamento> scadenzeFatt = new XPQuery<Pagamento> (Session);
            // Selects payments that settle at least one due date (Scadenza) of this invoice; the
            // query runs when the loop enumerates it.
            var ll = scadenzeFatt.Where(p => p.PagamentiScadenzeFattura.Any(x => x.Scadenza.Fattura.Id == Fattura.Id));

            bool inseriti = false;

            foreach (var pagamento in ll)
            {
                // Payments already linked are skipped, so calling this again adds only new ones.
                if (Pagamenti.Any(x => x.Pagamento.Id == pagamento.Id)) continue;

                if (!agganciaSospesi)
                    if (pagamento.SospendiRegistrazionePagamento)
                        continue;


                if (pagamento.GetResiduoUtilizzabile() == 0 || pagamento.Importo == 0) continue;

                // The part of the payment assigned to this invoice's due dates, withholdings
                // included; this amount, not the whole payment, is what gets split below.
                var qq = pagamento.PagamentiScadenzeFattura.Where(x => x.Scadenza?.Fattura.Id == Fattura.Id).Select(x => x.Importo + x.ImportoRitenute).Sum();

                PagamentoSpesa pagSpesa = new PagamentoSpesa(this.Session);
                pagSpesa.Spesa = this;
                pagSpesa.Pagamento = pagamento;

                // When the fund is missing, sets it on the Pagamento itself, using the
                // condominium's default bank fund.
                if(pagSpesa.Pagamento.Fondo == null)
                    pagSpesa.Pagamento.Fondo = this.Condominio.GetFondoBancaPredefinito();

                
                Pagamenti.Add(pagSpesa);

                foreach (var item in SpeseGestione)
                {
                    // Reuses an existing split row for the gestione or creates one, keeping one
                    // row per gestione.
                    var rr = pagSpesa.Ripartizioni.FirstOrDefault(x => x.Gestione.Id == item.Gestione.Id);
                    if (rr == null)
                    {
                        rr = new RipartizionePagamentoSpesa(this.Session);
                        rr.Gestione = item.Gestione;
                        rr.Pagamento = pagSpesa;
                        pagSpesa.Ripartizioni.Add(rr);
                    }
                    // Normal payments split by each gestione's share of the net amount. Example:
                    // Importo 1000, ImportoRitenute 200, gestioni 600 and 200, qq 400 gives 300
                    // and 100. A rounded share that goes past the gestione amount in the same sign
                    // is capped to it.
                    if (this.Importo - this.ImportoRitenute != 0 && pagSpesa.Pagamento.Tipo == TipoPagamento.Normale)
                    {
                        rr.Importo = Math.Round(qq * item.Importo / (this.Importo - this.ImportoRitenute), 2);

                        //il controllo per evitare la squadratura dovuta ad un arrotondamento in eccesso
                        if (item.Importo > 0 && qq > 0 && rr.Importo > item.Importo ||
                            item.Importo < 0 && qq < 0 && rr.Importo < item.Importo)
                            rr.Importo = item.Importo;
                    }
                    else if (this.ImportoRitenute != 0 && pagSpesa.Pagamento.Tipo == TipoPagamento.Ritenute)
                    {
                        // Withholding payments split by each gestione's Ritenute over the total
                        // withholdings, capped the same way. For example, ritenute of 150 and 50
                        // out of 200, with qq 200, give 150 and 50.
                        rr.Importo = Math.Round(qq * item.Ritenute / this.ImportoRitenute, 2);

                        //il controllo per evitare la squadratura dovuta ad un arrotondamento in eccesso
                        if (item.Ritenute > 0 && qq > 0 && rr.Importo > item.Ritenute ||
                            item.Ritenute < 0 && qq < 0 && rr.Importo < item.Ritenute)
                            rr.Importo = item.Ritenute;
                    }
                    else
                    {
                        // Other payment types, or a zero denominator, leave the gestione at zero.
                        rr.Importo = 0;
                    }

                    
                }

                // The link amount is the sum of its rounded rows, so it can differ slightly from
                // qq.
                pagSpesa.Importo = pagSpesa.Ripartizioni.Sum(x => x.Importo).Round();

                inseriti = true;

            }

            return inseriti;
        }


        #region Automatismi Suddivisione


        private TipoAutomatismo _tipoRegistrazione;
        [DisplayName("TipoRegistrazione")]
        [Nullable(false)]
        public TipoAutomatismo TipoRegistrazione
        {
            get { return _tipoRegistrazione; }
            set { SetPropertyValue(nameof(TipoRegistrazione), ref _tipoRegistrazione, value); }
        }

        private DateTime? _dataRegistrazioneAutomatica;
        [DisplayName("DataRegistrazioneAutomatica")]
        [Nullable(true)]
        public DateTime? DataRegistrazioneAutomatica
        {
            get { return _dataRegistrazioneAutomatica; }
            set { SetPropertyValue(nameof(DataRegistrazioneAutomatica), ref _dataRegistrazioneAutomatica, value); }
        }

        /// <summary>
        /// Derived rather than stored; SpesaFatturaUtils decides how type and date combine.
        /// </summary>
        public TipoAutomatismoEsteso TipoRegistrazioneSpesaEsteso => SpesaFatturaUtils.GetTipoRegistrazioneSpesaEsteso(this.TipoRegistrazione, this.DataRegistrazioneAutomatica);

        #endregion
    }
}
