/*
 * Defines one entry in a fund's list. Each entry holds Dare and Avere amounts, a description, a
 * Gestione text and a position used for ordering. Tipo separates opening and closing balance
 * entries from ordinary ones. For ordinary entries, IsPagamentiAFondo decides which of the fund's
 * two filtered lists shows the entry. The validator is declared before the entity and bound to it
 * by the Validator attribute.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    public class RegistrazioneStatoPatrimonialeValidator : AbstractValidator<RegistrazioneStatoPatrimoniale>
    {
        public RegistrazioneStatoPatrimonialeValidator() { }
    }
    [Validator(typeof(RegistrazioneStatoPatrimonialeValidator))]
    public class RegistrazioneStatoPatrimoniale : TrackedEntity<Guid>
    {
        #region Private fields
        private FondoStatoPatrimoniale _fondo;
        private TipoRegistrazioneStatoPatrimoniale _tipo;
        private string _descrizione;
        private string _gestione;
        private decimal _avere;
        private decimal _dare;
        private int _ordinamento;
        private bool _IsPagamentiAFondo;
        #endregion
        public RegistrazioneStatoPatrimoniale() { }
        public RegistrazioneStatoPatrimoniale(Session session) : base(session) { }

        /// <summary>
        /// Other side of FondoStatoPatrimoniale.Registrazioni; the shared association name makes
        /// this reference and that collection one relationship.
        /// </summary>
        [Association("FondoStatoPatrimoniale-RegistrazioneStatoPatrimoniale")]
        [DisplayName("Fondo")]
        public FondoStatoPatrimoniale Fondo
        {
            get { return _fondo; }
            set { SetPropertyValue<FondoStatoPatrimoniale>(nameof(Fondo), ref _fondo, value); }
        }

        /// <summary>
        /// The fund returns only the first entry of each balance Tipo, so a second SaldoIniziale or
        /// SaldoFinale entry is not seen through those properties.
        /// </summary>
        [DisplayName("Tipo")]
        public TipoRegistrazioneStatoPatrimoniale Tipo
        {
            get { return _tipo; }
            set { SetPropertyValue(nameof(Tipo), ref _tipo, value); }
        }

        /// <summary>
        /// Unlimited size maps Descrizione, and Gestione below, to unbounded text columns rather
        /// than fixed-length ones.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Gestione")]
        public string Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
        }

        [DisplayName("Avere")]
        public decimal Avere
        {
            get { return _avere; }
            set { SetPropertyValue(nameof(Avere), ref _avere, value); }
        }

        [DisplayName("Dare")]
        public decimal Dare
        {
            get { return _dare; }
            set { SetPropertyValue(nameof(Dare), ref _dare, value); }
        }

        /// <summary>
        /// Position within the fund; CreaSaldi gives the opening balance 1 and the closing balance
        /// one more than the entry count at that moment.
        /// </summary>
        [DisplayName("Ordinamento")]
        public int Ordinamento
        {
            get { return _ordinamento; }
            set { SetPropertyValue(nameof(Ordinamento), ref _ordinamento, value); }
        }

        /// <summary>
        /// Nullable(false) keeps the column non-null, so stored rows always read as true or false.
        /// </summary>
        [DisplayName("Pagamenti a fondo")]
        [Nullable(false)]
        public bool IsPagamentiAFondo
        {
            get { return _IsPagamentiAFondo; }
            set { SetPropertyValue(nameof(IsPagamentiAFondo), ref _IsPagamentiAFondo, value); }
        }

    }
}
