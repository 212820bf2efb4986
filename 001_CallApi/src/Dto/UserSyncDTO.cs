/*
 * Flat, all-string record of a user to sync, laid out for CSV through CustomClassMap. The full
 * constructor converts Guids, the optional installation id and the account-type enum to strings.
 * Omitted text fields are filled with a single space, so they are written as blanks rather than
 * nulls.
 */
using System;

namespace CallApi.Dto
{
    public class UserSyncDTO
    {
        /// <summary>
        /// Leaves every property null, unlike the full constructor, which fills each property.
        /// </summary>
        public UserSyncDTO()
        {

        }
        /// <summary>
        /// denominazione defaults to an empty string, while every other optional text parameter
        /// defaults to a single space.
        /// </summary>
        public UserSyncDTO(string userName, Guid applicationId, Guid externalId, string recordType, string email = " ", Guid? installazioneId = null, string installazioneNome = " ", string fiscalCode = " ", string description = " ", string redirectUrl = " ", string logoUrl = " ", LinkedAccountsUserType type = LinkedAccountsUserType.None, string denominazione = "")
        {
            Denominazione = denominazione;
            Username = userName;
            // Guid.ToString gives the hyphenated 36-character form, for example 8-4-4-4-12 hex
            // digits.
            ApplicationId = applicationId.ToString();
            Email = email;
            // A missing installation id becomes a single space, matching the other defaults,
            // rather than null or an empty string.
            InstallazioneId = !installazioneId.HasValue ? " " : installazioneId.Value.ToString();
            FiscalCode = fiscalCode;
            Description = description;
            RedirectUrl = redirectUrl;
            LogoUrl = logoUrl;
            // Stores the enum's numeric value, so LinkedAccountsUserType.Condomino gives "3" and
            // the default None gives "0".
            Type = ((int)type).ToString();
            ExternalId = externalId.ToString();
            RecordType = recordType;
            InstallazioneNome = installazioneNome;
        }

        public string Denominazione { get; set; }
        public string Username { get; set; }
        public string Email { get; set; }
        public string ApplicationId { get; set; }
        public string InstallazioneId { get; set; }
        public string InstallazioneNome { get; set; }
        public string FiscalCode { get; set; }
        public string Description { get; set; }
        public string RedirectUrl { get; set; }
        public string LogoUrl { get; set; }
        public string Type { get; set; }
        public string ExternalId { get; set; }
        public string RecordType { get; set; }
    }
}
