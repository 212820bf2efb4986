using System;
using System.Collections.Generic;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using System.Linq;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi.DataSources
{
    public class ReportProspettoRateDS
    {
        public Model.Gestioni.PreventiviConsuntivi.Preventivi.Preventivo Preventivo { get; set; }
        public List<ProspettoColonnaDS> Colonne { get; set; }
        public List<ProspettoIntestatarioDS> Intestatari { get; set; }
        public List<TrasferimentoSaldoPreventivoDS> TrasferimentoSaldoPreventivo { get; set; }

        /// <summary>
        /// Ritorna prospetti associati ad un corpo, return gerarchia escluse
        /// </summary>
        /// <param name="corpo"></param>
        /// <returns></returns>
        public IEnumerable<ProspettoIntestatarioDS> GetProspettiCorpo(Corpo corpo)
        {
            // Matches by Id rather than by reference, so a Corpo instance loaded separately still
            // finds its holders.
            if (corpo != null)
                return Intestatari.Where(i => i.Intestatario.UnitaImmobiliare.Corpo != null && i.Intestatario.UnitaImmobiliare.Corpo.Id == corpo.Id);

            // With a null corpo, this returns only the holders whose unit has no building block at
            // all, not every holder.
            return Intestatari.Where(i => i.Intestatario.UnitaImmobiliare.Corpo == null);
        }

        /// <summary>
        /// Ritorna prospetti inseriti in un gruppo corpo
        /// </summary>
        /// <param name="gruppoCorpo"></param>
        /// <returns></returns>
        public IEnumerable<ProspettoIntestatarioDS> GetProspettiGruppo(string gruppoCorpo)
        {
            // This is plain string equality, so a null gruppoCorpo selects the holders that have
            // no group.
            return Intestatari.Where(i => i.GruppoCorpo == gruppoCorpo);
        }
    }

    public class ProspettoColonnaDS
    {
        public int NumeroColonna { get; set; }
        public TipoColonnaProspetto TipoColonna { get; set; }
        public string Intestazione { get; set; }
        //indica la rata al quale fa riferimento la colonna
        public int NumeroRata { get; set; }
        //indica la data della rata al quale fa riferimento la colonna
        public DateTime? DataRata { get; set; }
    }

}
