/*
 * Holds the names used to show three totals of ComunicazionePraticaLegale as report merge fields.
 * DisplayNames reads each label once, when the type is first used, from the model type's display
 * attributes, and Fields keeps the matching property-name strings.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini;

namespace TormeRa.Reporting.ModelloDataSources.PraticheLegali
{
    public class ComunicazionePraticaLegaleConfig
    {
        public static class DisplayNames
        {
            public static string TotaleRate =
                AttributeExtensions.GetDisplayName(typeof(ComunicazionePraticaLegale), "TotaleRate", false);
            public static string TotaleVersato =
                AttributeExtensions.GetDisplayName(typeof(ComunicazionePraticaLegale), "TotaleVersato", false);
            public static string TotaleResiduo =
                AttributeExtensions.GetDisplayName(typeof(ComunicazionePraticaLegale), "TotaleResiduo", false);
        }

        /// <summary>
        /// These strings must keep matching the property names they refer to, since the fields are
        /// looked up by name.
        /// </summary>
        public static class Fields
        {
            public static string TotaleRate = "TotaleRate";
            public static string TotaleVersato = "TotaleVersato";
            public static string TotaleResiduo = "TotaleResiduo";
        }
    }
}
