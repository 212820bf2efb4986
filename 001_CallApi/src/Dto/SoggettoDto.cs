/*
 * Subject record keyed by a Guid, holding name parts, a VAT number and an email list that stays
 * null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace CallApi.Dto
{
    public class SoggettoDto
    {
        public Guid Id { get; set; }

        public string Titolo { get; set; }

        public string Denominazione { get; set; }

        public string Cognome { get; set; }

        public string Nome { get; set; }

        public string PartitaIva { get; set; }

        public List<string> Emails { get; set; }
    }
}
