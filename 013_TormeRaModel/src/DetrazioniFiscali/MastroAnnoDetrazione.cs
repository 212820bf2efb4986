/*
 * Persistent XPO entity tying a piano-dei-conti Mastro to an AnnoDetrazione and owning the
 * ContoAnnoDetrazione rows for that year. Through IMastroElaborazione it hands those rows to
 * processing code as IContoElaborazione, while each conto returns it as its Mastro.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using Conto = TormeRa.Model.Gestioni.PianoDeiConti.Conto;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.DetrazioniFiscali
{
    [Validator(typeof(MastroAnnoDetrazioneValidator))]
    public class MastroAnnoDetrazione : TrackedEntity<Guid>, IMastroElaborazione
    {
        public MastroAnnoDetrazione()
            : base()
        {
        }

        public MastroAnnoDetrazione(Session session)
            : base(session)
        {
        }

        private AnnoDetrazione _anno;

        [Association("AnnoDetrazione-MastroAnnoDetrazione"), DisplayName(@"Anno")]
        public AnnoDetrazione Anno
        {
            get { return _anno; }
            set { SetPropertyValue("Anno", ref _anno, value); }
        }

        /// <summary>
        /// The type is written in full because the property below is also named Mastro.
        /// </summary>
        private Gestioni.PianoDeiConti.Mastro _mastro;

        [Association("Mastro-MastroAnnoDetrazione"), DisplayName(@"Mastro")]
        public Gestioni.PianoDeiConti.Mastro Mastro
        {
            get { return _mastro; }
            set { SetPropertyValue("Mastro", ref _mastro, value); }
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove: conti are deleted with this record or when removed from
        /// the collection.
        /// </summary>
        [Aggregated, Association("MastroAnnoDetrazione-ContoAnnoDetrazione"), DeleteOnRemove]
        public XPCollection<ContoAnnoDetrazione> ContiDetrazione => GetCollection<ContoAnnoDetrazione>("ContiDetrazione");

        /// <summary>
        /// Returns the same XPCollection, viewed as IContoElaborazione through interface
        /// covariance, not a copy, so additions to ContiDetrazione show up here.
        /// </summary>
        public IEnumerable<IContoElaborazione> ContiElaborazione
        {
            get
            {
                return ContiDetrazione;
            }
        }
    }
    
    public class MastroAnnoDetrazioneValidator : AbstractValidator<MastroAnnoDetrazione>
    {
    }
}
