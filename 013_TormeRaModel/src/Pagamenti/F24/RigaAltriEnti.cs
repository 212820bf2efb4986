/*
 * Stores an "altri enti" row of a ModelloF24 in its own RigaAltriEntiF24 table, joined to the
 * table of the RigaAltriEntiGenerica base. It adds only the owning Modello link, and it is checked
 * by RigaAltriEntiValidator.
 */
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Pagamenti.F24
{
    [Validator(typeof(RigaAltriEntiValidator))]
    [Persistent("RigaAltriEntiF24")]
    [MapInheritance(MapInheritanceType.OwnTable)]
    public class RigaAltriEnti : RigaAltriEntiGenerica
    {
        private ModelloF24 _modello;

        public RigaAltriEnti()
        {
        }

        public RigaAltriEnti(Session session) : base(session)
        {
        }

        [Association("ModelloF24-RigaAltriEnti")]
        [DisplayName("Modello")]
        public ModelloF24 Modello
        {
            get { return _modello; }
            set { SetPropertyValue(nameof(Modello), ref _modello, value); }
        }
    }
}
