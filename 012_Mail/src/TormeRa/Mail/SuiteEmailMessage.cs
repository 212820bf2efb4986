/*
 * Email message DTO carrying subject, body, recipients, Bcc, linked images and attachments. Every
 * constructor chains to the one taking isHtmlEmail, so each collection starts non-null.
 * AllAttachments merges images and attachments into one list of IAllegatoDTO.
 */
namespace TormeRa.Mail {
    using System.Collections.Generic;
    using System.Linq;
    using CallApi.Dto.Interfaces;

    

    public class SuiteEmailMessage : ISuiteEmailMessageDTO {
        public SuiteEmailMessage(bool isHtmlEmail) {
            this.IsHtmlEmail = isHtmlEmail;
            LinkedImages = new List<LinkedImage>();
            Attachments = new List<SuiteEmailAttachment>();
            Bcc = new List<string>();
            // Indirizzi has no initializer, so recipients start as an empty list here.
            if (Indirizzi == null)
                Indirizzi = new List<string>();
        }

        public SuiteEmailMessage(string messaggio, bool isHtmlEmail = false) : this(isHtmlEmail) {
            this.BodyText = messaggio;
        }

        public SuiteEmailMessage(string oggetto, string messaggio, string indirizzo, bool isHtmlEmail = false) : this(messaggio, isHtmlEmail) {
            this.Oggetto = oggetto;
            // Replaces the recipient list with a new one holding only this address.
            Indirizzi = new List<string>();
            this.Indirizzi.Add(indirizzo);
        }

        public SuiteEmailMessage(string oggetto, string messaggio, List<string> indirizzi, bool isHtmlEmail = false) : this(messaggio, isHtmlEmail) {
            this.Oggetto = oggetto;
            // Keeps the caller's list object itself, so later changes to it show up here; passing
            // null leaves Indirizzi null.
            this.Indirizzi = indirizzi;
        }

        public bool IsHtmlEmail {
            get;
            set;
        }

        public string BodyText {
            get;
            set;
        }

        public List<LinkedImage> LinkedImages {
            get;
            set;
        }

        public List<string> Indirizzi {
            get;
            set;
        }

        public string Oggetto {
            get;
            set;
        }

        public List<SuiteEmailAttachment> Attachments {
            get; set;
        }

        public List<string> Bcc {
            get; set;
        }

        /// <summary>
        /// Builds a new list on each read, with linked images first and then attachments, skipping
        /// null or empty lists. For example, one image and two files give three items, the image
        /// first.
        /// </summary>
        public List<IAllegatoDTO> AllAttachments {
            get {
                var all = new List<IAllegatoDTO>();
                if (LinkedImages?.Any() == true)
                    all.AddRange(LinkedImages);
                if (Attachments?.Any() == true)
                    all.AddRange(Attachments);
                return all;
            }
        }

    }
}
