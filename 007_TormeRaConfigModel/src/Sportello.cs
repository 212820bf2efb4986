/*
 * Persists one bank branch through XPO: its CAB code, branch name, street, locality and two-letter
 * province code. It also holds the owning Banca, the other end of the Banca-Sportelli link. Its
 * description and text form are the branch name.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using System;

namespace TormeRa.ConfigModel
{
    public class Sportello : Entity<Guid>
    {
        public Sportello() :
            base()
        {
        }

        public Sportello(Session session) : base(session)
        {
        }

        private string _cab;
        /// <summary>
        /// The column is sized for five characters, the same width as Banca.Abi.
        /// </summary>
        [Size(5)]
        [DisplayName("Cab")]
        public string Cab
        {
            get { return _cab; }
            set { SetPropertyValue("Cab", ref _cab, value); }
        }

        private string _filiale;
        [Size(200)]
        [DisplayName("Filiale")]
        public string Filiale
        {
            get { return _filiale; }
            set { SetPropertyValue("Filiale", ref _filiale, value); }
        }

        private string _indirizzo;
        [Size(200)]
        [DisplayName("Indirizzo")]
        public string Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue("Indirizzo", ref _indirizzo, value); }
        }

        private string _localita;
        [Size(200)]
        [DisplayName("Localita")]
        public string Localita
        {
            get { return _localita; }
            set { SetPropertyValue("Localita", ref _localita, value); }
        }

        private string _siglaProvincia;
        /// <summary>
        /// Two characters only, enough for the province abbreviation.
        /// </summary>
        [Size(2)]
        [DisplayName("SiglaProvincia")]
        public string SiglaProvincia
        {
            get { return _siglaProvincia; }
            set { SetPropertyValue("SiglaProvincia", ref _siglaProvincia, value); }
        }

        private Banca _banca;
        /// <summary>
        /// Setting this adds the branch to the bank's Sportelli collection, because XPO keeps both
        /// ends of the named association in step.
        /// </summary>
        [Association("Banca-Sportelli")]
        [DisplayName("Banca")]
        public Banca Banca
        {
            get { return _banca; }
            set { SetPropertyValue("Banca", ref _banca, value); }
        }

        /// <summary>
        /// Returns Filiale unchanged, so ToString gives null until a branch name is set.
        /// </summary>
        public string Descrizione { get => Filiale; }

        public override string ToString() => Descrizione;
    }


}
