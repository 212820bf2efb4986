/*
 * Stores an INPS row of a ModelloF24 in its own RigaInpsF24 table, joined to the table of the
 * RigaInpsGenerica base. It adds only the owning Modello link, and it is checked by
 * RigaInpsValidator.
 */
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Pagamenti.F24
{
    [Validator(typeof(RigaInpsValidator))]
    [Persistent("RigaInpsF24")]
    [MapInheritance(MapInheritanceType.OwnTable)]
    public class RigaInps : RigaInpsGenerica
    {
        private ModelloF24 _modello;

        public RigaInps()
        {
        }

        public RigaInps(Session session) : base(session)
        {
        }

        [Association("ModelloF24-RigaInps")]
        [DisplayName("Modello")]
        public ModelloF24 Modello
        {
            get { return _modello; }
            set { SetPropertyValue(nameof(Modello), ref _modello, value); }
        }
    }
}
