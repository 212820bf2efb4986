namespace TormeRa.Model.Gestioni.PreventiviConsuntivi {
    /// <summary>
    /// Modalità di aggregazione dei dati prospetti in preventivi e consuntivi
    /// </summary>
    public enum TipoRaggruppamentoPreventivoConsuntivo {
        /// <summary>
        /// Nessuno is fixed at 99, which leaves room for new grouping modes before it.
        /// </summary>
        Corpo,
        Gruppo,
        CategoriaGruppo,
        Nessuno = 99
    }
}
