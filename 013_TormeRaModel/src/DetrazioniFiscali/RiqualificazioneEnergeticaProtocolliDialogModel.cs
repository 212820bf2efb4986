/*
 * Pairs a TipologiaInterventoDetrazione with an identifier and a progressive number, both stored
 * as strings, and exposes a title text derived from the type.
 */
namespace TormeRa.Model.DetrazioniFiscali
{
    public class RiqualificazioneEnergeticaProtocolliDialogModel
    {
        public RiqualificazioneEnergeticaProtocolliDialogModel()
        {
        }

        public RiqualificazioneEnergeticaProtocolliDialogModel(TipologiaInterventoDetrazione tipologia)
        {
            Tipologia = tipologia;
        }

        public TipologiaInterventoDetrazione Tipologia { get; set; }
        /// <summary>
        /// Recomputed from Tipologia through GetDescription on every read; with the parameterless
        /// constructor this describes the enum's default value.
        /// </summary>
        public string TipologiaTitolo => Tipologia.GetDescription();

        public string Identificativo { get; set; }
        public string Progressivo { get; set; }
    }
}
