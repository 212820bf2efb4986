/*
 * Abstract base for contact persons: an XPO entity keyed by Guid that holds name, role, phones,
 * email and a Skype name, with a column size set on each field. Subclasses add the link to their
 * owner, and ToString shows the surname before the name.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Anagrafiche
{
    public abstract class Referente : Entity<System.Guid>
    {
        private string _cognome;
        private string _email;
        private string _nome;
        private string _nomeSkype;
        private string _ruolo;
        private string _telefonoCellulare;
        private string _telefonoFisso;

        public Referente(Session session) : base(session) { }

        public Referente() { }

        /// <summary>
        /// Size(50) caps the column width; ReferenteValidator separately requires three to fifty
        /// characters for Cognome and Nome.
        /// </summary>
        [Size(50), DisplayName("Cognome")]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue("Cognome", ref _cognome, value); }
        }

        [Size(50), DisplayName("Nome")]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue("Nome", ref _nome, value); }
        }

        [Size(50), DisplayName("Telefono Cellulare")]
        public string TelefonoCellulare
        {
            get { return _telefonoCellulare; }
            set { SetPropertyValue("TelefonoCellulare", ref _telefonoCellulare, value); }
        }

        [Size(250), DisplayName("Email")]
        public string Email
        {
            get { return _email; }
            set { SetPropertyValue("Email", ref _email, value); }
        }

        [Size(50), DisplayName("Telefono Fisso")]
        public string TelefonoFisso
        {
            get { return _telefonoFisso; }
            set { SetPropertyValue("TelefonoFisso", ref _telefonoFisso, value); }
        }

        [Size(50), DisplayName("Nome Skype")]
        public string NomeSkype
        {
            get { return _nomeSkype; }
            set { SetPropertyValue("NomeSkype", ref _nomeSkype, value); }
        }

        [Size(50), DisplayName("Ruolo")]
        public string Ruolo
        {
            get { return _ruolo; }
            set { SetPropertyValue("Ruolo", ref _ruolo, value); }
        }

        public override string ToString()
        {
            // Null parts print as empty text, so Cognome "A" with no Nome gives "A " with a
            // trailing space.
            return string.Format("{0} {1}", Cognome, Nome);
        }
    }
}
