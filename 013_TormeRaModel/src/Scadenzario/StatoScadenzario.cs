/*
 * Deadline states 0 to 3: new, refused, open, closed. These are the same numbers as the matching
 * StatoIntervento members.
 */
using System.ComponentModel;
namespace TormeRa.Model.Scadenzario {
    public enum StatoScadenzario {
        [Description("Nuovo")]
        Nuovo=0,
        [Description("Rifiutato")]
        Rifiutato =1,
        [Description("Aperto")]
        Aperto =2,
        [Description("Chiuso")]
        Chiuso =3
    }
}
