/*
 * One dated range inside a PeriodoGestione. The owning period sorts its segments by Inizio and
 * sums their day counts, so these two dates drive every period length.
 */
using System;
using DevExpress.Xpo;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
using System.ComponentModel.DataAnnotations;
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Gestioni.PianoDeiConti;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni
{
    [FluentValidation.Attributes.Validator(typeof(SegmentoPeriodoValidator))]
    public class SegmentoPeriodo : Entity<Guid>

    {
        /// <summary>
        /// Uses the same association name as PeriodoGestione.Segmenti, so XPO keeps this reference
        /// and that collection in step.
        /// </summary>
        PeriodoGestione _periodo;
        [DisplayName("Periodo")]
        [Association("PeriodoGestione-SegmentoPeriodo")]
        public PeriodoGestione Periodo
        {
            get { return _periodo; }
            set { SetPropertyValue(nameof(Periodo), ref _periodo, value); }
        }

        DateTime _inizio;
        /// <summary>
        /// Both Inizio and Fine pass through StripTimeConverter between the property and the stored
        /// column. Nothing in this class checks that Inizio comes before Fine.
        /// </summary>
        [DisplayName("Inizio")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime Inizio
        {
            get { return _inizio; }
            set { SetPropertyValue(nameof(Inizio), ref _inizio, value); }
        }

        DateTime _fine;


        [DisplayName("Fine")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime Fine
        {
            get { return _fine; }
            set { SetPropertyValue(nameof(Fine), ref _fine, value); }
        }

        string _descrizione;

        
        /// <summary>
        /// Has no Size attribute, so the column gets XPO's default string length.
        /// PeriodoGestione.Descrizione, by contrast, is capped at 50.
        /// </summary>
        [DisplayName("Descrizione")]

        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        public SegmentoPeriodo() { }
        public SegmentoPeriodo(Session session) : base(session) { }
    }
}
