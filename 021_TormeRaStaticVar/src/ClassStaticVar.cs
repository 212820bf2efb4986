/*
 * Holds static fields that any code in the program can read or set; the strings start as null and
 * the int as zero until assigned.
 */
namespace TormeRa.StaticVar
{
    public class ClassStaticVar
    {
        static public string SSDatabaseName;
        static public string SSLivelloArchiviazione;
        static public string SSchs;
        static public int ColonneEtichette;
    }
}
