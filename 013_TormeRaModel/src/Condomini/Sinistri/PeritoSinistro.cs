/*
 * Stores one assessor's part in a claim. It is a link row between a claim and a supplier, with the
 * role they play. Because the claim's collection of these rows is aggregated, the rows are deleted
 * with the claim. Sinistro.GetPerito looks them up by role.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Model.Condomini.Sinistri
{
    /// <summary>An assessor (a supplier) on a claim, in one role.</summary>
    public class PeritoSinistro : ConvertedEntity<Guid>
    {
        public PeritoSinistro() : base() { }
        public PeritoSinistro(Session session) : base(session) { }

        private Sinistro _sinistro;
        [Association("Sinistro-PeritoSinistro")]
        public Sinistro Sinistro
        {
            get => _sinistro;
            set => SetPropertyValue(nameof(Sinistro), ref _sinistro, value);
        }

        private Fornitore _fornitore;
        [Association("Fornitore-PeritoSinistro")]
        public Fornitore Fornitore
        {
            get => _fornitore;
            set => SetPropertyValue(nameof(Fornitore), ref _fornitore, value);
        }

        /// <summary>
        /// A new row starts in the Diparte role. Nothing here stops a claim from holding two
        /// assessors with the same role.
        /// </summary>
        private RuoloPeritoSinistro _ruoloPeritoSinistro = RuoloPeritoSinistro.Diparte;
        public RuoloPeritoSinistro RuoloPeritoSinistro
        {
            get => _ruoloPeritoSinistro;
            set => SetPropertyValue(nameof(RuoloPeritoSinistro), ref _ruoloPeritoSinistro, value);
        }
    }
}
