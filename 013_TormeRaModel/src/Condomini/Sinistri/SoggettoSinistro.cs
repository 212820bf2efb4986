/*
 * Persists one party of a claim as an XPO object: each reference property pairs through its named
 * association with a collection on the other class, and every setter goes through SetPropertyValue
 * so the session sees the change. Nothing here requires exactly one of Soggetto, Condominio, Corpo
 * or UnitaImmobiliare to be set; any mix, including none, is stored as given.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Model.Condomini.Sinistri
{
    /// <summary>
    /// Who is involved in a claim (injured or liable party): a subject, or the building, a body
    /// or a unit, with the amount paid to them.
    /// </summary>
    public class SoggettoSinistro : ConvertedEntity<Guid>
    {
        public SoggettoSinistro() : base() { }
        /// <summary>
        /// XPO uses the Session overload when it loads rows, so the loaded object belongs to that
        /// session.
        /// </summary>
        public SoggettoSinistro(Session session) : base(session) { }

        private Sinistro _sinistro;
        /// <summary>
        /// The association name must match the one on the Sinistro side, or XPO cannot pair the two
        /// ends.
        /// </summary>
        [Association("Sinistro-SoggettoSinistro")]
        public Sinistro Sinistro
        {
            get => _sinistro;
            set => SetPropertyValue(nameof(Sinistro), ref _sinistro, value);
        }

        private Soggetto _soggetto;
        [Association("Soggetto-SoggettoSinistro")]
        public Soggetto Soggetto
        {
            get => _soggetto;
            set => SetPropertyValue(nameof(Soggetto), ref _soggetto, value);
        }

        private Condominio _condominio;
        [Association("Condominio-SoggettoSinistro")]
        public Condominio Condominio
        {
            get => _condominio;
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }

        private Corpo _corpo;
        [Association("Corpo-SoggettoSinistro")]
        public Corpo Corpo
        {
            get => _corpo;
            set => SetPropertyValue(nameof(Corpo), ref _corpo, value);
        }

        private UnitaImmobiliare _unitaImmobiliare;
        [Association("UnitaImmobiliare-SoggettoSinistro")]
        public UnitaImmobiliare UnitaImmobiliare
        {
            get => _unitaImmobiliare;
            set => SetPropertyValue(nameof(UnitaImmobiliare), ref _unitaImmobiliare, value);
        }

        /// <summary>
        /// New rows start as Danneggiato until the type is set.
        /// </summary>
        private TipoSoggettoSinistro _tipoSoggettoSinistro = TipoSoggettoSinistro.Danneggiato;
        public TipoSoggettoSinistro TipoSoggettoSinistro
        {
            get => _tipoSoggettoSinistro;
            set => SetPropertyValue(nameof(TipoSoggettoSinistro), ref _tipoSoggettoSinistro, value);
        }

        /// <summary>
        /// Stored as given; nothing here keeps it non-negative or ties it to the claim's totals.
        /// </summary>
        private decimal _importoLiquidato;
        public decimal ImportoLiquidato
        {
            get => _importoLiquidato;
            set => SetPropertyValue(nameof(ImportoLiquidato), ref _importoLiquidato, value);
        }
    }
}
