using System;
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Gestioni.Subentri;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Intestatari
{
    /// <summary>
    /// The registro percentuali.
    /// </summary>
    [Validator(typeof(RegistroPercentualiValidator))]
    public class RegistroPercentuali : ConvertedEntity<Guid>
    {
        /// <summary>
        /// The _intestatario.
        /// </summary>
        private IntestatarioUnitaImmobiliare _intestatario;

        /// <summary>
        /// The _numero riga.
        /// </summary>
        private int _numeroRiga;

        /// <summary>
        /// The _data riferimento.
        /// </summary>
        private DateTime _dataRiferimento;

        /// <summary>
        /// The _conduzione.
        /// </summary>
        private decimal _conduzione;

        /// <summary>
        /// The _proprieta.
        /// </summary>
        private decimal _proprieta;

        /// <summary>
        /// The _usufrutto.
        /// </summary>
        private decimal _usufrutto;

        /// <summary>
        /// The _nuda proprieta.
        /// </summary>
        private decimal _nudaProprieta;

        /// <summary>
        /// The _ruolo.
        /// </summary>
        private decimal _ruolo;

        /// <summary>
        /// The _tipo ruolo.
        /// </summary>
        private RuoloIntestatario _tipoRuolo;

        /// <summary>
        /// The _subentro.
        /// </summary>
        private IntestatarioSubentro _subentro;

        /// <summary>
        /// The get percentuale by tipo.
        /// </summary>
        /// <param name="tipo">
        /// The tipo.
        /// </param>
        /// <returns>
        /// The <see cref="decimal"/>.
        /// </returns>
        public decimal GetPercentualeByTipo(TipoPercentuale tipo)
        {
            // Returns the percentage stored for the given kind; TipoRuolo is not consulted, only
            // the Ruolo amount.
            switch (tipo)
            {
                case TipoPercentuale.Conduzione:
                    return this.Conduzione;

                case TipoPercentuale.Proprieta:
                    return this.Proprieta;

                case TipoPercentuale.Usufrutto:
                    return this.Usufrutto;

                case TipoPercentuale.NudaProprieta:
                    return this.NudaProprieta;

                case TipoPercentuale.Ruolo:
                    return this.Ruolo;

                default:
                    // Unknown kinds read as 0, the same as a kind left unset, so HasPercentuale
                    // and callers cannot tell them apart.
                    return 0;
            }
        }

        /// <summary>
        /// The has percentuale.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool HasPercentuale()
        {
            // A row counts as meaningful when any one of the five percentages is non-zero;
            // negative values also count.
            return this.Conduzione != 0 || this.Proprieta != 0 || this.Usufrutto != 0 || this.NudaProprieta != 0 || this.Ruolo != 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistroPercentuali"/> class.
        /// </summary>
        public RegistroPercentuali()
        {
        }

        /// <summary>
        /// XPO constructor used when the row belongs to a session.
        /// </summary>
        public RegistroPercentuali(Session session) : base(session)
        {
        }

        /// <summary>
        /// Gets or sets the intestatario.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-RegistroPercentuali")]
        [DisplayName(nameof(Intestatario))]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get => _intestatario;
            // Changing the owner moves the row between owners' RegistriPercentuali collections and
            // affects the unique index on NumeroRiga.
            set => SetPropertyValue(nameof(Intestatario), ref _intestatario, value);
        }

        /// <summary>
        /// Gets or sets the numero riga.
        /// </summary>
        [Indexed(nameof(Intestatario), Unique = true)]
        [DisplayName(nameof(NumeroRiga))]
        public int NumeroRiga
        {
            get => _numeroRiga;
            set => SetPropertyValue(nameof(NumeroRiga), ref _numeroRiga, value);
        }

        /// <summary>
        /// Gets or sets the data riferimento.
        /// </summary>
        [DisplayName(nameof(DataRiferimento))]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataRiferimento
        {
            get => _dataRiferimento;
            // Stored without the time of day, so two rows entered on the same day carry equal
            // dates.
            set => SetPropertyValue(nameof(DataRiferimento), ref _dataRiferimento, value);
        }

        /// <summary>
        /// Gets or sets the conduzione.
        /// </summary>
        [DisplayName(nameof(Conduzione))]
        public decimal Conduzione
        {
            get => _conduzione;
            set => SetPropertyValue(nameof(Conduzione), ref _conduzione, value);
        }

        /// <summary>
        /// Gets or sets the proprieta.
        /// </summary>
        [DisplayName(nameof(Proprieta))]
        public decimal Proprieta
        {
            get => _proprieta;
            set => SetPropertyValue(nameof(Proprieta), ref _proprieta, value);
        }

        /// <summary>
        /// Gets or sets the usufrutto.
        /// </summary>
        [DisplayName(nameof(Usufrutto))]
        public decimal Usufrutto
        {
            get => _usufrutto;
            set => SetPropertyValue(nameof(Usufrutto), ref _usufrutto, value);
        }

        /// <summary>
        /// Gets or sets the nuda proprieta.
        /// </summary>
        [DisplayName(nameof(NudaProprieta))]
        public decimal NudaProprieta
        {
            get => _nudaProprieta;
            set => SetPropertyValue(nameof(NudaProprieta), ref _nudaProprieta, value);
        }

        /// <summary>
        /// Gets or sets the ruolo.
        /// </summary>
        [DisplayName(nameof(Ruolo))]
        public decimal Ruolo
        {
            get => _ruolo;
            set => SetPropertyValue(nameof(Ruolo), ref _ruolo, value);
        }

        /// <summary>
        /// Gets or sets the tipo ruolo.
        /// </summary>
        [DisplayName(nameof(TipoRuolo))]
        public RuoloIntestatario TipoRuolo
        {
            get => _tipoRuolo;
            set => SetPropertyValue(nameof(TipoRuolo), ref _tipoRuolo, value);
        }

        /// <summary>
        /// Gets or sets the subentro.
        /// </summary>
        [Association("IntestatarioSubentro-RegistroPercentuali")]
        [DisplayName(nameof(Subentro))]
        public IntestatarioSubentro Subentro
        {
            get => _subentro;
            // Optional second association; a row can belong to both a holder and a succession
            // record.
            set => SetPropertyValue(nameof(Subentro), ref _subentro, value);
        }
    }
}
