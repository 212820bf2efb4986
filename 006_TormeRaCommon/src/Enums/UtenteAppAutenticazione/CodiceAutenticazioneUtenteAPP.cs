/*
 * Authentication methods for an app user, each with a full Description and a ShortDescription from
 * the project's own attributes; OTP is 1, so zero is unnamed.
 */
using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Common.Enums.UtenteAppAutenticazione
{
    public enum CodiceAutenticazioneUtenteAPP
    {
        [Description("One Time Password")]
        [ShortDescription("OTP")]
        OTP = 1,
    }
}
