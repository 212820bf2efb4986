/*
 * Groups account rows under one ledger heading, and recomputes every total from the current Conti
 * list on each read, so rows added after construction are counted.
 */
using TormeRa.Model.Gestioni.PianoDeiConti;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public class MastroComparazionePreventivoConsuntivoDS
    {
        public MastroComparazionePreventivoConsuntivoDS(Mastro mastro)
        {
            Conti = new List<ContoComparazionePreventivoConsuntivoDS>();

            // codice viene formattato a due cifre
            Codice = string.Format("{0:00}", mastro.Codice);
            Descrizione = mastro.Descrizione;
        }



        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public List<ContoComparazionePreventivoConsuntivoDS> Conti { get; set; }

        /// <summary>
        /// An empty list gives zero; a null Conti makes these getters throw.
        /// </summary>
        public Decimal ImportoPreventivo { get => Conti.Sum(x => x.ImportoPreventivo); }
        public Decimal ImportoSpese { get => Conti.Sum(x => x.ImportoSpese); }
        /// <summary>
        /// Equals ImportoSpese minus ImportoPreventivo, because each row's imbalance is its own
        /// difference.
        /// </summary>
        public Decimal Sbilancio { get => Conti.Sum(x => x.Sbilancio); }
    }
}
