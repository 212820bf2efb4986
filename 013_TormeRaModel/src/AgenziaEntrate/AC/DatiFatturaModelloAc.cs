/*
 * Persistent XPO record of one invoice (date, number, amount, protocol) that belongs to a
 * RigaModelloAc through a named association. Every setter goes through SetPropertyValue so the
 * session tracks changes. The attached FluentValidation validator defines no rules, so any
 * instance passes validation.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.AgenziaEntrate.AC
{
    public class DatiFatturaModelloAcValidator : AbstractValidator<DatiFatturaModelloAc>
    {
        public DatiFatturaModelloAcValidator()
        {
        }
    }

    [Validator(typeof(DatiFatturaModelloAcValidator))]
    public class DatiFatturaModelloAc : ConvertedEntity<Guid>
    {
        public DatiFatturaModelloAc() { }

        /// <summary>
        /// Binds the object to the given session, through which it is loaded and saved.
        /// </summary>
        public DatiFatturaModelloAc(Session session) : base(session) { }
        
        #region [Property definition]


        private RigaModelloAc _rigaModelloAc;
        /// <summary>
        /// XPO pairs the two ends of a relation by this name, so the collection on RigaModelloAc
        /// must carry the same string.
        /// </summary>
        [Association("RigaModelloAc-DatiFatturaModelloAc")]
        [DisplayName("RigaModelloAc")]
        public RigaModelloAc RigaModelloAc
        {
            get { return _rigaModelloAc; }
            set { SetPropertyValue("RigaModelloAc", ref _rigaModelloAc, value); }
        }

        /// <summary>
        /// Non-nullable, so an unset invoice date is DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _dataFattura;
        [DisplayName("DataFattura")]
        public DateTime DataFattura
        {
            get { return _dataFattura; }
            set { SetPropertyValue("DataFattura", ref _dataFattura, value); }
        }

        private string _numeroFattura;
        [DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { SetPropertyValue("NumeroFattura", ref _numeroFattura, value); }
        }

        private decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        private string _protocollo;
        [DisplayName("Protocollo")]
        public string Protocollo
        {
            get { return _protocollo; }
            set { SetPropertyValue("Protocollo", ref _protocollo, value); }
        }

        #endregion


    }
}
