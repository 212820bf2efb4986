using System;
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Intestatari
{
    /// <summary>
    /// The registro nucleo familiare.
    /// </summary>
    [Validator(typeof(RegistroNucleoFamiliareValidator))]
    public class RegistroNucleoFamiliare : Entity<Guid>
    {
        /// <summary>
        /// The _data riferimento.
        /// </summary>
        private DateTime _dataRiferimento;

        /// <summary>
        /// The _intestatario.
        /// </summary>
        private IntestatarioUnitaImmobiliare _intestatario;

        /// <summary>
        /// The _numero componenti.
        /// </summary>
        private decimal _numeroComponenti;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistroNucleoFamiliare"/> class.
        /// </summary>
        public RegistroNucleoFamiliare()
        {
        }

        /// <summary>
        /// XPO constructor; persisted instances must be created with a Session so SetPropertyValue
        /// can track changes.
        /// </summary>
        public RegistroNucleoFamiliare(Session session) : base(session)
        {
        }

        /// <summary>
        /// Gets or sets the intestatario.
        /// </summary>
        [DisplayName(nameof(Intestatario))]
        [Association("IntestatarioUnitaImmobiliare-RegistroNucleoFamiliare")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get => _intestatario;
            // Setting this side of the association also updates the owner's
            // RegistriNucleoFamiliare collection through XPO.
            set => SetPropertyValue(nameof(Intestatario), ref _intestatario, value);
        }

        /// <summary>
        /// Gets or sets the data riferimento.
        /// </summary>
        [DisplayName(nameof(DataRiferimento))]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataRiferimento
        {
            get => _dataRiferimento;
            // StripTimeConverter keeps only the date part when stored, so comparisons with the
            // management period bounds work on whole days.
            set => SetPropertyValue(nameof(DataRiferimento), ref _dataRiferimento, value);
        }

        /// <summary>
        /// Gets or sets the numero componenti.
        /// </summary>
        [DisplayName(nameof(NumeroComponenti))]
        public decimal NumeroComponenti
        {
            get => _numeroComponenti;
            // Decimal rather than int; nothing here forbids fractional or zero values.
            set => SetPropertyValue(nameof(NumeroComponenti), ref _numeroComponenti, value);
        }
    }
}
