/*
 * Holds a shared regular expression pattern for email addresses.
 */
namespace TormeRa.Common.Utils
{
    public static class RegexUtils
    {
        /// <summary>
        /// The pattern has no anchors, so it matches an address anywhere inside a longer string.
        /// </summary>
        public const string EmailFormat =
            @"\w+([-+.'&]\w+)*@\w+([-.&]\w+)*\.\w+([-.]\w+)*";
    }
}
