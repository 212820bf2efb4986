/*
 * Stores a record in CHA_Operatore with Nome, Cognome, Username, Email and Password as strings of
 * up to 100 characters each, plus a link to a StudioAmministratori. OperatoreValidator is linked
 * through the Validator attribute but adds no rules, so validation accepts any values. Every
 * setter goes through SetPropertyValue so XPO records each change.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common.Utils;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;


namespace TormeRa.Model.FattWeb {
    public class OperatoreValidator : AbstractValidator<Operatore> {
        public OperatoreValidator() {
        }
    }

    [Validator(typeof(OperatoreValidator))]
    [Persistent("CHA_Operatore")]
    public class Operatore : TrackedEntity<Guid> {


        public Operatore() { }

        public Operatore(Session session)
            : base(session) {
        }



        private string _nome;
        private string _cognome;
        private string _username;
        private string _email;
        private string _password;
        /// <summary>
        /// Studio is a plain reference with no Association attribute, so XPO pairs it with no
        /// collection on the StudioAmministratori side.
        /// </summary>
        private StudioAmministratori _studio;

        /// <summary>
        /// Size(100) only sets the column length. No validation rule checks it, so longer values
        /// are not caught by validation.
        /// </summary>
        [Size(100)]
        [DisplayName("Nome")]
        public string Nome {
            get => _nome;
            set => SetPropertyValue("Nome", ref _nome, value);
        }

        [Size(100)]
        [DisplayName("Cognome")]
        public string Cognome {
            get => _cognome;
            set => SetPropertyValue("Cognome", ref _cognome, value);
        }

        [Size(100)]
        [DisplayName("Username")]
        public string Username {
            get => _username;
            set => SetPropertyValue("Username", ref _username, value);
        }

        [Size(100)]
        [DisplayName("Email")]
        public string Email {
            get => _email;
            set => SetPropertyValue("Email", ref _email, value);
        }

        [Size(100)]
        [DisplayName("Password")]
        public string Password {
            get => _password;
            set => SetPropertyValue("Password", ref _password, value);
        }
        [DisplayName("Studio")]
        public StudioAmministratori Studio {
            get => _studio;
            set {
                SetPropertyValue<StudioAmministratori>("Studio", ref _studio, value);
            }
        }

   
        /// <summary>
        /// Returns the string form of Id, computed on each read and not stored.
        /// </summary>
        public string GuidKey => Id.ToString();
    }
}
