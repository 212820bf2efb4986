/*
 * Stores one regional row of an F24 as an XPO entity in table CHA_RigaRegioneF24. It holds a
 * credit and a debit amount, the region and tax codes, a reference month and year, and a link to
 * its CHAModelloF24. Properties write through SetPropertyValue, GuidKey is derived from Id, and
 * the paired validator declares no rules.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using FluentValidation.Attributes;
using FluentValidation;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Fornitori;
using TormeRa.Core;
using TormeRa.Model.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Fatture;

namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// The constructor is empty, so validation always succeeds.
    /// </summary>
    public class CHARigaRegioneF24Validator : AbstractValidator<CHARigaRegioneF24>
    {
        public CHARigaRegioneF24Validator()
        { }
    }

    /// <summary>
    /// Persistent fixes the table name as CHA_RigaRegioneF24.
    /// </summary>
    [Validator(typeof(CHARigaRegioneF24Validator))]
    [Persistent("CHA_RigaRegioneF24")]
    public class CHARigaRegioneF24 : TrackedEntity<Guid>
    {

        private Decimal _importocredito;
        private Decimal _importodebito;
        private String _codiceregione;
        private String _codicetributo;
        private int _meseriferimento;
        private int _annoriferimento;
        private CHAModelloF24 modelloF24;

        public CHARigaRegioneF24()
        {

        }

        public CHARigaRegioneF24(Session session)
            : base(session) { }

        /// <summary>
        /// The column is named CHA_ImportoCredito rather than after the property.
        /// </summary>
        [DisplayName("ImportoCredito")]
        [Persistent("CHA_ImportoCredito")]
        public Decimal ImportoCredito
        {
            get { return _importocredito; }
            set { SetPropertyValue("ImportoCredito", ref _importocredito, value); }
        }

        [Size(1000), DisplayName("ImportoDebito")]
        public Decimal ImportoDebito
        {
            get { return _importodebito; }
            set { SetPropertyValue("ImportoDebito", ref _importodebito, value); }
        }

        [DisplayName("CodiceRegione")]
        public String CodiceRegione
        {
            get { return _codiceregione; }
            set { SetPropertyValue("CodiceRegione", ref _codiceregione, value); }
        }

        [DisplayName("CodiceTributo")]
        public String CodiceTributo
        {
            get { return _codicetributo; }
            set { SetPropertyValue("CodiceTributo", ref _codicetributo, value); }
        }

        /// <summary>
        /// The month and year are unchecked ints and stay 0 until set.
        /// </summary>
        [DisplayName("MeseRiferimento")]
        public int MeseRiferimento
        {
            get { return _meseriferimento; }
            set { SetPropertyValue("MeseRiferimento", ref _meseriferimento, value); }
        }

        [DisplayName("AnnoRiferimento")]
        public int AnnoRiferimento
        {
            get { return _annoriferimento; }
            set { SetPropertyValue("AnnoRiferimento", ref _annoriferimento, value); }
        }

        /// <summary>
        /// This is a plain reference without an Association, so no collection on the model is
        /// filled from it.
        /// </summary>
        [DisplayName("ModelloF24")]
        public CHAModelloF24 ModelloF24
        {
            get
            {
                return modelloF24;
            }
            set { SetPropertyValue<CHAModelloF24>("ModelloF24", ref modelloF24, value); }
        }

        /// <summary>
        /// GuidKey is derived from Id on each read.
        /// </summary>
        public String GuidKey
        {
            get { return Id.ToString(); }
        }

    }
}
