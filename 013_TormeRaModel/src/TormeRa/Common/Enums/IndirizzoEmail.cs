namespace TormeRa.Common.Enums
{
    /// <summary>
    /// An email address taken from a contact, with whether it is ordinary mail or PEC and what it
    /// may be used for.
    /// </summary>
    public struct IndirizzoEmail
    {
        public IndirizzoEmail(string email) : this(email, TipoIndirizzoEmail.Normale) { }

        public IndirizzoEmail(string email, TipoIndirizzoEmail tipo) : this()
        {
            Email = email;
            Tipo = tipo;
        }

        public string Email { get; set; }
        public TipoIndirizzoEmail Tipo { get; set; }
        public AbilitazioniIndirizzoEmail Abilitazioni { get; set; }
    }
}
