/*
 * Persists an app user record through XPO and derives from TrackedEntity. It stores a type, CfId,
 * installation id, display name, database name, user name, password and a Guid under IdELRATIA.
 * Each text field is a 200-character column, and each setter goes through SetPropertyValue, which
 * raises XPO change notification. Its validator has no rules.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// Declares no rules, so validation through the attribute below reports no errors for any
    /// UtenteAPP.
    /// </summary>
    public class UtenteAPPValidator : AbstractValidator<UtenteAPP>
    {
        public UtenteAPPValidator()
        {
        }
    }

    [Validator(typeof(UtenteAPPValidator))]
    public class UtenteAPP : TrackedEntity<Guid>
    {
        public UtenteAPP()
            : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }

        public UtenteAPP(Session session) : base(session)
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or place it only when necessary
        }



        /// <summary>
        /// The type is free text up to 200 characters, not an enum, so any string is accepted.
        /// </summary>
        string _tipo;
        [Size(200)]
        [DisplayName("Tipo")]
        public string Tipo
        {
            get { return _tipo; }
            set { SetPropertyValue("Tipo", ref _tipo, value); }
        }

        string _cfid;
        [Size(200)]
        [DisplayName("CfId")]
        public string CfId
        {
            get { return _cfid; }
            set { SetPropertyValue("CfId", ref _cfid, value); }
        }

        /// <summary>
        /// The installation id is held as a plain string, not as an association to Installazione.
        /// XPO therefore neither loads nor checks the referenced record.
        /// </summary>
        string _idinstallazione;
        [Size(200)]
        [DisplayName("IdInstallazione")]
        public string IdInstallazione
        {
            get { return _idinstallazione; }
            set { SetPropertyValue("IdInstallazione", ref _idinstallazione, value); }
        }


        string _denominazione;
        [Size(200)]
        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get { return _denominazione; }
            set { SetPropertyValue("Denominazione", ref _denominazione, value); }
        }


        string _dbname;
        [Size(200)]
        [DisplayName("DbName")]
        public string DbName
        {
            get { return _dbname; }
            set { SetPropertyValue("DbName", ref _dbname, value); }
        }

        string _user;
        [Size(200)]
        [DisplayName("User")]
        public string User
        {
            get { return _user; }
            set { SetPropertyValue("User", ref _user, value); }
        }

        /// <summary>
        /// The setter stores the value as passed, and nothing in this class transforms it.
        /// </summary>
        string _password;
        [Size(200)]
        [DisplayName("Password")]
        public string Password
        {
            get { return _password; }
            set { SetPropertyValue("Password", ref _password, value); }
        }
        /// <summary>
        /// A plain Guid value rather than an association, so no referenced object is loaded or
        /// checked.
        /// </summary>
        Guid _idELRATIA;
        [DisplayName("IdELRATIA")]
        public Guid IdELRATIA
        {
            get { return _idELRATIA; }
            set { SetPropertyValue("IdELRATIA", ref _idELRATIA, value); }
        }

    }
}
