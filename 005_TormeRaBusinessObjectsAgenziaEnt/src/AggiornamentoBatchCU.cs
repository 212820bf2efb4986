/*
 * Holds the options for a batch update of CU objects as change-notifying properties. There are
 * three boolean switches, each declared ahead of the values it sits with: the activity code; the
 * signer's tax code, office code, names and company tax code; and the intermediary's tax code,
 * Impegno and signature. An instance of this class is the argument of
 * CUBaseObject.CambiaDatiFirmatario. Every setter uses ReactiveUI's RaiseAndSetIfChanged, which
 * writes the private backing field and raises PropertyChanged only when the new value differs from
 * the stored one.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common.Validation;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU
{
    public class AggiornamentoBatchCU : BusinessObject
    {
        /// <summary>
        /// Presets CodiceAttivita to "970002" and Impegno to 1, so a fresh instance carries these
        /// unless a caller overwrites them. All other strings start null and all three flags start
        /// false.
        /// </summary>
        public AggiornamentoBatchCU()
        {
            CodiceAttivita = "970002";
            Impegno = 1;
        }
        public bool AggiornaDatiCondominio { get => _aggiornaDatiCondominio; set => this.RaiseAndSetIfChanged(ref _aggiornaDatiCondominio, value); }
        public string CodiceAttivita { get => _codiceAttivita; set => this.RaiseAndSetIfChanged(ref _codiceAttivita, value); }


        public bool AggiornaDatiFirmatario { get => _aggiornaDatiFirmatario; set => this.RaiseAndSetIfChanged(ref _aggiornaDatiFirmatario, value); }
        public string CodiceFiscale { get => _codiceFiscale; set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }
        public string CodiceCarica { get => _codiceCarica; set => this.RaiseAndSetIfChanged(ref _codiceCarica, value); }
        public string Cognome { get => _cognome; set => this.RaiseAndSetIfChanged(ref _cognome, value); }
        public string Nome { get => _nome; set => this.RaiseAndSetIfChanged(ref _nome, value); }
        public string CodiceFiscaleSocieta { get => _codiceFiscaleSocieta; set => this.RaiseAndSetIfChanged(ref _codiceFiscaleSocieta, value); }

        public bool AggiornaDatiIntermediario { get => _aggiornaDatiIntermediario; set => this.RaiseAndSetIfChanged(ref _aggiornaDatiIntermediario, value); }

        public string CodiceFiscaleIntermediario { get => _codiceFiscaleIntermediario; set => this.RaiseAndSetIfChanged(ref _codiceFiscaleIntermediario, value); }
        public int Impegno { get => _impegno; set => this.RaiseAndSetIfChanged(ref _impegno, value); }
        public string FirmaIntermediario
        {
            get => _firmaIntermediario; set => this.RaiseAndSetIfChanged(ref _firmaIntermediario, value);
        }

        private bool _aggiornaDatiCondominio;
        private string _codiceAttivita;
        private bool _aggiornaDatiFirmatario;
        private string _codiceFiscale;
        private string _codiceCarica;
        private string _cognome;
        private string _nome;
        private string _codiceFiscaleSocieta;
        private bool _aggiornaDatiIntermediario;
        private string _codiceFiscaleIntermediario;
        private int _impegno;
        private string _firmaIntermediario;
    }
}
