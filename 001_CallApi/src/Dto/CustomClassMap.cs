/*
 * CsvHelper class map that fixes the column position and header text used when UserSyncDTO records
 * are read from or written to CSV.
 */
using CsvHelper.Configuration;
using System;
using System.Linq;

namespace CallApi.Dto
{
    public class CustomClassMap : ClassMap<UserSyncDTO>
    {
        public CustomClassMap()
        {
            // Index sets the column position and Name sets the header text, so Denominazione is
            // the first column.
            Map(m => m.Denominazione).Index(0).Name("Denominazione");
            Map(m => m.Username).Index(1).Name("Utente");
            Map(m => m.Email).Index(2).Name("Email");
            Map(m => m.ApplicationId).Index(3).Name("Applicazione");
            Map(m => m.InstallazioneId).Index(4).Name("Installazione");
            Map(m => m.FiscalCode).Index(5).Name("CodiceFiscale");
            Map(m => m.Description).Index(6).Name("Descrizione");
            Map(m => m.RedirectUrl).Index(7).Name("Reindirizzamento");
            Map(m => m.LogoUrl).Index(8).Name("LogoUrl");
            Map(m => m.Type).Index(9).Name("Tipo");

            // RecordType takes position 10, after Type at position 9; ExternalId and
            // InstallazioneNome have no mapping here, so they get no column.
            Map(m => m.RecordType).Index(10).Name("Tipo");
        }
    }
}
