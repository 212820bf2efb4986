/*
 * Holds intermediary data for the 770 model: a tax code, a CAF register number, commitment and
 * signature fields as strings, and two flags about telematic notices. As with the signer's data,
 * each property writes through SetProperty on the Observable base with its own name.
 */
using TormeRa.Common;

namespace TormeRa.Model.AgenziaEntrate.M770
{
    public class DatiIntermediario : Observable
    {
        private string _codiceFiscale;
        private string _numeroIscrizioneAlboCaf;
        private string _invioImpegno;
        private string _firmaIntermediario;
        /// <summary>
        /// Both flags are plain bool, so on a new object they start false and cannot be left unset,
        /// while the string fields start null.
        /// </summary>
        private bool _invioAvvisoTelematicoIntermediario;
        private bool _ricezioneAvvisoTelematico;

        public string CodiceFiscale { get { return _codiceFiscale; } set { SetProperty(ref _codiceFiscale, value, nameof(CodiceFiscale)); } }
        public string NumeroIscrizioneAlboCaf { get { return _numeroIscrizioneAlboCaf; } set { SetProperty(ref _numeroIscrizioneAlboCaf, value, nameof(NumeroIscrizioneAlboCaf)); } }
        public string InvioImpegno { get { return _invioImpegno; } set { SetProperty(ref _invioImpegno, value, nameof(InvioImpegno)); } }
        public string FirmaIntermediario { get { return _firmaIntermediario; } set { SetProperty(ref _firmaIntermediario, value, nameof(FirmaIntermediario)); } }
        public bool InvioAvvisoTelematicoIntermediario
        {
            get { return _invioAvvisoTelematicoIntermediario; }
            set
            {
                SetProperty(ref _invioAvvisoTelematicoIntermediario, value, nameof(InvioAvvisoTelematicoIntermediario));
            }
        }
        public bool RicezioneAvvisoTelematico
        {
            get { return _ricezioneAvvisoTelematico; }
            set
            {
                SetProperty(ref _ricezioneAvvisoTelematico, value, nameof(RicezioneAvvisoTelematico));
            }
        }
    }
}
