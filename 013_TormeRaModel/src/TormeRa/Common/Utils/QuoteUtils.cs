namespace TormeRa.Common.Utils
{
    /// <summary>Share arithmetic of the allocation ledgers (Mastro.GetValoreMillesimi*).</summary>
    public static class QuoteUtils
    {
        /// <summary>
        /// Adds up the quotas whose flag is set: e.g. conduzione and proprieta set give
        /// quotaConduzione + quotaProprieta.
        /// </summary>
        public static decimal GetValoreQuota(bool conduzione, bool usufrutto, bool proprieta, bool nudaProprieta,
            decimal quotaConduzione, decimal quotaUsufrutto, decimal quotaProprieta, decimal quotaNudaProprieta)
        {
            return (conduzione ? quotaConduzione : 0)
                + (usufrutto ? quotaUsufrutto : 0)
                + (proprieta ? quotaProprieta : 0)
                + (nudaProprieta ? quotaNudaProprieta : 0);
        }
    }
}
