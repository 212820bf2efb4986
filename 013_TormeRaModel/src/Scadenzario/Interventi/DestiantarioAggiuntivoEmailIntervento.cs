/*
 * Represents an extra email recipient with a description and an array of plain addresses.
 * GetIndirizziEmail turns those addresses into IndirizzoEmail entries, depending on which contact
 * types the caller asks for.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace TormeRa.Model.Scadenzario.Interventi
{
    public class DestiantarioAggiuntivoEmailIntervento : IDestinatarioEmail
    {
        public Guid Id { get; set; }

        public string DescrizioneDestinatario { get; set; }

        public string[] IndirizziEmail { get; set; }

        /// <summary>
        /// Always returns null; this type keeps no PEC addresses of its own.
        /// </summary>
        public string[] IndirizziPec { get => null; }

        public List<IndirizzoEmail> GetIndirizziEmail(IEnumerable<TipoContatto> tipiEmail)
        {
            // Stays empty when tipiEmail lacks Email or IndirizziEmail is null. A null tipiEmail
            // makes the Contains call throw. Example: ["a@x", "b@x"] with Email requested gives
            // two Normale entries.
            var emailCollection = new List<IndirizzoEmail>();
            // Each plain address becomes a normal-type entry that is enabled for communications only.
            if (tipiEmail.Contains(TipoContatto.Email) && IndirizziEmail != null)
                emailCollection = IndirizziEmail.Select((i) => { return new IndirizzoEmail() { Email = i, Tipo = TipoIndirizzoEmail.Normale, Abilitazioni = AbilitazioniIndirizzoEmail.Comunicazioni }; }).ToList();
            if (tipiEmail.Contains(TipoContatto.EmailPec) && IndirizziPec != null)
                emailCollection.AddRange(IndirizziEmail.Select((i) => { return new IndirizzoEmail() { Email = i, Tipo = TipoIndirizzoEmail.Pec, Abilitazioni = AbilitazioniIndirizzoEmail.Comunicazioni }; }).ToList());
            return emailCollection;
        }
    }
}
