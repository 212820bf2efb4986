/*
 * Builds the flat list of balance rows that a closing-statement report prints, from the management
 * period of a Consuntivo. Each holder balance gives one row, and each balance transfer gives a row
 * for the holder it leaves (Ingresso false) and, through the holder it reaches (Ingresso true),
 * another. The constructor stores its inputs and then runs AggiornaSaldi, so RegistroSaldi is
 * filled as soon as the object exists. Config is only stored here.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Reporting.PrintConfig;
using MoreLinq;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    /// <summary>
    /// One report row; Ingresso tells its kind: null for a plain holder balance, false for a
    /// transfer sent to another holder, true for one received.
    /// </summary>
    public class TRegistroSaldi
    {
        public TRegistroSaldi()
        {
        }

        /// <summary>
        /// Holds the source item, either a holder balance or a transfer, typed as object so both
        /// kinds fit.
        /// </summary>
        public object Registro { get; set; }

        public decimal Importo { get; set; }

        public TipoSaldo TipoSaldo { get; set; }

        public string Descrizione { get; set; }
        /// <summary>
        /// Empty for plain balances; for transfers it names the other holder of the pair.
        /// </summary>
        public string Descrizione1 { get; set; }
        public Gestione Gestione { get; set; }
        public bool? Ingresso { get; set; }
    }

    public class RiepilogoTrasferimentoSaldiDS
    {
        public Consuntivo Consuntivo { get; set; }
        public GenericPrintConfig Config { get; set; }
        public List<TRegistroSaldi> RegistroSaldi { get; set; }

        public RiepilogoTrasferimentoSaldiDS(Consuntivo consuntivo, GenericPrintConfig config)
        {
            Consuntivo = consuntivo;
            Config = config;
            AggiornaSaldi();
        }

        /// <summary>
        /// Replaces RegistroSaldi with a new list each call, so calling it again gives no
        /// duplicates; rows are first collected in a work list and then sorted once.
        /// </summary>
        private void AggiornaSaldi()
        {
            RegistroSaldi = new List<TRegistroSaldi>();
            var wrkRegistroSaldi = new List<TRegistroSaldi>();
            Consuntivo.Gestione.SaldiIntestatari.OrderBy(s => s.Descrizione).ForEach(s =>
            {
                wrkRegistroSaldi.Add(new TRegistroSaldi()
                {
                    Registro = s,
                    Gestione = s.Gestione,
                    Descrizione = s.Intestatario.DescrizioneConUnita,
                    Descrizione1 = "",
                    Importo = s.Importo,
                    Ingresso = null,
                    TipoSaldo = s.TipoSaldo
                });
            });
            // Descrizione is always the holder whose side the row shows: the origin for outgoing
            // rows, the destination for incoming ones, with the counterpart in Descrizione1.
            Consuntivo.Gestione.Intestatari.ForEach(i =>
            {
                i.TrasferimentiSaldoVersoAltri.OrderBy(t => t.IntestatarioOrigine.DescrizioneConUnita).ForEach(x =>
                {
                    wrkRegistroSaldi.Add(new TRegistroSaldi()
                    {
                        Registro = x,
                        Gestione = x.IntestatarioOrigine.Gestione,
                        Descrizione = x.IntestatarioOrigine.DescrizioneConUnita,
                        Descrizione1 = x.IntestatarioDestinazione.DescrizioneConUnita,
                        Importo = x.Importo,
                        Ingresso = false,
                        TipoSaldo = x.TipoSaldo
                    });
                });
                i.TrasferimentiSaldoDaAltri.OrderBy(t => t.IntestatarioDestinazione.DescrizioneConUnita).ForEach(x =>
                {
                    wrkRegistroSaldi.Add(new TRegistroSaldi()
                    {
                        Registro = x,
                        Gestione = x.IntestatarioDestinazione.Gestione,
                        Descrizione = x.IntestatarioDestinazione.DescrizioneConUnita,
                        Descrizione1 = x.IntestatarioOrigine.DescrizioneConUnita,
                        Importo = x.Importo,
                        Ingresso = true,
                        TipoSaldo = x.TipoSaldo
                    });
                });
            });
            // LINQ OrderBy is stable, so rows with equal Descrizione keep their collection order:
            // for example a holder's balance row stays ahead of its transfer rows.
            RegistroSaldi.AddRange(wrkRegistroSaldi.OrderBy(r => r.Descrizione));
        }
    }
}
