namespace TormeRa.Common.Attributes
{
    /// <summary>
    /// The Superbonus rate, as a percentage, that an invoice setting applies.
    /// </summary>
    public class DetrazioniFiscaliSuperbonusFatturaConfig
    {
        public int PercentualeSuperbonus { get; set; }
    }

    /// <summary>
    /// Puts the Superbonus rate on a DetrazioniFiscaliSuperbonusFattura member, e.g. [DetrazioniFiscaliSuperbonusFatturaConfig(110)].
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DetrazioniFiscaliSuperbonusFatturaConfigAttribute : Attribute
    {
        public DetrazioniFiscaliSuperbonusFatturaConfigAttribute(int percentualeSuperbonus)
        {
            Config = new DetrazioniFiscaliSuperbonusFatturaConfig { PercentualeSuperbonus = percentualeSuperbonus };
        }

        public DetrazioniFiscaliSuperbonusFatturaConfig Config { get; }
    }
}
