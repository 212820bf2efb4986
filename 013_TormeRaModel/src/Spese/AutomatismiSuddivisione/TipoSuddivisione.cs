namespace TormeRa.Model.Spese.AutomatismiSuddivisione {
    /// <summary>
    /// With Parti, the entry amount has to be changed when it is selected, or the automatic rule
    /// dropped.
    /// </summary>
    public enum TipoSuddivisione {
        Percentuale=0,
        /// <summary>
        /// Parti, modificare l imporato della registrazione in fase di selezione specifica o annulla automatismo
        /// </summary>
        Parti=1
    }
}
