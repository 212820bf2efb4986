/*
 * Builds the fixed-width 770 (2015 layout) submission file. The Compila overloads narrow
 * base-model input to Modello770_2015 and pass it to the list overload. That overload fills the
 * header RecordA, creates one Comunicazione per model and sets the RecordZ counters. GeneraFile
 * then writes RecordA, then each communication's B, E, F, H and J records in that order, and
 * RecordZ last. RecordA, Comunicazioni and RecordZ are the state shared between the two steps, so
 * Compila must run before GeneraFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.AgenziaEntrate.M770.A2015;
using FileHelpers;

namespace TormeRa.Tracciati.AgenziaEntrate.M770.M770_2015
{
    public class Tracciato770:ITracciato770
    {
        public RecordA RecordA { get; set; }
        public List<Comunicazione> Comunicazioni { get; set; }
        public RecordZ RecordZ { get; set; }

        public Tracciato770()
        {
            RecordA = new RecordA();
            RecordZ = new RecordZ();
            Comunicazioni = new List<Comunicazione>();
        }

        /// <summary>
        /// Needed between compilations because Compila appends to Comunicazioni rather than
        /// clearing it.
        /// </summary>
        public void Reset()
        {
            RecordA = new RecordA();
            RecordZ = new RecordZ();
            Comunicazioni = new List<Comunicazione>();
        }

        public void Compila(Model.AgenziaEntrate.M770.Modello770Base modello)
        {
            // Rejects a model of any other type, since the records built here follow the 2015
            // layout.
            if (!(modello is Model.AgenziaEntrate.M770.A2015.Modello770_2015))
                throw new Exception("Generatore utilizzato errato");

            var m770 = modello as Model.AgenziaEntrate.M770.A2015.Modello770_2015;
            List<Model.AgenziaEntrate.M770.A2015.Modello770_2015> listaM770 = new List<Modello770_2015>();
            listaM770.Add(m770);
            Compila(listaM770);
        }

        public void Compila(List<Model.AgenziaEntrate.M770.Modello770Base> modelli)
        {
            // A single element of the wrong type fails the whole batch before anything is filled.
            if (modelli.Any(x => !(x is Model.AgenziaEntrate.M770.A2015.Modello770_2015)))
                throw new Exception("Generatore utilizzato errato");

            List<Model.AgenziaEntrate.M770.A2015.Modello770_2015> listaM770 = new List<Modello770_2015>();

            foreach (Model.AgenziaEntrate.M770.A2015.Modello770_2015 m770 in modelli)
            {
                listaM770.Add(m770);
            }

            Compila(listaM770);
        }

        public void Compila(List<Model.AgenziaEntrate.M770.A2015.Modello770_2015> modelli)
        {
            // An empty list returns early and leaves RecordA, Comunicazioni and RecordZ as they
            // were.
            if (modelli.Count == 0) return;
            // All models must share one intermediary tax code, because RecordA holds only one and
            // takes it from the first model.
            if (modelli.Select(x => x.CodiceFiscaleIntermediario).Distinct().Count() > 1)
                throw new Exception("Codice fiscale intermediario non uniforme sui modelli selezionati");

            RecordA.CodiceFiscaleFornitore = modelli.First().CodiceFiscaleIntermediario;
            RecordA.ProgressivoInvio = 0;
            RecordA.TotaleInvii = 0;
            
            foreach (Modello770_2015 modello770 in modelli)
            {
                Comunicazione comunicazione = new Comunicazione();
                comunicazione.Compila(modello770);
                Comunicazioni.Add(comunicazione);
            }

            // Counts are summed over all of Comunicazioni, including entries from earlier calls.
            // For example, communications with 3 and 0 E records give NumRecordE 3, and if one of
            // the two has a null RecordF, NumRecordF is 1.
            RecordZ.NumRecordB = Comunicazioni.Count;
            RecordZ.NumRecordD = 0;
            RecordZ.NumRecordE = Comunicazioni.Sum(x => x.RecordsE.Count);
            RecordZ.NumRecordF = Comunicazioni.Sum(x => x.RecordF == null ? 0 : 1);
            RecordZ.NumRecordG = 0;
            RecordZ.NumRecordH = Comunicazioni.Sum(x => x.RecordsH.Count);
            RecordZ.NumRecordJ = Comunicazioni.Sum(x => x.RecordJ == null ? 0 : 1);
        
        }


        public void GeneraFile(string nomeFile)
        {
            // WriteFile starts the file with the header, and every later record is appended after
            // it.
            var engine = new FileHelpers.FixedFileEngine(typeof(RecordA));
            engine.WriteFile(nomeFile, new RecordA[] { RecordA });
            foreach (var comunicazione in Comunicazioni)
            {

                // A new engine is built for each record type because each engine is tied to the
                // type it was given.
                engine = new FileHelpers.FixedFileEngine(typeof(RecordB));
                engine.AppendToFile(nomeFile, comunicazione.RecordB);

                if (comunicazione.RecordsE.Count>0)
                {
                    engine = new FileHelpers.FixedFileEngine(typeof(RecordE));
                    comunicazione.RecordsE.ForEach(r => { engine.AppendToFile(nomeFile, r); });
                }

                if (comunicazione.RecordF != null)
                {
                    engine = new FileHelpers.FixedFileEngine(typeof(RecordF));
                    engine.AppendToFile(nomeFile, comunicazione.RecordF);
                }

                if (comunicazione.RecordsH.Count>0)
                {
                    engine = new FileHelpers.FixedFileEngine(typeof(RecordH));
                    comunicazione.RecordsH.ForEach(r => { engine.AppendToFile(nomeFile, r); });
                }

                if (comunicazione.RecordJ != null)
                {
                    engine = new FileHelpers.FixedFileEngine(typeof(RecordJ));
                    engine.AppendToFile(nomeFile, comunicazione.RecordJ);
                }

                               
            }

            // The trailer goes last, after the records of every communication.
            engine = new FileHelpers.FixedFileEngine(typeof(RecordZ));
            engine.AppendToFile(nomeFile, RecordZ);
        }
    }
}
