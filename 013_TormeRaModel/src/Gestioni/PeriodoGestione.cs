/*
 * A named period of a Gestione, built from dated segments (SegmentoPeriodo) and linked to Mastro
 * records. Day counts are found by summing one calculation over the segments. The period owns its
 * segments, so they are deleted with it; its Mastri are only unlinked when it is deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
using System.ComponentModel.DataAnnotations;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using FluentValidation.Attributes;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Common.Utils;

namespace TormeRa.Model.Gestioni
{
    [FluentValidation.Attributes.Validator(typeof(PeriodoGestioneValidator))]
    public class PeriodoGestione : Entity<Guid>, IExternalReference
    {
        Gestione _gestione;
        [Association("Gestione-PeriodoGestione")]
        [DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
        }

        string _descrizione;

        [DisplayName("Descrizione")]
        [Size(50)]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        Guid _externalId;
        [DisplayName("ExternalId")]
        public Guid ExternalId
        {
            get { return _externalId; }
            set { SetPropertyValue(nameof(ExternalId), ref _externalId, value); }
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove: removing a segment from this collection deletes that
        /// segment. The list is kept ordered by Inizio.
        /// </summary>
        [SortCollection("Inizio")]
        [Association("PeriodoGestione-SegmentoPeriodo")]
        [DeleteOnRemove]
        [Aggregated]
        public XPCollection<SegmentoPeriodo> Segmenti
        {
            get { return GetCollection<SegmentoPeriodo>(nameof(Segmenti)); }
        }

        [Association("PeriodoGestione-Mastro")]
        public XPCollection<Mastro> Mastri
        {
            get { return GetCollection<Mastro>(nameof(Mastri)); }
        }

        public override string ToString()
        {
            return Descrizione;
        }

        protected override void OnDeleted()
        {
            // Removes from the front until the collection is empty instead of using foreach,
            // because removing items while enumerating would change the collection. This detaches
            // the Mastri before the base deletion runs, and Mastri has no DeleteOnRemove, so they
            // are not deleted.
            while (Mastri.Count > 0)
            {
                Mastri.Remove(Mastri[0]);
            }
            base.OnDeleted();
        }

        public int GetGiorniIntersezione(DateTime? inizio, DateTime? fine)
        {
            // A null bound falls back to each segment's own start or end. So passing both null
            // measures every segment in full, and passing only inizio cuts each segment at its
            // start side.
            return Segmenti.Sum(segmentoPeriodo => DateUtils.GetGiorniIntersezione(segmentoPeriodo.Inizio, segmentoPeriodo.Fine, inizio ?? segmentoPeriodo.Inizio, fine ?? segmentoPeriodo.Fine, true));
        }
        public int GetGiorniPeriodo()
        {
            return Segmenti.Sum(segmentoPeriodo => DateUtils.GetGiorniPeriodo(segmentoPeriodo.Inizio, segmentoPeriodo.Fine, true));
        }


        public PeriodoGestione() { }
        public PeriodoGestione(Session session) : base(session) { }

    }
}
