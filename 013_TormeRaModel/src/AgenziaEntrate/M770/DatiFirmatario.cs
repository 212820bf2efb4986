/*
 * Holds the signer's data for the 770 model as plain observable state: tax codes, role code and
 * dates, name, sex, birth date and birthplace. Each setter hands its backing field, the new value
 * and the property's name to SetProperty on the Observable base, so every write takes the same
 * path. There is no validation or cross-field logic here.
 */
using TormeRa.Common;
using System;

namespace TormeRa.Model.AgenziaEntrate.M770
{
    public class DatiFirmatario : Observable
    {
        private string _codiceFiscale;
        private string _codiceCarica;
        /// <summary>
        /// The three dates are nullable, so an unset date stays null rather than DateTime.MinValue,
        /// and readers must handle HasValue being false.
        /// </summary>
        private DateTime? _dataAperturaFallimento;
        private DateTime? _dataCarica;
        private string _cognome;
        private string _nome;
        private string _sesso;
        private DateTime? _dataNascita;
        private string _comuneNascita;
        private string _provinciaNascita;
        private string _codiceFiscaleEnte;

        /// <summary>
        /// nameof keeps the name passed to SetProperty in step with the property if it is renamed.
        /// </summary>
        public string CodiceFiscale { get { return _codiceFiscale; } set { SetProperty(ref _codiceFiscale, value, nameof(CodiceFiscale)); } }
        public string CodiceCarica { get { return _codiceCarica; } set { SetProperty(ref _codiceCarica, value, nameof(CodiceCarica)); } }
        public DateTime? DataAperturaFallimento { get { return _dataAperturaFallimento; } set { SetProperty(ref _dataAperturaFallimento, value, nameof(DataAperturaFallimento)); } }
        public DateTime? DataCarica { get { return _dataCarica; } set { SetProperty(ref _dataCarica, value, nameof(DataCarica)); } }
        public string Cognome { get { return _cognome; } set { SetProperty(ref _cognome, value, nameof(Cognome)); } }
        public string Nome { get { return _nome; } set { SetProperty(ref _nome, value, nameof(Nome)); } }
        public string Sesso { get { return _sesso; } set { SetProperty(ref _sesso, value, nameof(Sesso)); } }
        public DateTime? DataNascita { get { return _dataNascita; } set { SetProperty(ref _dataNascita, value, nameof(DataNascita)); } }
        public string ComuneNascita { get { return _comuneNascita; } set { SetProperty(ref _comuneNascita, value, nameof(ComuneNascita)); } }
        public string ProvinciaNascita { get { return _provinciaNascita; } set { SetProperty(ref _provinciaNascita, value, nameof(ProvinciaNascita)); } }
        public string CodiceFiscaleEnte { get => _codiceFiscaleEnte; set => SetProperty(ref _codiceFiscaleEnte, value, nameof(CodiceFiscaleEnte)); }
    }
}
