/*
 * Contact person of an administrators' office, stored in its own table with only the extra link to
 * StudioAmministratori, one side of the StudioAmministratori-ReferenteStudio association, and
 * checked by ReferenteStudioValidator.
 */
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.Anagrafiche
{
    [MapInheritance(MapInheritanceType.OwnTable), Validator(typeof(ReferenteStudioValidator))]
    public class ReferenteStudio : Referente
    {
        private StudioAmministratori _studioAmministratori;

        public ReferenteStudio() { }

        public ReferenteStudio(Session session) : base(session) { }

        [Association("StudioAmministratori-ReferenteStudio"), DisplayName("Studio Amministratori")]
        public StudioAmministratori StudioAmministratori
        {
            get { return _studioAmministratori; }
            set { SetPropertyValue<StudioAmministratori>("StudioAmministratori", ref _studioAmministratori, value); }
        }
    }
}
