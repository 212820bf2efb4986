/*
 * Carries the data for a late-payment interest report: the condominium, a start and end date, a
 * number of days, a rate and per-holder interest rows.
 */
using TormeRa.Dto.Rate.CalcoloInteressiMora;
using TormeRa.Model.Condomini;
using System;
using System.Collections.Generic;

namespace TormeRa.Reporting.Stampe.Rate.DataSources {
    public class CalcoloInteressiMoraDS {
        public Condominio Condominio { get; set; }
        public DateTime DataInizio { get; set; }
        public DateTime DataFine { get; set; }
        public int Giorni { get; set; }
        public decimal Tasso { get; set; }
        public List<InteressiIntestatario> Righe { get; set; }
    }
}
