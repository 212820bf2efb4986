/*
 * Data carriers for mail sending requests and for an intervention activity log entry. None of the
 * classes holds any logic, so their meaning comes entirely from the code that fills and reads
 * them.
 */
using System;
using System.Collections.Generic;
using TormeRa.Dto;

namespace CallApi.Dto
{
    public class EmailArubaDTO
    {
        public Guid IdStudio { get; set; }
        public string Oggetto { get; set; }
        public SuiteEmailMessageDTO Message { get; set; }
        public List<string> Indirizzi { get; set; }
        public string IndirizzoOperatore { get; set; }
    }

    public class EmailTradizionaleDTO
    {
        public Guid IdStudio { get; set; }
        public string Oggetto { get; set; }
        public SuiteEmailMessageDTO Message { get; set; }
        public List<string> Indirizzi { get; set; }
        public string IndirizzoOperatore { get; set; }
        /// <summary>
        /// Only this mail shape carries a user id, and it may be null, unlike the other Guids here.
        /// </summary>
        public Guid? IdUtente { get; set; }
    }


    /// <summary>
    /// Inherits every EmailTradizionaleDTO field and adds only the SkipAruba flag.
    /// </summary>
    public class EmailInterventiDTO : EmailTradizionaleDTO
    {
        public bool SkipAruba { get; set; }
    }

    /// <summary>
    /// Same fields as EmailArubaDTO minus IndirizzoOperatore.
    /// </summary>
    public class InviaPecDTO
    {
        public Guid IdStudio { get; set; }
        public string Oggetto { get; set; }
        public SuiteEmailMessageDTO Message { get; set; }
        public List<string> Indirizzi { get; set; }
    }


    public class InterventoRegistroAttivitaDto
    {
        public Guid Intervento { get; set; }
        public DateTime Data { get; set; }
        public string Riferimento { get; set; }
        public string Descrizione { get; set; }
        public TormeRa.Common.Enums.TipoOrigineInterventoAttivita? Origine { get; set; }
    }
}
