/*
 * Persistent XPO entity linking one Conto to a MastroAnnoDetrazione for tax-deduction processing.
 * It owns Ripartizioni and DettaglioSpese children, which are deleted with it and when removed
 * from its collections. Through IContoElaborazione it exposes its parent as Mastro, and
 * MastroAnnoDetrazione returns these records as its ContiElaborazione, so processing code can walk
 * mastro to conti and back. The two importo properties are working values that are not stored.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using Conto = TormeRa.Model.Gestioni.PianoDeiConti.Conto;
using Gestione = TormeRa.Model.Gestioni.Gestione;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// The attached validator declares no rules, so validation of this entity never fails on its
    /// account.
    /// </summary>
    [Validator(typeof(ContoAnnoDetrazioneValidator))]
    public class ContoAnnoDetrazione : TrackedEntity<Guid>, IContoElaborazione
    {
        public ContoAnnoDetrazione()
            : base()
        {
        }

        public ContoAnnoDetrazione(Session session)
            : base(session)
        {
        }

        private MastroAnnoDetrazione _mastroDetrazione;

        [Association("MastroAnnoDetrazione-ContoAnnoDetrazione"), DisplayName(@"MastroDetrazione")]
        public MastroAnnoDetrazione MastroDetrazione
        {
            get { return _mastroDetrazione; }
            set { SetPropertyValue("MastroDetrazione", ref _mastroDetrazione, value); }
        }

        private Conto _conto;

        [Association("Conto-ContoAnnoDetrazione"), DisplayName(@"Conto")]
        public Conto Conto
        {
            get { return _conto; }
            set { SetPropertyValue("Conto", ref _conto, value); }
        }

        /// <summary>
        /// Aggregated makes these children get deleted with this record, and DeleteOnRemove also
        /// deletes a child as soon as it is removed from the collection, not just unlinked.
        /// </summary>
        [Aggregated, Association("ContoAnnoDetrazione-DettaglioRipartizione"), DeleteOnRemove]
        public XPCollection<DettaglioRipartizione> Ripartizioni => GetCollection<DettaglioRipartizione>("Ripartizioni");

        [Aggregated, Association("ContoAnnoDetrazione-DettaglioSpesaContoDetrazione"), DeleteOnRemove]
        public XPCollection<DettaglioSpesaContoDetrazione> DettaglioSpese => GetCollection<DettaglioSpesaContoDetrazione>("DettaglioSpese");

        /// <summary>
        /// Not saved to the database: these values are set by callers during processing and are
        /// lost when the object is reloaded.
        /// </summary>
        [NonPersistent]
        public decimal ImportoDaElaborare { get; set; }

        [NonPersistent]
        public decimal ImportoDeducibile { get; set; }

        private TipologiaInterventoDetrazione? _tipoIntervento;

        public TipologiaInterventoDetrazione? TipoIntervento
        {
            get { return _tipoIntervento; }
            set { SetPropertyValue("TipoIntervento", ref _tipoIntervento, value); }
        }

        /// <summary>
        /// Setting the child's reference is the many side of the association, which XPO keeps in
        /// sync with Ripartizioni, so no explicit Add is needed.
        /// </summary>
        public void AssociaDettaglioRipartizione(DettaglioRipartizione dettaglioRipartizione)
        {
            dettaglioRipartizione.ContoDetrazione = this;
        }

        /// <summary>
        /// Lets processing code reach the parent through IMastroElaborazione; it is null when
        /// MastroDetrazione is unset.
        /// </summary>
        public IMastroElaborazione Mastro
        {
            get
            {
                return MastroDetrazione;
            }
        }

        /// <summary>
        /// Filters Ripartizioni in memory, keeping those whose Intestatario belongs to unit idUnita
        /// and has a quota for idSoggetto. Example: an Intestatario on unit U with quotas for
        /// soggetti A and B matches (A,U) and (B,U) but not (A,V).
        /// </summary>
        public IEnumerable<DettaglioRipartizione> GetRipartizioniDetrazione(Guid idSoggetto, Guid idUnita)
        {
            return Ripartizioni.Where(x => x.Intestatario.QuoteDetrazioneSoggetti.Any(xQuota => xQuota.Soggetto.Id == idSoggetto) && x.Intestatario.UnitaImmobiliare.Id == idUnita);
        }
    }
    
    
    public class ContoAnnoDetrazioneValidator : AbstractValidator<ContoAnnoDetrazione>
    {
    }
}
