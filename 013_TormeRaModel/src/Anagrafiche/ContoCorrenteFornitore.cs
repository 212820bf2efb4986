/*
 * Supplier bank account, stored in its own table and linked to one Fornitore, with aggregated
 * collections of supplier sites and transfer batches. An account with transfer batches reports
 * itself as not deletable and throws if deleted anyway. Otherwise its site links are passed to
 * RimuoviRelazione before the base deletion runs. Marking it as default clears the flag on the
 * supplier's other accounts, and its SIA code is its own.
 */
using TormeRa.Common.Attributes;
using TormeRa.Model.Pagamenti.Bonifici;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    [MapInheritance(MapInheritanceType.OwnTable), Validator(typeof(ContoCorrenteFornitoreValidator))]
    public class ContoCorrenteFornitore : ContoCorrente
    {
        private Fornitore _fornitore;

        public ContoCorrenteFornitore() { }

        public ContoCorrenteFornitore(Session session) : base(session) { }

        [Association("Fornitore-ContoCorrenteFornitore"), DisplayName("Fornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue<Fornitore>("Fornitore", ref _fornitore, value); }
        }

        [Association("ContoCorrenteFornitore-SedeFornitore"), Aggregated]
        public XPCollection<SedeFornitore> Sedi
        {
            get { return GetCollection<SedeFornitore>("Sedi"); }
        }

        [Association("ContoCorrenteFornitore-DistintaBonifico"), Aggregated, DoNotClone]
        public XPCollection<DistintaBonifico> DistinteBonifici
        {
            get { return GetCollection<DistintaBonifico>("DistinteBonifici"); }
        }

        public override bool IsDeletable()
        {
            // Any linked transfer batch blocks deletion; with none, the base class decides.
            if (DistinteBonifici.Count > 0)
            {
                return false;
            }
            return base.IsDeletable();
        }

        protected override void OnDeleting()
        {
            // The same check is repeated here, so a delete that bypasses IsDeletable still stops
            // with a ModelException before the site links are touched.
            if (DistinteBonifici.Count > 0)
            {
                throw new ModelException(this, "Conto corrente con bonifici collegati");
            }
            RimuoviRelazione(Sedi);
            base.OnDeleting();
        }

        protected override void ChangedPredefinito(ContoCorrente conto)
        {
            // Only a true flag triggers the clearing; for example, with three accounts where the
            // second becomes default, the first and third end up false. Without a Fornitore
            // nothing is touched.
            if (conto.Predefinito && Fornitore != null)
            {
                foreach (var c in Fornitore.ContiCorrenti)
                {
                    if (!c.Equals(conto))
                    {
                        c.Predefinito = false;
                    }
                }
            }
        }

        public override string GetCodiceSia()
        {
            return CodiceSia;
        }
    }
}
