using TormeRa.Common;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Gestioni.Letture
{
    /// <summary>
    /// A holder role an entry applies to. Sorts by role, and ToString gives the role's name,
    /// which Lettura.SaveToXML writes and LoadFromXML parses back.
    /// </summary>
    public class LetturaRuoloVoce : TrackedEntity<Guid>, IComparable
    {
        public LetturaRuoloVoce() { }
        public LetturaRuoloVoce(Session session) : base(session) { }

        private LetturaVoce _voce;
        [Association("LetturaVoce-LetturaRuoloVoce")]
        public LetturaVoce Voce
        {
            get { return _voce; }
            set { SetPropertyValue(nameof(Voce), ref _voce, value); }
        }

        private RuoloIntestatario _ruolo;
        public RuoloIntestatario Ruolo
        {
            get { return _ruolo; }
            set { SetPropertyValue(nameof(Ruolo), ref _ruolo, value); }
        }

        public int CompareTo(object obj)
        {
            return obj is LetturaRuoloVoce other ? Ruolo.CompareTo(other.Ruolo) : 1;
        }

        public override string ToString()
        {
            return Ruolo.ToString();
        }
    }
}
