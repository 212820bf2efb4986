/*
 * Holds the legal interest rate for one calendar year and computes interest on an amount for the
 * late days that fall inside that year.
 */
using System;
using TormeRa.ConfigModel.Common.Interfaces;
using TormeRa.Common.Utils;

namespace TormeRa.ConfigModel.Configurations.DTO
{
    public class TassoLegaleDto
    {
        public DateTime Dal { get { return new DateTime(Anno, 1, 1); } }

        public DateTime Al { get { return new DateTime(Anno, 12, 31); } }

        /// <summary>
        /// Gives 365 or 366, because 31 Dec minus 1 Jan is 364 days in a common year and one is
        /// added to count both ends.
        /// </summary>
        public int GiorniTotali { get { return (Al - Dal).Days + 1; } }

        public decimal CalcolaInteressi(DateTime dataScadenza, DateTime dataPagamento, decimal importo)
        {
            int giorniRitardo = DateUtils.GetGiorniIntersezione(dataScadenza, dataPagamento, Dal, Al, true);
            // Tasso percent times late days times amount, over the days in the year, rounded to
            // cents; for example, Tasso 5 with 73 days on 1000 over 365 days gives 365000 / 36500
            // = 10.00.
            return Math.Round(this.Tasso * giorniRitardo * importo / (100 * this.GiorniTotali), 2, MidpointRounding.AwayFromZero);
        }

        public TassoLegaleDto()
        {
            // The default is the current year at a rate of 1.
            Anno = DateTime.Today.Year;
            Tasso = 1;
        }
        public Guid Id { get; set; }
        public int Anno { get; set; }
        public decimal Tasso { get; set; }
    }
}
