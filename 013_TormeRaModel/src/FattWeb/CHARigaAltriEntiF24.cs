/*
 * Stores one F24 row of the kind in table CHA_RigaAltriEntiF24 as an XPO entity. The row holds a
 * credit and a debit amount, several code strings, a start and end month and year, and a link to
 * its CHAModelloF24. Properties read their fields and write through SetPropertyValue. Apart from
 * GuidKey, which is derived from Id, nothing is computed or checked, because the paired validator
 * declares no rules.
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
    /// The empty constructor adds no rules, so validating a row always succeeds whatever its
    /// amounts, codes or periods hold.
    /// </summary>
    public class CHARigaAltriEntiF24Validator : AbstractValidator<CHARigaAltriEntiF24>
    {
        public CHARigaAltriEntiF24Validator()
        { }
    }

    /// <summary>
    /// Persistent fixes the table name, so the class can be renamed without moving its data.
    /// </summary>
    [Validator(typeof(CHARigaAltriEntiF24Validator))]
    [Persistent("CHA_RigaAltriEntiF24")]
    public class CHARigaAltriEntiF24 : TrackedEntity<Guid>
    {

        private Decimal _importocredito;
        private Decimal _importodebito;
        private String _codiceEnte;
        private String _codicesede;
        private String _causaleTributo;
        private String _codiceposizione;
        private int _meseinizio;
        private int _annoinizio;
        private CHAModelloF24 modelloF24;
        private int _mesefine;
        private int _annofine;

        public CHARigaAltriEntiF24()
        {

        }

        public CHARigaAltriEntiF24(Session session)
            : base(session) { }

        /// <summary>
        /// Persistent renames the column to CHA_ImportoCredito, so the database column differs from
        /// the property name. Queries written against the database must use the column name.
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

        [DisplayName("CodiceEnte")]
        public String CodiceEnte
        {
            get { return _codiceEnte; }
            set { SetPropertyValue("CodiceEnte", ref _codiceEnte, value); }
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
            get { return _causaleTributo; }
            set { SetPropertyValue("CausaleTributo", ref _causaleTributo, value); }
        }

        [DisplayName("CodicePosizione")]
        public String CodicePosizione
        {
            get { return _codiceposizione; }
            set { SetPropertyValue("CodicePosizione", ref _codiceposizione, value); }
        }

        /// <summary>
        /// MeseInizio, AnnoInizio, MeseFine and AnnoFine are plain ints with no range check. A new
        /// row holds 0 in each until set, and an end before the start is accepted.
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
        /// <summary>
        /// This is a plain reference with no Association, so CHAModelloF24 gets no collection of
        /// these rows from this mapping.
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
        /// GuidKey is recomputed from Id on every read and has no field or setter. It gives the key
        /// as the Guid's default hyphenated text.
        /// </summary>
        public String GuidKey
        {
            get { return Id.ToString(); }
        }

    }
}
