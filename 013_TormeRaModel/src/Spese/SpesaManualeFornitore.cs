/*
 * A manual expense tied to a Fornitore, stored in the Spesa parent table, with an invoice number,
 * a required invoice date, a document reference and an optional deduction type. The invoice date
 * also serves as the reference date returned through InfoDataRiferimento. The text properties put
 * in the placeholder "-FORNITORE MANCANTE-" when no supplier is set. GetPagato adds up the linked
 * payments whose payment date falls inside a closed date range. The validator adds checks for a
 * supplier, a minimum date and a deduction type that is required when any linked row has
 * Detrazione set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.DetrazioniFiscali;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Spese
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    [ValidatorAttribute(typeof(SpesaManualeFornitoreValidator))]
    public class SpesaManualeFornitore : Spesa
    {
        public string DescrizioneSpesa {
            get {
                // A null supplier is shown as the placeholder text instead of throwing.
                return string.Format("Fattura nr. {0} del {1:dd/MM/yyyy} di {2} rif.doc. / protocllo {3}", NumeroFattura, DataFattura, Fornitore != null ? Fornitore.Denominazione : "-FORNITORE MANCANTE-", RiferimentoDocumento);
            }
        }
        private Fornitore _fornitore;
        private string _numeroFattura;
        /// <summary>
        /// Non-nullable, so every record has an invoice date, which also serves as
        /// InfoDataRiferimento.
        /// </summary>
        private DateTime _dataFattura;
        private string _riferimentoDocumento;

        public SpesaManualeFornitore()
            : base()
        {
        }

        public SpesaManualeFornitore(Session session)
            : base(session)
        {
        }

        [DisplayName("Fornitore")]
        [Association("Fornitore-SpesaManualeFornitore")]
        public Fornitore Fornitore
        {
            get
            {
                return _fornitore;
            }
            set
            {
                SetPropertyValue<Fornitore>("Fornitore", ref _fornitore, value);
            }
        }

        [Size(50)]
        [DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get
            {
                return _numeroFattura;
            }
            set
            {
                SetPropertyValue<string>("NumeroFattura", ref _numeroFattura, value);
            }
        }

        [DisplayName("DataFattura")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataFattura
        {
            get
            {
                return _dataFattura;
            }
            set
            {
                SetPropertyValue<DateTime>("DataFattura", ref _dataFattura, value);
            }
        }

        [Size(120)]
        [DisplayName("RiferimentoDocumento")]
        public string RiferimentoDocumento
        {
            get
            {
                return _riferimentoDocumento;
            }
            set
            {
                SetPropertyValue<string>("RiferimentoDocumento", ref _riferimentoDocumento, value);
            }
        }
		TipologiaInterventoDetrazione? _tipologiaDetrazione;
        public TipologiaInterventoDetrazione?TipologiaDetrazione {
			get {
				return _tipologiaDetrazione;
			}
			set { SetPropertyValue(nameof(TipologiaDetrazione),ref _tipologiaDetrazione, value); }
		}

        public override DateTime InfoDataRiferimento { 
            // The invoice date doubles as the reference date, so InfoRiferimentoSpesa below prints
            // the same date twice.
            get { return DataFattura; }
        }
        public override string InfoRiferimentoSpesa { 
            // The two branches differ only in the last argument: the supplier name or the
            // placeholder.
            get { return Fornitore != null ? string.Format("{0:dd/MM/yyyy} - fatt. nr. {1} del {2:dd/MM/yyyy} rif. doc. {3} - {4}", InfoDataRiferimento, NumeroFattura, DataFattura, RiferimentoDocumento, Fornitore.Denominazione):
                       string.Format("{0:dd/MM/yyyy} - fatt. nr. {1} del {2:dd/MM/yyyy} rif. doc. {3} - {4}", InfoDataRiferimento, NumeroFattura, DataFattura, RiferimentoDocumento, "-FORNITORE MANCANTE-");
            }
        }
        public override string InfoRiferimentoDebito {
            get { return string.Format("fatt. {0} rif.doc. {1}", NumeroFattura, RiferimentoDocumento); }
        }
        /// <summary>
        /// Unlike SpesaManuale, this returns the real supplier, which may still be null before
        /// validation.
        /// </summary>
        public override Fornitore InfoFornitore { 
            get {
                return Fornitore;
            }
        }
        public override string InfoNumeroFattura {
            get { return NumeroFattura; }
        }
        public override string InfoRiferimentoDocumento {
            get { return RiferimentoDocumento; }
        }
        public override TipologiaInterventoDetrazione? InfoTipologiaDetrazione {
            get { return TipologiaDetrazione; }
        }

        public override void RestTipologiaDetrazione() {
            TipologiaDetrazione = null;
        }

        /// <summary>
        /// Pagamenti comes from the base Spesa. Both bounds are inclusive, so with payments of 100
        /// inside the range, 50 dated exactly on fine and 30 after it, the result is 150. An empty
        /// selection returns 0.
        /// </summary>
        public decimal GetPagato(DateTime inizio, DateTime fine) {
            List<PagamentoSpesa> collection = Pagamenti.Where(x => x.Pagamento.DataPagamento >= inizio && x.Pagamento.DataPagamento <= fine).ToList();
            if (collection.Count == 0)
                return 0;
            return collection.Sum(x => x.Importo);
        }
    }

    public class SpesaManualeFornitoreValidator : SpesaValidator<SpesaManualeFornitore>
    {
        public SpesaManualeFornitoreValidator()
        {
            // A supplier is mandatory for this kind, unlike SpesaManuale, which has none.
            RuleFor(x => x.Fornitore).NotNull();
            // The invoice date must be at or after SqlServerConstants.MinSqlDate.
            RuleFor(x => x.DataFattura).NotNull().GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
            // The deduction type becomes required as soon as one linked SpesaGestione row has
            // Detrazione set.
            RuleFor(x => x.TipologiaDetrazione).NotNull().WithMessage("Indicare il tipo di pratica detrazione").When(x => x.SpeseGestione.Any(s => s.Detrazione));
        }
    }
}
