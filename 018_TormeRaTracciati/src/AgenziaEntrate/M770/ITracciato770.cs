using System.Collections.Generic;
using TormeRa.Model.AgenziaEntrate.M770;

namespace TormeRa.Tracciati.AgenziaEntrate.M770
{
    /// <summary>The 770 file generators: fill from one or more returns, then write the file.</summary>
    public interface ITracciato770
    {
        void Reset();

        void Compila(Modello770Base modello);

        void Compila(List<Modello770Base> modelli);

        void GeneraFile(string nomeFile);
    }
}
