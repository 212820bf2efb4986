/*
 * Stores one ICI row of an F24 as an XPO entity in table CHA_RigaIciF24. The row holds a credit
 * and a debit amount, the entity and tax codes, four flags, a building count, a reference month
 * and year, a deduction amount and a link to its CHAModelloF24. All properties are plain field
 * accessors that write through SetPropertyValue, and GuidKey is the only derived value. The paired
 * validator declares no rules, so no combination of values is rejected.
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
    /// The constructor is empty, so validation always passes.
    /// </summary>
    public class CHARigaIciF24Validator : AbstractValidator<CHARigaIciF24>
    {
        public CHARigaIciF24Validator()
        { }
    }

    /// <summary>
    /// Persistent fixes the table name as CHA_RigaIciF24 regardless of the class name.
    /// </summary>
    [Validator(typeof(CHARigaIciF24Validator))]
    [Persistent("CHA_RigaIciF24")]
    public class CHARigaIciF24 : TrackedEntity<Guid>
    {

        /// <summary>
        /// Unlike the Erario, INPS, Regione and AltriEnti rows, ImportoCredito here has no
        /// Persistent column name, so XPO names the column after the property.
        /// </summary>
        private Decimal _importocredito;
        private Decimal _importodebito;
        private String _codiceente;
        /// <summary>
        /// Ravvedimento, ImmobiliVariati, Acconto and Saldo are independent booleans. Nothing here
        /// stops Acconto and Saldo from both being true, or both false.
        /// </summary>
        private bool _ravvedimento;
        private bool _immobilivariati;
        private bool _acconto;
        private bool _saldo;
        /// <summary>
        /// NumeroFabbricati is kept as a string, so it is neither parsed nor checked as a number.
        /// </summary>
        private String _numerofabbricati;
        private String _codicetributo;
        /// <summary>
        /// The month and year are unchecked ints and start at 0 on a new row.
        /// </summary>
        private int _meseriferimento;
        private int _annoriferimento;
        /// <summary>
        /// DetrazioneIci is stored separately and is not subtracted from ImportoDebito or
        /// ImportoCredito anywhere in this class.
        /// </summary>
        private decimal _detrazioneIci;
        private CHAModelloF24 modelloF24;

        public CHARigaIciF24()
        {

        }

        public CHARigaIciF24(Session session)
            : base(session) { }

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

        [DisplayName("CodiceEnte")]
        public String CodiceEnte
        {
            get { return _codiceente; }
            set { SetPropertyValue("CodiceEnte", ref _codiceente, value); }
        }

        [DisplayName("Ravvedimento")]
        public bool Ravvedimento
        {
            get { return _ravvedimento; }
            set { SetPropertyValue("Ravvedimento", ref _ravvedimento, value); }
        }

        [DisplayName("ImmobiliVariati")]
        public bool ImmobiliVariati
        {
            get { return _immobilivariati; }
            set { SetPropertyValue("ImmobiliVariati", ref _immobilivariati, value); }
        }

        [DisplayName("Acconto")]
        public bool Acconto
        {
            get { return _acconto; }
            set { SetPropertyValue("Acconto", ref _acconto, value); }
        }

        [DisplayName("Saldo")]
        public bool Saldo
        {
            get { return _saldo; }
            set { SetPropertyValue("Saldo", ref _saldo, value); }
        }

        [DisplayName("NumeroFabbricati")]
        public String NumeroFabbricati
        {
            get { return _numerofabbricati; }
            set { SetPropertyValue("NumeroFabbricati", ref _numerofabbricati, value); }
        }

        [DisplayName("CodiceTributo")]
        public String CodiceTributo
        {
            get { return _codicetributo; }
            set { SetPropertyValue("CodiceTributo", ref _codicetributo, value); }
        }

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

        [DisplayName("DetrazioneIci")]
        public decimal DetrazioneIci
        {
            get { return _detrazioneIci; }
            set { SetPropertyValue("DetrazioneIci", ref _detrazioneIci, value); }
        }

        /// <summary>
        /// This is a plain reference with no Association, so the model gets no back-collection of
        /// ICI rows from this mapping.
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
        /// GuidKey is recomputed from Id on each read and returns the Guid's default hyphenated
        /// text.
        /// </summary>
        public String GuidKey
        {
            get { return Id.ToString(); }
        }

    }
}
