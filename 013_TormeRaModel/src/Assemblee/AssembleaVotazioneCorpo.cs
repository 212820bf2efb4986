/*
 * Stores one row of a join between a vote and a building body. Both ends are XPO associations, so
 * the row appears in the vote's collection and in the body's collection at once. It holds no other
 * data.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Model.Condomini;

namespace TormeRa.Model.Assemblee
{
    /// <summary>
    /// A building body (Corpo) that takes part in one vote.
    /// </summary>
    public class AssembleaVotazioneCorpo : ConvertedEntity<Guid>
    {
        public AssembleaVotazioneCorpo() : base() { }
        public AssembleaVotazioneCorpo(Session session) : base(session) { }

        private AssembleaVotazione _assembleaVotazione;
        [Association("AssembleaVotazione-AssembleaVotazioneCorpo")]
        public AssembleaVotazione AssembleaVotazione
        {
            get => _assembleaVotazione;
            set => SetPropertyValue(nameof(AssembleaVotazione), ref _assembleaVotazione, value);
        }

        private Corpo _corpo;
        /// <summary>
        /// The matching collection on Corpo must use this same association name.
        /// </summary>
        [Association("Corpo-AssembleaVotazioneCorpo")]
        public Corpo Corpo
        {
            get => _corpo;
            set => SetPropertyValue(nameof(Corpo), ref _corpo, value);
        }
    }
}
