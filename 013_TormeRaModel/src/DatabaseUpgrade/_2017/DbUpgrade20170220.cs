/*
 * Versione returns the constant 20170220.1, a double with a fractional part.
 */
namespace TormeRa.Model.DatabaseUpgrade._2017
{
    public partial class DbUpgrade20170220 : IDbUpgrade
    {
        public double Versione => 20170220.1;
    }
}
