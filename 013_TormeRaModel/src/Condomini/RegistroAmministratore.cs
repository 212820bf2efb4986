/*
 * Records one dated event in a condominio's administrator register, together with the name it
 * refers to and free-text notes, persisted through XPO. A new record starts with today's date and
 * the event "Conferma". Assigning a condominio in code or the UI fills Nominativo from the
 * condominio's Amministratore, while values loaded from the database are left as stored.
 * RegistroAmministratoreValidator requires the condominio, a date not before the SQL Server
 * minimum constant, and non-empty event and name within their column sizes.
 */
namespace TormeRa.Model.Condomini
{
    using System;

    using DevExpress.Xpo;

    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using TormeRa.Common.Extensions;
    using TormeRa.Common.Interfaces;

    using FluentValidation;
    using FluentValidation.Attributes;

    #region Validator
    /// <summary>
    /// Classe RegistroAmministratoreValidator
    /// </summary>
    public class RegistroAmministratoreValidator
        : AbstractValidator<RegistroAmministratore>
    {
        /// <summary>
        /// Costruttore di default
        /// </summary>
        public RegistroAmministratoreValidator()
            : base()
        {
            // This is required. Its setter also supplies the default Nominativo.
            this.RuleFor(x => x.Condominio).NotNull();

            // This guards against dates the SQL Server column cannot store, such as DateTime's
            // default on an object that bypassed AfterConstruction.
            this.RuleFor(x => x.Data)
                .GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);

            this.RuleFor(x => x.Evento)
                .NotEmpty().Length(1, 100);

            // The 400-character limit matches the Size attribute on Nominativo. A name copied from
            // an administrator with no Descrizione is null and fails NotEmpty.
            this.RuleFor(x => x.Nominativo)
                .NotEmpty().Length(1, 400);
        }
    }
    #endregion

    #region Business Class

    /// <summary>
    /// Classe RegistroAmministratore
    /// </summary>
    [Validator(typeof(RegistroAmministratoreValidator))]
    public class RegistroAmministratore
        : TrackedEntity<Guid>
    {
        #region Campi

        private Condominio _condominio;

        private DateTime _data;
        private string _evento;
        private string _nominativo;

        private string _note;

        #endregion

        #region Costruttori

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="RegistroAmministratore" />.
        /// </summary>
        public RegistroAmministratore()
            : base()
        {
        }

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="RegistroAmministratore" />.
        /// </summary>
        /// <param name="session">Session corrente.</param>
        public RegistroAmministratore(Session session)
            : base(session)
        { }
        #endregion

        #region Proprietà

        /// <summary>
        /// Ottiene o imposta Condominio
        /// </summary>
        [Association("Condominio-RegistroAmministratore")]
        public Condominio Condominio
        {
            get
            {
                return _condominio;
            }
            set
            {
                base.SetPropertyValue<Condominio>("Condominio", ref _condominio, value);
                // IsLoading is true while XPO materialises the object, so a stored Nominativo is
                // not overwritten on load. Setting Condominio to null leaves Nominativo as it was.
                if (!IsLoading && _condominio != null)
                {
                    // This overwrites any name typed earlier each time a non-null condominio is
                    // assigned. Set Nominativo after Condominio to keep a manual value. If
                    // Amministratore is missing, Nominativo becomes null.
                    Nominativo = _condominio?.Amministratore?.Descrizione;
                }
            }
        }

        /// <summary>
        /// Ottiene o imposta Data
        /// </summary>
        public DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                base.SetPropertyValue("Data", ref this._data, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Evento
        /// </summary>
        [Size(100)]
        public string Evento
        {
            get
            {
                return this._evento;
            }
            set
            {
                base.SetPropertyValue("Evento", ref this._evento, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Nominativo
        /// </summary>
        [Size(400)]
        public string Nominativo
        {
            get
            {
                return this._nominativo;
            }
            set
            {
                base.SetPropertyValue("Nominativo", ref this._nominativo, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Note
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Note
        {
            get
            {
                // The Unlimited size maps Note to an unbounded text column. No rule checks it.
                return this._note;
            }
            set
            {
                base.SetPropertyValue("Note", ref this._note, value);
            }
        }
        #endregion

        public override void AfterConstruction()
        {
            // XPO calls AfterConstruction only for newly created objects, so these defaults never
            // replace loaded values. The base call must come first.
            base.AfterConstruction();

            this.Data = DateTime.Today;
            this.Evento = "Conferma";
        }
    }
    #endregion
}
