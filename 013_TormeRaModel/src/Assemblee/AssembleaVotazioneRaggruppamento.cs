/*
 * Stores one row of a join between a vote and a grouping of units from the cost-sharing criteria.
 * Both references are XPO associations, so setting either one adds the row to the collection on
 * that side. The class holds nothing beyond the two links.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Model.Gestioni.CriteriRiparto;

namespace TormeRa.Model.Assemblee
{
    /// <summary>
    /// A grouping of units (Raggruppamento) that takes part in one vote.
    /// </summary>
    public class AssembleaVotazioneRaggruppamento : ConvertedEntity<Guid>
    {
        public AssembleaVotazioneRaggruppamento() : base() { }
        public AssembleaVotazioneRaggruppamento(Session session) : base(session) { }

        private AssembleaVotazione _assembleaVotazione;
        [Association("AssembleaVotazione-AssembleaVotazioneRaggruppamento")]
        public AssembleaVotazione AssembleaVotazione
        {
            get => _assembleaVotazione;
            set => SetPropertyValue(nameof(AssembleaVotazione), ref _assembleaVotazione, value);
        }

        private Raggruppamento _raggruppamento;
        /// <summary>
        /// The matching collection on Raggruppamento must use this exact association name.
        /// </summary>
        [Association("Raggruppamento-AssembleaVotazioneRaggruppamento")]
        public Raggruppamento Raggruppamento
        {
            get => _raggruppamento;
            set => SetPropertyValue(nameof(Raggruppamento), ref _raggruppamento, value);
        }
    }
}
