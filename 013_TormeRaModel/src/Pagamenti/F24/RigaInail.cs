/*
 * Stores an INAIL row of a ModelloF24 in its own RigaInailF24 table, joined to the table of the
 * RigaInailGenerica base. It adds only the owning Modello link, and it is checked by
 * RigaInailValidator.
 */
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Pagamenti.F24
{
    [Validator(typeof(RigaInailValidator))]
    [Persistent("RigaInailF24")]
    [MapInheritance(MapInheritanceType.OwnTable)]
    public class RigaInail : RigaInailGenerica
    {
        private ModelloF24 _modello;

        public RigaInail()
        {
        }

        public RigaInail(Session session) : base(session)
        {
        }

        [Association("ModelloF24-RigaInail")]
        [DisplayName("Modello")]
        public ModelloF24 Modello
        {
            get { return _modello; }
            set { SetPropertyValue(nameof(Modello), ref _modello, value); }
        }
    }
}
