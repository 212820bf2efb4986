/*
 * Three text casing options, numbered 0 to 2: upper, lower and capitalized.
 */
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.Rate.DataSources
{
    public enum EnumNumToLetFormat
	{
		Maiuscolo,
		Minuscolo,
		Capitalizzato
	}
}
