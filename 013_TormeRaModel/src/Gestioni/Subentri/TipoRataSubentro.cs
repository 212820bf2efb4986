namespace TormeRa.Model.Gestioni.Subentri {
    /// <summary>
    /// Regolamentazione versamenti e verifiche
    /// Uscita
    /// - La rata associata al subentro NON viene considerata nella somma rate, la rata NON viene verifiicata in quanto di subentro e non reale (.si.FlagNoVerificaVersamenti)
    /// - ci possono essere versamenti associati alla rata di subentro
    /// - se esistono versamenti presenti sulla Rataa normale, questi vengono sommati e messi nello scalare del nuovo intestario associato e segnati con il subentro id
    /// </summary>
    public enum TipoRataSubentro {
        /// <summary>
        /// Subentro instalments are left out of the instalment total and their payments are not
        /// checked. Payments on the ordinary instalment move to the new owner's running balance.
        /// </summary>
        Acconto,
        Ordinaria,
        Straordinaria,
        Subentro,
        Dilazione,
        Conguaglio,
    }
}
