/*
 * Copies an Indirizzo model's address parts into a DTO, exposing SiglaProvincia as Provincia.
 */
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Dto
{
    public class IndirizzoDTO
    {
        public IndirizzoDTO() { }
        public IndirizzoDTO(Indirizzo source)
        {
            Via = source.Via;
            Localita = source.Localita;
            Cap = source.Cap;
            // A null Comune becomes "-", so Comune is not null after mapping, while an empty
            // string is kept as it is.
            Comune = source.Comune ?? "-";
            Provincia = source.SiglaProvincia;
        }
        public string Via { get; set; }
        public string Localita { get; set; }
        public string Cap { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }
    }
}
