using System;
using DevExpress.Xpo;
using TormeRa.Common;

namespace TormeRa.Model.Anagrafiche
{
    /// <summary>
    /// A bank account, base of the office, building, supplier and subject accounts. The Italian
    /// IBAN is kept split into its parts (Paese, CinNumerico, Cin, Abi, Cab, NumeroConto); a foreign
    /// IBAN is kept whole in IbanEstero. Setting an account as default lets the owner clear the
    /// flag on its other accounts (ChangedPredefinito).
    /// </summary>
    public abstract class ContoCorrente : ConvertedEntity<Guid>
    {
        protected ContoCorrente() : base() { }
        protected ContoCorrente(Session session) : base(session) { }

        private string _istituto;
        [Size(250)]
        public string Istituto
        {
            get => _istituto;
            set => SetPropertyValue(nameof(Istituto), ref _istituto, value);
        }

        private string _filiale;
        [Size(250)]
        public string Filiale
        {
            get => _filiale;
            set => SetPropertyValue(nameof(Filiale), ref _filiale, value);
        }

        private string _intestazioneAlternativa;
        /// <summary>Account holder name when it differs from the owner's name.</summary>
        [Size(250)]
        public string IntestazioneAlternativa
        {
            get => _intestazioneAlternativa;
            set => SetPropertyValue(nameof(IntestazioneAlternativa), ref _intestazioneAlternativa, value);
        }

        private string _paese;
        [Size(2)]
        public string Paese
        {
            get => _paese;
            set => SetPropertyValue(nameof(Paese), ref _paese, value);
        }

        private string _cinNumerico;
        [Size(2)]
        public string CinNumerico
        {
            get => _cinNumerico;
            set => SetPropertyValue(nameof(CinNumerico), ref _cinNumerico, value);
        }

        private string _cin;
        [Size(1)]
        public string Cin
        {
            get => _cin;
            set => SetPropertyValue(nameof(Cin), ref _cin, value);
        }

        private string _abi;
        [Size(5)]
        public string Abi
        {
            get => _abi;
            set => SetPropertyValue(nameof(Abi), ref _abi, value);
        }

        private string _cab;
        [Size(5)]
        public string Cab
        {
            get => _cab;
            set => SetPropertyValue(nameof(Cab), ref _cab, value);
        }

        private string _numeroConto;
        [Size(12)]
        public string NumeroConto
        {
            get => _numeroConto;
            set => SetPropertyValue(nameof(NumeroConto), ref _numeroConto, value);
        }

        private string _ibanEstero;
        /// <summary>Whole IBAN of a foreign account; when filled it is the account's Iban.</summary>
        [Size(34)]
        public string IbanEstero
        {
            get => _ibanEstero;
            set => SetPropertyValue(nameof(IbanEstero), ref _ibanEstero, value);
        }

        private string _codiceSia;
        [Size(5)]
        public string CodiceSia
        {
            get => _codiceSia;
            set => SetPropertyValue(nameof(CodiceSia), ref _codiceSia, value);
        }

        private bool _predefinito;
        public bool Predefinito
        {
            get => _predefinito;
            set
            {
                if (SetPropertyValue(nameof(Predefinito), ref _predefinito, value) && !IsLoading)
                    ChangedPredefinito(this);
            }
        }

        /// <summary>The Italian IBAN built from its parts, as the CBI and F24 files want it.</summary>
        [NonPersistent]
        public string IbanCbi => $"{Paese}{CinNumerico}{Cin}{Abi}{Cab}{NumeroConto}";

        /// <summary>The foreign IBAN when there is one, otherwise the Italian IBAN from its parts.</summary>
        [NonPersistent]
        public string Iban => string.IsNullOrWhiteSpace(IbanEstero) ? IbanCbi : IbanEstero;

        /// <summary>Same text as the description the building's fund of this account gets.</summary>
        [NonPersistent]
        public string Descrizione => string.Format("{0} c/c {1}", Istituto, NumeroConto);

        /// <summary>
        /// Splits an Italian IBAN (27 characters, spaces ignored) into its parts; any other IBAN is
        /// kept whole in IbanEstero.
        /// </summary>
        public void DecodificaCodiceIban(string iban)
        {
            iban = (iban ?? string.Empty).Replace(" ", string.Empty).Trim().ToUpperInvariant();
            if (iban.Length == 27 && iban.StartsWith("IT"))
            {
                Paese = iban.Substring(0, 2);
                CinNumerico = iban.Substring(2, 2);
                Cin = iban.Substring(4, 1);
                Abi = iban.Substring(5, 5);
                Cab = iban.Substring(10, 5);
                NumeroConto = iban.Substring(15, 12);
                IbanEstero = null;
            }
            else
            {
                IbanEstero = iban;
            }
        }

        /// <summary>Called when the default flag changes; the owner clears it on its other accounts.</summary>
        protected abstract void ChangedPredefinito(ContoCorrente conto);

        /// <summary>SIA code used in the CBI files for this account.</summary>
        public abstract string GetCodiceSia();
    }
}
