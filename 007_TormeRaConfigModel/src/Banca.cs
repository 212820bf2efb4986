/*
 * Persists a bank record through XPO. It holds the bank's name and its ABI code, and owns its
 * branch records through the Banca-Sportelli association. Both the description and the text form
 * come from the name.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using System;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// La banca è un'entità di gestione anagrafica contenente le tabelle dei codici ABI.
    /// </summary>
    public class Banca : Entity<Guid>
    {
        public Banca() :
            base()
        {
        }

        public Banca(Session session) : base(session)
        {
        }

        private string _abi;
        [Size(250)]
        [DisplayName("Istituto")]
        public string Istituto
        {
            get { return _istituto; }
            set { SetPropertyValue("Istituto", ref _istituto, value); }
        }

        private string _istituto;
        [Size(5)]
        [DisplayName("Abi")]
        public string Abi
        {
            get { return _abi; }
            set { SetPropertyValue("Abi", ref _abi, value); }
        }


        /// <summary>
        /// Branches are aggregated, and DeleteOnRemove deletes a branch when it is removed from
        /// this collection. The association name must match the one on Sportello.Banca.
        /// </summary>
        [Aggregated]
        [Association("Banca-Sportelli")]
        [DeleteOnRemove]
        public XPCollection<Sportello> Sportelli => GetCollection<Sportello>(nameof(Sportelli));

        public string Descrizione { get => Istituto; }

        public override string ToString() => Descrizione;
    }

}
