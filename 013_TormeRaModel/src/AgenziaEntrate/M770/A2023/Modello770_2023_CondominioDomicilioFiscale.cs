/*
 * Holds the address and identity data used for notifying the condominium in the 2023 declaration,
 * as a persistent XPO object that is aggregated under Modello770_2023_Condominio. It has no
 * behaviour beyond its properties: each setter goes through SetPropertyValue, so edits are tracked
 * and saved with the owning condominium. Its validator defines no rules, and no property has a
 * Size attribute, so every string uses XPO's default column length.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2023
{

        /// <summary>
        /// Has an empty constructor, so it adds no checks and validation always passes.
        /// </summary>
        public class Modello770_2023_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2023_CondominioDomicilioFiscale>
        {
            public Modello770_2023_CondominioDomicilioFiscaleValidator()
            {

            }
        }
                /// <summary>
                /// The attribute is how validation code looks up the validator for this type.
                /// </summary>
                [Validator(typeof(Modello770_2023_CondominioDomicilioFiscaleValidator))]
        public class Modello770_2023_CondominioDomicilioFiscale : TrackedEntity<System.Guid>
        {
        /// <summary>
        /// The parameterless constructor does not bind a session; the owning condominium uses the
        /// session constructor instead.
        /// </summary>
        public Modello770_2023_CondominioDomicilioFiscale()
        { }

        /// <summary>
        /// This is the constructor Modello770_2023_Condominio calls in AfterConstruction, passing
        /// its own session so both are saved together.
        /// </summary>
        public Modello770_2023_CondominioDomicilioFiscale(Session session) : base(session)
        { }

        private string _codiceFiscale;

        /// <summary>
        /// Like every field here, it is a free-form string with no format or length check in this
        /// class.
        /// </summary>
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }
        }
        private string _cognome;

        [DisplayName("Cognome")]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue(nameof(Cognome), ref _cognome, value); }
        }
        private string _nome;

        [DisplayName("Nome")]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue(nameof(Nome), ref _nome, value); }
        }
        private string _comune;

        [DisplayName("Comune")]
        public string Comune
        {
            get { return _comune; }
            set { SetPropertyValue(nameof(Comune), ref _comune, value); }
        }
        private string _provincia;

        [DisplayName("Provincia")]
        public string Provincia
        {
            get { return _provincia; }
            set { SetPropertyValue(nameof(Provincia), ref _provincia, value); }
        }
        private string _codiceComune;

        /// <summary>
        /// Kept separately from Comune, so the municipality name and its code can be stored
        /// independently and nothing here keeps them in step.
        /// </summary>
        [DisplayName("CodiceComune")]
        public string CodiceComune
        {
            get { return _codiceComune; }
            set { SetPropertyValue(nameof(CodiceComune), ref _codiceComune, value); }
        }
        private string _cap;

        /// <summary>
        /// Stored as a string, which keeps any leading zeros.
        /// </summary>
        [DisplayName("Cap")]
        public string Cap
        {
            get { return _cap; }
            set { SetPropertyValue(nameof(Cap), ref _cap, value); }
        }
        private string _tipologia;

        /// <summary>
        /// The lowercase name is used both for the property and in nameof, so any data binding or
        /// criteria must spell it tipologia.
        /// </summary>
        [DisplayName("tipologia")]
        public string tipologia
        {
            get { return _tipologia; }
            set { SetPropertyValue(nameof(tipologia), ref _tipologia, value); }
        }
        private string _indirizzo;

        [DisplayName("Indirizzo")]
        public string Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue(nameof(Indirizzo), ref _indirizzo, value); }
        }
        private string _numeroCivico;

        /// <summary>
        /// A string rather than a number, so it can hold house numbers that contain letters.
        /// </summary>
        [DisplayName("NumeroCivico")]
        public string NumeroCivico
        {
            get { return _numeroCivico; }
            set { SetPropertyValue(nameof(NumeroCivico), ref _numeroCivico, value); }
        }
        /// <summary>
        /// Optional part of the address; it can be left null like any other field.
        /// </summary>
        private string _frazione;

        [DisplayName("Frazione")]
        public string Frazione
        {
            get { return _frazione; }
            set { SetPropertyValue(nameof(Frazione), ref _frazione, value); }
        }

    }
}
