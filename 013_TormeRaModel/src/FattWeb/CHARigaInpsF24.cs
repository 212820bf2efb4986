/*
 * Stores one INPS row of an F24 as an XPO entity in table CHA_RigaInpsF24. It holds a credit and a
 * debit amount, the office, reason and registration codes, a start and end month and year, and a
 * link to its CHAModelloF24. Each property reads its field and writes through SetPropertyValue.
 * GuidKey is the only derived value, and the paired validator adds no rules.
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
    /// No rules are declared, so every instance passes validation.
    /// </summary>
    public class CHARigaInpsF24Validator : AbstractValidator<CHARigaInpsF24>
    {
        public CHARigaInpsF24Validator()
        { }
    }

    /// <summary>
    /// Persistent fixes the table name as CHA_RigaInpsF24.
    /// </summary>
    [Validator(typeof(CHARigaInpsF24Validator))]
    [Persistent("CHA_RigaInpsF24")]
    public class CHARigaInpsF24 : TrackedEntity<Guid>
    {

        private Decimal _importocredito;
        private Decimal _importodebito;
        private String _codicesede;
        private String _causaletributo;
        private String _matricolaInps;
        private int _meseinizio;
        private int _annoinizio;
        private int _mesefine;
        private int _annofine;
        private CHAModelloF24 _modellof24;

        public CHARigaInpsF24()
        {

        }

        public CHARigaInpsF24(Session session)
            : base(session) { }

        /// <summary>
        /// Persistent maps this value to column CHA_ImportoCredito, not to a column named after the
        /// property.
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

        [DisplayName("CodiceSede")]
        public String CodiceSede
        {
            get { return _codicesede; }
            set { SetPropertyValue("CodiceSede", ref _codicesede, value); }
        }

        [DisplayName("CausaleTributo")]
        public String CausaleTributo
        {
            get { return _causaletributo; }
            set { SetPropertyValue("CausaleTributo", ref _causaletributo, value); }
        }

        [DisplayName("MatricolaInps")]
        public String MatricolaInps
        {
            get { return _matricolaInps; }
            set { SetPropertyValue("MatricolaInps", ref _matricolaInps, value); }
        }

        /// <summary>
        /// The four period fields are unchecked ints that start at 0. A month of 13, or an end
        /// before the start, is stored as given.
        /// </summary>
        [DisplayName("MeseInizio")]
        public int MeseInizio
        {
            get { return _meseinizio; }
            set { SetPropertyValue("MeseInizio", ref _meseinizio, value); }
        }

        [DisplayName("AnnoInizio")]
        public int AnnoInizio
        {
            get { return _annoinizio; }
            set { SetPropertyValue("AnnoInizio", ref _annoinizio, value); }
        }

        [DisplayName("MeseFine")]
        public int MeseFine
        {
            get { return _mesefine; }
            set { SetPropertyValue("MeseFine", ref _mesefine, value); }
        }

        [DisplayName("AnnoFine")]
        public int AnnoFine
        {
            get { return _annofine; }
            set { SetPropertyValue("AnnoFine", ref _annofine, value); }
        }

        /// <summary>
        /// This is a plain reference with no Association, so CHAModelloF24 gets no back-collection
        /// of these rows from this mapping.
        /// </summary>
        [DisplayName("ModelloF24")]
        public CHAModelloF24 ModelloF24
        {
            get
            {
                return _modellof24;
            }
            set { SetPropertyValue<CHAModelloF24>("ModelloF24", ref _modellof24, value); }
        }

        /// <summary>
        /// GuidKey is recomputed from Id on every read and returns the Guid's default hyphenated
        /// text.
        /// </summary>
        public String GuidKey
        {
            get { return Id.ToString(); }
        }

    }
}
