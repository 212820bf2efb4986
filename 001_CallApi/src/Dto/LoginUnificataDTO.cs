/*
 * Collects per-application enable flags for an account. The constructor starts with an empty
 * Actions list so InsertAction can run at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CallApi.Dto
{
    public class LoginUnificataDTO : LinkedAccountBaseDTO
    {
        public LoginUnificataDTO(CH2Sender sender)
        {
            Sender = sender;
            Actions = new List<LoginUnificataActionDTO>();
        }

        public List<LoginUnificataActionDTO> Actions { get; set; }
        public Guid Installazione { get; set; }

        public void InsertAction(Guid applicationId, bool enabled)
        {
            // An existing entry for the same application is removed and nothing is added, so a
            // second call for one id cancels the first whatever enabled says.
            if (Actions.Any(x => x.ApplicationId == applicationId))
            {
                Actions.Remove(Actions.FirstOrDefault(x => x.ApplicationId == applicationId));
                return;
            }

            Actions.Add(new LoginUnificataActionDTO { ApplicationId = applicationId, Enabled = enabled });
        }
    }

    public class LoginUnificataActionDTO
    {
        public Guid ApplicationId { get; set; }
        public bool Enabled { get; set; }
    }
}
