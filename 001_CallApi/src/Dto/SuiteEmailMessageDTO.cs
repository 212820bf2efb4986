/*
 * Concrete email message that can only be built by copying another ISuiteEmailMessageDTO, adding
 * setters for the interface's get-only lists.
 */
using System.Collections.Generic;
using CallApi.Dto.Interfaces;

namespace CallApi.Dto
{
    public class SuiteEmailMessageDTO : ISuiteEmailMessageDTO
    {
        /// <summary>
        /// Each attachment becomes a new AllegatoDTO, but its byte array is the same reference, and
        /// Bcc is the source's own list, so changes to either show in both objects; a null source
        /// or a null AllAttachments throws NullReferenceException.
        /// </summary>
        public SuiteEmailMessageDTO(ISuiteEmailMessageDTO source)
        {
            IsHtmlEmail = source.IsHtmlEmail;
            BodyText = source.BodyText;
            AllAttachments = new List<IAllegatoDTO>();
            foreach (var al in source.AllAttachments)
            {
                AllegatoDTO am = new AllegatoDTO();
                am.Nome = al.Nome;
                am.Contenuto = al.Contenuto;
                AllAttachments.Add(am);
            }
            Bcc = source.Bcc;
        }

        public bool IsHtmlEmail { get; set; }
        public string BodyText { get; set; }
        public List<IAllegatoDTO> AllAttachments { get; set; }
        public List<string> Bcc { get; set; }
    }
}
