// Stand-in for BitMiracle Docotic.Pdf over PDFsharp: the licence manager. It keeps no key and never
// reports a valid licence; the stand-in works the same either way.
namespace BitMiracle.Docotic
{
    public static class LicenseManager
    {
        /// <summary>The key is not kept or checked.</summary>
        public static void AddLicenseData(string licenseData)
        {
        }

        public static bool HasValidLicense => false;
    }
}
