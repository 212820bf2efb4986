/*
 * Subject bank account in its own table, linked to one Soggetto, with an aggregated collection of
 * transfer batches marked DoNotClone. Setting it as default clears the flag on the subject's other
 * accounts, and GetCodiceSia returns the account's own code with no fallback.
 */
using TormeRa.Common.Attributes;
using TormeRa.Model.Pagamenti.Bonifici;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    [MapInheritance(MapInheritanceType.OwnTable), Validator(typeof(ContoCorrenteSoggettoValidator))]
    public class ContoCorrenteSoggetto : ContoCorrente
    {
        private Soggetto _soggetto;

        public ContoCorrenteSoggetto() { }

        public ContoCorrenteSoggetto(Session session) : base(session) { }

        [Association("Soggetto-ContoCorrenteSoggetto"), DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue<Soggetto>("Soggetto", ref _soggetto, value); }
        }

        [Association("ContoCorrenteSoggetto-DistintaBonifico"), Aggregated, DoNotClone]
        public XPCollection<DistintaBonificoSoggetto> DistinteBonificiSoggetti
        {
            get { return GetCollection<DistintaBonificoSoggetto>("DistinteBonificiSoggetti"); }
        }

        protected override void ChangedPredefinito(ContoCorrente conto)
        {
            // A false flag or a missing Soggetto leaves the other accounts untouched; the account
            // passed in is recognised through Equals and skipped.
            if (conto.Predefinito && Soggetto != null)
            {
                foreach (var c in Soggetto.ContiCorrenti)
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
