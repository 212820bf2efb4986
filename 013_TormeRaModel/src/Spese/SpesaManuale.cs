/*
 * A manual expense without a supplier, stored in the Spesa parent table and told apart by its
 * type. New instances get today as their reference date, while the invoice number, optional
 * invoice date and document reference are free entries. The Info* overrides expose these values
 * through the Spesa contract, so shared code can describe any expense the same way. For this kind
 * InfoFornitore is always null. The validator inherits the SpesaValidator rules and adds date
 * floors, plus a required deduction type once any linked SpesaGestione row has Detrazione set.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.DetrazioniFiscali;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Spese
{
    /// <summary>
    /// ParentTable mapping stores these columns in the Spesa table instead of a table of their own.
    /// </summary>
    [MapInheritance(MapInheritanceType.ParentTable)]
    [ValidatorAttribute(typeof(SpesaManualeValidator))]
    public class SpesaManuale : Spesa
    {
        /// <summary>
        /// XPO runs AfterConstruction for newly created objects and not when loading, so records
        /// read from the database keep their stored date.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // DateTime.Today has no time part, which matches the time-stripping converter on this
            // property.
            this.DataRiferimento = DateTime.Today;
        }
        private DateTime _dataRiferimento;
        private string _numeroFattura;
        private DateTime? _dataFattura;
        private string _riferimentoDocumento;

        public SpesaManuale()
            : base()
        {
        }

        public SpesaManuale(Session session)
            : base(session)
        {
        }

        [DisplayName("DataRiferimento")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataRiferimento
        {
            get
            {
                return _dataRiferimento;
            }
            set
            {
                SetPropertyValue<DateTime>("DataRiferimento", ref _dataRiferimento, value);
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

        /// <summary>
        /// Nullable, unlike SpesaManualeFornitore.DataFattura, so an invoice date is optional here.
        /// </summary>
        [DisplayName("DataFattura")]
        public DateTime? DataFattura
        {
            get
            {
                return _dataFattura;
            }
            set
            {
                SetPropertyValue("DataFattura", ref _dataFattura, value);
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
        public TipologiaInterventoDetrazione? TipologiaDetrazione {
            get {
                return _tipologiaDetrazione;
            }
            set { SetPropertyValue(nameof(TipologiaDetrazione), ref _tipologiaDetrazione, value); }
        }

        public override DateTime InfoDataRiferimento {
            get { return DataRiferimento; }
        }
        public override string InfoRiferimentoSpesa {
            // A null NumeroFattura, DataFattura or RiferimentoDocumento is formatted as an empty
            // string, so the text keeps its fixed labels with blank gaps.
            get { return string.Format("{0:dd/MM/yyyy} - fatt. nr. {1} del {2:dd/MM/yyyy} rif. doc. {3}", DataRiferimento, NumeroFattura, DataFattura, RiferimentoDocumento); }
        }
        public override string InfoRiferimentoDebito {
            get { return string.Format("fatt. {0} rif.doc. {1}", NumeroFattura, RiferimentoDocumento); }
        }
        public override Anagrafiche.Fornitore InfoFornitore {
            get {
                // Manual expenses of this kind carry no supplier.
                return null;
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

        /// <summary>
        /// Clears the deduction type. Assigning through the property lets the change reach the
        /// session.
        /// </summary>
        public override void RestTipologiaDetrazione() {
            TipologiaDetrazione = null;
        }
    }

    public class SpesaManualeValidator : SpesaValidator<SpesaManuale>
    {
        public SpesaManualeValidator()
        {
            // The reference date may not be earlier than SqlServerConstants.MinSqlDate.
            RuleFor(x => x.DataRiferimento).NotNull().GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
            // The invoice date is checked only when one is entered; null passes.
            RuleFor(x => x.DataFattura).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate).When(x => x.DataFattura.HasValue);
            // SpeseGestione comes from the base Spesa; a single linked row with Detrazione true is
            // enough to make the deduction type mandatory.
            RuleFor(x => x.TipologiaDetrazione).NotNull().WithMessage("Indicare il tipo di pratica detrazione").When(x => x.SpeseGestione.Any(s => s.Detrazione));
        }
    }
}
