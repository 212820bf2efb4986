/*
 * ContoPreventivo is an XPO-persisted row that ties one Conto to one MastroPreventivo and holds
 * that account's amount, comment and three aggregated child collections. AggiornaTotaleConto
 * rebuilds Importo from the individual expense rows only when the parent master uses the
 * AdPersonam criterion, so amounts on other accounts stay as they were set. MastroPreventivo
 * totals these Importo values. DettaglioRipartizione rows are linked through
 * AssociaDettaglioRipartizione, which sets the reference side of the association behind
 * Ripartizioni.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.Subentri;
using System.Linq;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
    [ValidatorAttribute(typeof(ContoPreventivoValidator))]
    public class ContoPreventivo : ConvertedEntity<Guid>, IContoElaborazione
    {
        public void AggiornaTotaleConto()
        {
            // A null MastroPreventivo or Mastro, or any other criterion, returns without touching
            // Importo, so amounts entered directly are kept.
            if (MastroPreventivo?.Mastro == null || MastroPreventivo.Mastro.CriterioRiparto != CriterioRiparto.AdPersonam)
            {
                return;
            }

            // Example: two expense rows of 100.50 and 49.50 give an Importo of 150.00, and an
            // empty collection gives 0.
            Importo = SpeseAdPersonam.Sum(x => x.Importo);
        }


        /// <summary>
        /// The master code is padded to two digits and the account code to three, so master 3,
        /// account 7 and description Cassa give "03/007 Cassa". MastroPreventivo.Mastro and Conto
        /// must both be set before this is read.
        /// </summary>
        public string DescrizioneLookupEstesa => $"{MastroPreventivo.Mastro.Codice:00}/{Conto.Codice:000} {Conto.Descrizione}";
        public string DescrizioneLookupEstesaMastro => MastroPreventivo.Mastro.DescrizioneLookupEstesa;

        public void AssociaDettaglioRipartizione(DettaglioRipartizione dettaglioRipartizione)
        {
            dettaglioRipartizione.ContoPreventivo = this;
        }


        private string _commento;
        private Conto _conto;
        private decimal _importo;
        private MastroPreventivo _mastroPreventivo;
        
        /// <summary>
        /// Returns the same parent object as MastroPreventivo, typed as IMastroElaborazione.
        /// </summary>
        public IMastroElaborazione Mastro => MastroPreventivo;

        public ContoPreventivo() { }
        public ContoPreventivo(Session session) : base(session) { }

        [DisplayName("Conto"), Association("Conto-ContoPreventivo")]
        public Conto Conto { get { return _conto; } set { SetPropertyValue(nameof(Conto), ref _conto, value); } }
       

        [DisplayName("MastroPreventivo"), Association("MastroPreventivo-ContoPreventivo")]
        public MastroPreventivo MastroPreventivo { get { return _mastroPreventivo; } set { SetPropertyValue(nameof(MastroPreventivo), ref _mastroPreventivo, value); } }

        [DisplayName("Commento"), Size(SizeAttribute.Unlimited)]
        public string Commento { get { return _commento; } set { SetPropertyValue(nameof(Commento), ref _commento, value); } }

        [DisplayName("Importo")]
        public decimal Importo { get { return _importo; } set { SetPropertyValue(nameof(Importo), ref _importo, value); } }

        /// <summary>
        /// With Aggregated and DeleteOnRemove, a child is deleted when it is removed from the
        /// collection, not just unlinked. The same holds for the two collections below.
        /// </summary>
        [Aggregated, Association("ContoPreventivo-SpesaAdPersonamPreventivo"), DeleteOnRemove()]
        public XPCollection<SpesaAdPersonamPreventivo> SpeseAdPersonam { get { return GetCollection<SpesaAdPersonamPreventivo>(nameof(SpeseAdPersonam)); } }

        [Aggregated, Association("ContoPreventivo-DettaglioRipartizione"), DeleteOnRemove()]
        public XPCollection<DettaglioRipartizione> Ripartizioni { get { return GetCollection<DettaglioRipartizione>(nameof(Ripartizioni)); } }

        [Aggregated, Association("ContoPreventivo-RipartizioneSubentro"), DeleteOnRemove()]
        public XPCollection<RipartizioneSubentro> RipartizioniSubentro { get { return GetCollection<RipartizioneSubentro>(nameof(RipartizioniSubentro)); } }

        
        /// <summary>
        /// Nullable, so "no value" stays distinct from an explicit zero.
        /// </summary>
        private decimal? _contributoScontoImporto;

        public decimal? ContributoScontoImporto
        {
            get
            {
                return _contributoScontoImporto;
            }
            set
            {
                SetPropertyValue(nameof(ContributoScontoImporto), ref _contributoScontoImporto, value);
            }
        }
        

    }
    public class ContoPreventivoValidator : AbstractValidator<ContoPreventivo>
    {
        public ContoPreventivoValidator()
        {
        }
    }
}
