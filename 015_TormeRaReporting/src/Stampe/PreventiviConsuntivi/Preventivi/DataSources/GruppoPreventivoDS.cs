/*
 * Collects the accounts that share one set of groupings inside a ledger and exposes their summed
 * amount. Equality and hashing depend only on Raggruppamenti, so a ledger can find an existing
 * group for a new account with a list lookup. AddConto then attaches the account, with its amount
 * taken from allocation details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Extensions;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using DevExpress.Xpo;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    public class GruppoPreventivoDS
    {
        public List<RipartizioneGruppoPreventivoDS> Raggruppamenti { get; set; }
        public int Sort { get; set; }
        public String Gruppo { get; set; }
        /// <summary>
        /// Computed on each read from the current Conti, so it reflects accounts added or removed
        /// later.
        /// </summary>
        public decimal Importo { get { return Conti.Sum(x => x.Importo); } }
        public List<Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources.ContoPreventivoDS> Conti { get; set; }

        public bool ForzaStampaTotale { get; set; }

        public GruppoPreventivoDS()
        {
            Conti = new List<Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources.ContoPreventivoDS>();
            Raggruppamenti = new List<RipartizioneGruppoPreventivoDS>();
        }

        public void AddConto(Model.Gestioni.PreventiviConsuntivi.Preventivi.ContoPreventivo conto, List<Guid> intestatari = null)
        {
            using (var session = new UnitOfWork())
            {
                // Sums the allocation details of this account; a null holder list takes all
                // holders, otherwise only those whose Id is listed.
                var xpq = new XPQuery<DettaglioRipartizione>(session).Where(
                    d => d.ContoPreventivo.Id == conto.Id &&
                    (intestatari == null || intestatari.Contains(d.Intestatario.Id)));

                Conti.Add(new Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources.ContoPreventivoDS(conto, xpq.Sum(x => x.Importo)));
            }

        }

        public override int GetHashCode()
        {

            int hashcode = 13;
            foreach (var item in Raggruppamenti)
            {
                hashcode = (hashcode * 7) + item.GetHashCode();
            }
            return hashcode;
        }

        public override bool Equals(Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            GruppoPreventivoDS p = obj as GruppoPreventivoDS;
            if (p == null)
            {
                return false;
            }

            if (Raggruppamenti.Count != p.Raggruppamenti.Count)
            {
                return false;
            }
            // Two groups with no groupings are equal, so all accounts without groupings end up in
            // one group.
            if (Raggruppamenti.Count == 0 && p.Raggruppamenti.Count == 0)
            {
                return true;
            }
            if (Raggruppamenti.Count != p.Raggruppamenti.Count)
            {
                return false;
            }

            // Each grouping here must be found in the other list by its own equality; with equal
            // counts this check does not depend on order.
            return Raggruppamenti.All(x => p.Raggruppamenti.Contains(x));


        }
    }
}
