/*
 * Bank account of an administrators' office, stored in its own table and linked to one
 * StudioAmministratori. Setting it as default clears the flag on the office's other accounts, and
 * its SIA code can be taken from the office when the account has none of its own.
 */
using TormeRa.Common.Utils;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    [MapInheritance(MapInheritanceType.OwnTable), Validator(typeof(ContoCorrenteStudioValidator))]
    public class ContoCorrenteStudio : ContoCorrente
    {
        private StudioAmministratori _studioAmministratori;

        public ContoCorrenteStudio() { }

        public ContoCorrenteStudio(Session session) : base(session) { }

        [Association("StudioAmministratori-ContoCorrenteStudio"), DisplayName("Studio Amministratori")]
        public StudioAmministratori StudioAmministratori
        {
            get { return _studioAmministratori; }
            set { SetPropertyValue<StudioAmministratori>("StudioAmministratori", ref _studioAmministratori, value); }
        }

        /// <summary>
        /// Like the supplier and subject versions, this clears the flag on every other office account
        /// only when conto.Predefinito is set.
        /// </summary>
        protected override void ChangedPredefinito(ContoCorrente conto)
        {
            // Without a linked office the method does nothing.
            if (conto.Predefinito && StudioAmministratori != null)
            {
                foreach (var c in StudioAmministratori.ContiCorrenti)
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
            // Both codes are read before the call, so StudioAmministratori must be set here; the
            // account's own CodiceSia is passed first and the office's second.
            return StringUtils.FirstNotNullNotEmpty(CodiceSia, StudioAmministratori.CodiceSia);
        }
    }
}
