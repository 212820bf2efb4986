/*
 * Holds the amount of one Conto within a MastroConsuntivo, together with its split among
 * intestatari and among subentri. GetRipartizioneIntestatario adds up the unrounded split amounts;
 * Consuntivo.GetArrotondamentoConto then rounds those sums and compares them with Importo.
 */
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi.Validation;
using TormeRa.Model.Gestioni.Subentri;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    [ValidatorAttribute(typeof(ContoConsuntivoValidator))]
    public class ContoConsuntivo : TrackedEntity<System.Guid>, IContoElaborazione
    {
        private MastroConsuntivo _mastroConsuntivo;
        private Conto _conto;
        private decimal _importo;
        private decimal? _contributoScontoImporto;

        /// <summary>
        /// Attaches a split detail by setting its ContoConsuntivo reference, the side the
        /// Ripartizioni collection is built from.
        /// </summary>
        public void AssociaDettaglioRipartizione(DettaglioRipartizione dettaglioRipartizione)
        {
            dettaglioRipartizione.ContoConsuntivo = this;
        }

        public IMastroElaborazione Mastro => MastroConsuntivo;

        /// <summary>
        /// For mastro code 3 and conto code 12 this yields "03/012 " followed by Conto.Descrizione,
        /// since the 00 and 000 formats zero-pad numeric codes. Both MastroConsuntivo and Conto
        /// must be set.
        /// </summary>
        public string DescrizioneLookupEstesa => $"{MastroConsuntivo.Mastro.Codice:00}/{Conto.Codice:000} {Conto.Descrizione}";

        public string DescrizioneLookupEstesaMastro => MastroConsuntivo.Mastro.DescrizioneLookupEstesa;

        /// <summary>
        /// Sums every split entry whose intestatario has the same Id, so several entries for one
        /// intestatario add up and none gives 0. No rounding is applied here.
        /// </summary>
        public decimal GetRipartizioneIntestatario(IntestatarioUnitaImmobiliare intestatario)
        {
            return Ripartizioni.Where(r => r.Intestatario.Id == intestatario.Id)
                               .Sum(r => r.Importo);
        }

        public ContoConsuntivo()
        {

        }

        public ContoConsuntivo(Session session)
            : base(session) 
        {

        }

        [Association("MastroConsuntivo-ContoConsuntivo")]
        [DisplayName("MastroConsuntivo")]
        public MastroConsuntivo MastroConsuntivo {
            get { return _mastroConsuntivo; }
            set { SetPropertyValue("MastroConsuntivo", ref _mastroConsuntivo, value); }
        }

        [Association("Conto-ContoConsuntivo")]
        [DisplayName("Conto")]
        public Conto Conto {
            get { return _conto; }
            set { SetPropertyValue("Conto", ref _conto, value); }
        }

        [DisplayName("Importo")]
        public decimal Importo {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }


        /// <summary>
        /// Aggregated with DeleteOnRemove, so split details are deleted with the conto or when
        /// removed from this collection; the subentro splits below behave the same way.
        /// </summary>
        [Aggregated]
        [Association("ContoConsuntivo-DettaglioRipartizione")]
        [DeleteOnRemove]
        public XPCollection<DettaglioRipartizione> Ripartizioni
        {
            get
            {
                return GetCollection<DettaglioRipartizione>("Ripartizioni");
            }
        }


        [Aggregated]
        [Association("ContoConsuntivo-RipartizioneSubentro")]
        [DeleteOnRemove]
        public XPCollection<RipartizioneSubentro> RipartizioniSubentro
        {
            get
            {
                return GetCollection<RipartizioneSubentro>("RipartizioniSubentro");
            }
        }

        /// <summary>
        /// Nullable, so an amount never set stays distinct from zero.
        /// </summary>
        public decimal? ContributoScontoImporto {
            get { return _contributoScontoImporto; }
            set { SetPropertyValue("ContributoScontoImporto", ref _contributoScontoImporto, value); }
        }
    }
}
