namespace TormeRa.Common.Segnalazioni
{
    /// <summary>
    /// A notice for the user: its level, a category (a short title) and the message.
    /// </summary>
    public class Segnalazione
    {
        /// <summary>A notice without a level is a warning.</summary>
        public Segnalazione(string categoria, string messaggio)
            : this(LivelloSegnalazione.Warning, categoria, messaggio)
        {
        }

        [Newtonsoft.Json.JsonConstructor]
        public Segnalazione(LivelloSegnalazione livello, string categoria, string messaggio)
        {
            Livello = livello;
            Categoria = categoria;
            Messaggio = messaggio;
        }

        public LivelloSegnalazione Livello { get; set; }

        public string Categoria { get; set; }

        public string Messaggio { get; set; }
    }
}
