/*
 * Checks email address syntax or runs a full validation, and removes whitespace from addresses.
 */
using Limilabs.Mail.Tools;
using System.Text.RegularExpressions;

namespace TormeRa.Mail {
    public static class MailUtils {
        private static readonly AddressValidator _emailValidator = new AddressValidator();
        public static bool IndirizzoEmailValido(string email) { return _emailValidator.ValidateFormat(email) == AddressValidationResult.Valid; } 
        /// <summary>
        /// Runs the validator's full Validate check instead of the format-only check; any result
        /// other than Valid gives false.
        /// </summary>
        public static bool IndirizzoEmailValidoMx(string email) { return _emailValidator.Validate(email) == AddressValidationResult.Valid; }

        public static string PulisciIndirizzoEmail(string indirizzo) {
            return Regex.Replace(indirizzo, @"\s", "");
        }
    }
}
