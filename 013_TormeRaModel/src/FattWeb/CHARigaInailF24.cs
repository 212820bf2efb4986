/*
 * Stores one INAIL row of an F24 as an XPO entity in table CHA_RigaInailF24. It holds a credit and
 * a debit amount, five code strings and a link to its CHAModelloF24. Properties read their fields
 * and write through SetPropertyValue, GuidKey is derived from Id, and the paired validator adds no
 * rules.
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
    /// No rules are declared, so validation never fails for this row.
    /// </summary>
    public class CHARigaInailF24Validator : AbstractValidator<CHARigaInailF24>
    {
        public CHARigaInailF24Validator()
        { }
    }

    /// <summary>
    /// Persistent fixes the table name as CHA_RigaInailF24.
    /// </summary>
    [Validator(typeof(CHARigaInailF24Validator))]
    [Persistent("CHA_RigaInailF24")]
    public class CHARigaInailF24 : TrackedEntity<Guid>
    {

        private Decimal _importocredito;
        private Decimal _importodebito;
        /// <summary>
        /// All five codes are free strings without a Size attribute or format check, so their
        /// length and content are left to callers.
        /// </summary>
        private String _codicesede;
        private String _codicecontrollo;
        private String _posizioneassicurativa;
        private String _numeroriferimento;
        private String _causale;
        private CHAModelloF24 modelloF24;

        public CHARigaInailF24()
        {

        }

        public CHARigaInailF24(Session session)
            : base(session) { }

        /// <summary>
        /// ImportoCredito has no Persistent column name here, so its column takes the property
        /// name.
        /// </summary>
        [DisplayName("ImportoCredito")]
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

        [DisplayName("CodiceSede")]
        public String CodiceSede
        {
            get { return _codicesede; }
            set { SetPropertyValue("CodiceSede", ref _codicesede, value); }
        }

        [DisplayName("CodiceControllo")]
        public String CodiceControllo
        {
            get { return _codicecontrollo; }
            set { SetPropertyValue("CodiceControllo", ref _codicecontrollo, value); }
        }

        [DisplayName("PosizioneAssicurativa")]
        public String PosizioneAssicurativa
        {
            get { return _posizioneassicurativa; }
            set { SetPropertyValue("PosizioneAssicurativa", ref _posizioneassicurativa, value); }
        }

        [DisplayName("NumeroRiferimento")]
        public String NumeroRiferimento
        {
            get { return _numeroriferimento; }
            set { SetPropertyValue("NumeroRiferimento", ref _numeroriferimento, value); }
        }

        [DisplayName("Causale")]
        public String Causale
        {
            get { return _causale; }
            set { SetPropertyValue("Causale", ref _causale, value); }
        }

        /// <summary>
        /// This is a plain reference without an Association, so the model gets no collection of
        /// INAIL rows from this mapping.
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
        /// GuidKey is built from Id on every read rather than stored.
        /// </summary>
        public String GuidKey
        {
            get { return Id.ToString(); }
        }

    }
}
