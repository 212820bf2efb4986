/*
 * Persistent XPO row that pairs a Cap, a Localita and a Prefisso with one owning Comune. Every
 * setter goes through SetPropertyValue so the session sees the change. The Comune reference is the
 * single side of the "Comune-CapComune" association; its many side is the collection on Comune.
 */
using TormeRa.Common;

using DevExpress.Xpo;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Lookups
{
    public class CapComune : Entity<int>
    {
        string _cap = null;

        [Size(10)]
        [DisplayName("Cap")]
        public string Cap
        {
            get
            {
                return _cap;
            }
            set
            {
                SetPropertyValue<string>("Cap", ref _cap, value);
            }
        }
        string _localita = null;
        [Size(150)]
        [DisplayName("Localita")]
        public string Localita
        {
            get
            {
                return _localita;
            }
            set
            {
                SetPropertyValue<string>("Localita", ref _localita, value);
            }
        }
        string _prefisso = null;
        [Size(10)]
        [DisplayName("Prefisso")]
        public string Prefisso
        {
            get
            {
                return _prefisso;
            }
            set
            {
                SetPropertyValue<string>("Prefisso", ref _prefisso, value);
            }
        }

        /// <summary>
        /// XPO pairs this reference with the collection on Comune by this exact string, so renaming
        /// it on one side only breaks the link between the two ends.
        /// </summary>
        Comune _comune = null;
        [Association(@"Comune-CapComune"), DisplayName("Comune")]
        public Comune Comune
        {
            get
            {
                return _comune;
            }
            set
            {
                SetPropertyValue<Comune>("Comune", ref _comune, value);
            }
        }
        public CapComune() { }
        public CapComune(Session session) : base(session) { }
    }
}
