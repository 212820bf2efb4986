namespace TormeRa.Common.Enums.CertificazioneUnica
{
    /// <summary>
    /// Specifica il tipo di comunicazione della CU
    /// </summary>
    public enum TipoComunicazione
    {
        /// <summary>
        /// Comunicazione Ordinaria di cui all’articolo 4, comma 6bis, del decreto del Presidente della Repubblica 22 luglio 1998, n. 322.
        /// </summary>
        Ordinaria,
        /// <summary>
        /// Comunicazione Annullativa di cui all’articolo 4, comma 6bis, del decreto del Presidente della Repubblica 22 luglio 1998, n. 322.
        /// </summary>
        Annullativa,
        /// <summary>
        /// Comunicazione Sostitutiva di cui all’articolo 4, comma 6bis, del decreto del Presidente della Repubblica 22 luglio 1998, n. 322.
        /// </summary>
        Sostitutiva,
    }
}
