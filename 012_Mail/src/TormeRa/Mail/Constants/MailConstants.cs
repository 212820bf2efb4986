/*
 * Holds a single internal compile-time string constant for mail code.
 */
namespace TormeRa.Mail.Constants;

internal class MailConstants
{
    public const string SMTP_HOST_TO_OVERRIDE = "aruba";
}
