/*
 * Holds one report group of consuntivo accounts, identified by its set of grouping entries
 * (RipartizioneGruppoConsuntivoDS). AddConto loads each account's amount from the database and
 * appends the account as a row. Importo sums those rows. Equals counts two groups as the same when
 * they carry the same entries in any order. This lets MastroConsuntivoDS find an existing group
 * with List.IndexOf and merge accounts into it.
 */
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;


namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public class GruppoConsuntivoDS
    {
        public List<RipartizioneGruppoConsuntivoDS> Raggruppamenti { get; set; }
        public int Sort { get; set; }
        public string Gruppo { get; set; }

        public List<ContoConsuntivoDS> Conti { get; set; }

        public bool ForzaStampaTotale { get; set; }
        public decimal Importo
        {
            get
            {
                return Conti.Sum(x => x.Importo);
            }
        }

        public GruppoConsuntivoDS()
        {
            Conti = new List<ContoConsuntivoDS>();
            Raggruppamenti = new List<RipartizioneGruppoConsuntivoDS>();
        }

        /// <summary>
        /// Each call opens its own UnitOfWork and sums the Importo of every DettaglioRipartizione
        /// for this account. A null intestatari list keeps all holders; otherwise only details
        /// whose Intestatario id is in the list are counted.
        /// </summary>
        public void AddConto(ContoConsuntivo conto, List<Guid> intestatari = null)
        {
            using (var uow = new UnitOfWork())
            {
                var dettaglio = new XPQuery<DettaglioRipartizione>(uow).Where(d => d.ContoConsuntivo.Id == conto.Id && (intestatari == null || intestatari.Contains(d.Intestatario.Id)));
                Conti.Add(new ContoConsuntivoDS(conto, dettaglio.Sum(x => x.Importo)));
            }

        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 13;
                foreach (var r in Raggruppamenti)
                {
                    hashCode = (hashCode * 7) + r.GetHashCode();
                }

                return hashCode;
            }



        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            GruppoConsuntivoDS otherAsNull = obj as GruppoConsuntivoDS;
            if (otherAsNull == null)
            {
                return false;
            }

            // Two groups with no entries are equal, so all accounts without grouping or body
            // entries end up in a single group.
            if (Raggruppamenti.Count == 0 && otherAsNull.Raggruppamenti.Count == 0)
            {
                return true;
            }

            // When both groups have the same count and each entry here is found in the other
            // (using RipartizioneGruppoConsuntivoDS.Equals), the groups match regardless of entry
            // order.
            if (Raggruppamenti.Count != otherAsNull.Raggruppamenti.Count)
                return false;
            return Raggruppamenti.All(x => otherAsNull.Raggruppamenti.Contains(x));


        }
    }

    public class RipartizioneGruppoConsuntivoDS
    {
        public TipoRaggruppamentoPreventivoConsuntivo Tipo { get; set; }
        public string Categoria { get; set; }
        public string Raggruppamento { get; set; }


        /// <summary>
        /// A null Raggruppamento or Categoria hashes as zero.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((((13 * 7) + Tipo.GetHashCode()) * 7) + (Raggruppamento == null ? 0 : Raggruppamento.GetHashCode())) * 7 + (Categoria == null ? 0 : Categoria.GetHashCode());
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            RipartizioneGruppoConsuntivoDS asNull = obj as RipartizioneGruppoConsuntivoDS;
            if (asNull == null)
            {
                return false;
            }

            // Entries match on type, grouping text and category, with the strings compared by
            // value.
            return Tipo == asNull.Tipo && Raggruppamento == asNull.Raggruppamento && Categoria == asNull.Categoria;
        }
    }
}
