/*
 * Holds one instalment of a ProspettoIntestatario: its number, type, due date and amounts. The
 * parent sums these amounts into its own rate and payment totals and orders its Rate collection by
 * DataScadenza. Each field is persisted through SetPropertyValue. TotaleRata is computed on read
 * and gives the amount still owed on this single instalment.
 */
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
    [Validator(typeof(ProspettoRataValidator))]
    public class ProspettoRata : Entity<Guid>
    {
        ProspettoIntestatario _prospettoIntestatario;
        TipoRata _tipoRata;
        int _numeroRata;
        DateTime _dataScadenza;
        decimal _importoRata;
        decimal _versamenti;
        decimal _conguaglio;
        decimal _arrotondamento;
        bool _ratasubentro;
        string _descrizioneRataAcconto;

        /// <summary>
        /// Gives the instalment's outstanding amount: 100 + 0.40 rounding + 20 adjustment − 50 paid
        /// = 70.40. It can go negative when payments exceed the amount due.
        /// </summary>
        public decimal TotaleRata => ImportoRata + Arrotondamento + Conguaglio - Versamenti;

        public ProspettoRata() { }
        public ProspettoRata(Session session) : base(session) { }

        /// <summary>
        /// The association string is the same one used on the parent's Rate collection; the two
        /// must stay identical for XPO to link them.
        /// </summary>
        [DisplayName("ProspettoIntestatario")]
        [Association("ProespettoIntestatario-ProspettoRata")]
        public ProspettoIntestatario ProspettoIntestatario
        {
            get => _prospettoIntestatario;
            set => SetPropertyValue(nameof(ProspettoIntestatario), ref _prospettoIntestatario, value);
        }

        [DisplayName("TipoRata")]
        public TipoRata TipoRata
        {
            get => _tipoRata;
            set => SetPropertyValue(nameof(TipoRata), ref _tipoRata, value);
        }

        [DisplayName("NumeroRata")]
        public int NumeroRata
        {
            get => _numeroRata;
            set => SetPropertyValue(nameof(NumeroRata), ref _numeroRata, value);
        }

        /// <summary>
        /// The value goes through StripTimeConverter when persisted. Because the parent sorts by
        /// this field, it sets the order of the instalments.
        /// </summary>
        [DisplayName("DataScadenza")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataScadenza
        {
            get => _dataScadenza;
            set => SetPropertyValue(nameof(DataScadenza), ref _dataScadenza, value);
        }

        [DisplayName("ImportoRata")]
        public decimal ImportoRata
        {
            get => _importoRata;
            set => SetPropertyValue(nameof(ImportoRata), ref _importoRata, value);
        }

        /// <summary>
        /// Subtracted in TotaleRata and summed by the parent into TotaleVersamentiSuRate, which is
        /// checked against Credito.
        /// </summary>
        [DisplayName("Versamenti")]
        public decimal Versamenti
        {
            get => _versamenti;
            set => SetPropertyValue(nameof(Versamenti), ref _versamenti, value);
        }

        /// <summary>
        /// Added both here and in the parent's TotaleRate, so a negative value lowers the amount
        /// due.
        /// </summary>
        [DisplayName("Conguaglio")]
        public decimal Conguaglio
        {
            get => _conguaglio;
            set => SetPropertyValue(nameof(Conguaglio), ref _conguaglio, value);
        }

        /// <summary>
        /// Like Conguaglio, added to the instalment amount in both totals.
        /// </summary>
        [DisplayName("Arrotondamento")]
        public decimal Arrotondamento
        {
            get => _arrotondamento;
            set => SetPropertyValue(nameof(Arrotondamento), ref _arrotondamento, value);
        }

        [DisplayName("Ratasubentro")]
        public bool Ratasubentro
        {
            get => _ratasubentro;
            set => SetPropertyValue(nameof(Ratasubentro), ref _ratasubentro, value);
        }

        [DisplayName("DescrizioneRataAcconto")]
        public string DescrizioneRataAcconto
        {
            get => _descrizioneRataAcconto;
            set => SetPropertyValue(nameof(DescrizioneRataAcconto), ref _descrizioneRataAcconto, value);
        }
    }

    /// <summary>
    /// Bound through the Validator attribute on ProspettoRata.
    /// </summary>
    public class ProspettoRataValidator : AbstractValidator<ProspettoRata>
    {
    }
}
