namespace TormeRa.Common.Utils.Fondi
{
    /// <summary>Codes identifying the condominium's special funds.</summary>
    public static class FondoConsts
    {
        /// <summary>
        /// Tax code of the recovery of excess withholding payments ("1628", the code
        /// ModelloF24.Fondo1628 and Fattura's CODICI_TRIBUTI_MODELLOF24 use).
        /// </summary>
        public const string CODICETRIBUTO_VERSAMENTIECCESSO = "1628";
    }
}
