/*
 * Computes the penalty and the interest owed when a payment is made after its due date.
 * TassoLegale holds one year's legal interest rate and charges it only for the late days that fall
 * inside that year. CalcolaInteressiRavvedimentoOperoso adds those charges across the
 * TASSI_INTERESSE table, so a delay that spans several years is charged each year's rate.
 * CalcolaSanzioneRavvedimentoOperoso picks a penalty percentage from the length of the delay and
 * from GetScadenzadichiarazione. Both count the delay from the due date up to the day before
 * payment, and every amount is rounded to two decimals, with halves away from zero.
 */
using System;
using System.Linq;
using TormeRa.Common.Utils;

namespace TormeRa.Pagamenti
{
    internal class TassoLegale
    {
        public TassoLegale(int anno, decimal tasso)
        {
            Anno = anno;
            Tasso = tasso;
            Dal = new DateTime(anno, 1, 1);
            Al = new DateTime(anno, 12, 31);
            // Both ends of the year are counted, so GiorniTotali is 365, or 366 in a leap year.
            GiorniTotali = (Al - Dal).Days + 1;
        }

        public int Anno { get; private set; }
        public decimal Tasso { get; private set; }
        public DateTime Dal { get; private set; }
        public DateTime Al { get; private set; }
        public int GiorniTotali { get; private set; }

        /// <summary>
        /// Interest is Tasso × days × importo / (100 × GiorniTotali); for example, a rate of 0.8
        /// with 73 late days in a 365-day year on 1000 gives 58400 / 36500 = 1.60.
        /// </summary>
        public decimal CalcolaInteressi(DateTime dataScadenza, DateTime dataPagamento, decimal importo)
        {
            // Subtracting one day leaves the payment day itself uncharged.
            var giorni = DateUtils.GetGiorniIntersezione(dataScadenza, dataPagamento.AddDays(-1), Dal, Al);
            return Math.Round((Tasso * giorni * importo) / (100 * GiorniTotali), 2, MidpointRounding.AwayFromZero);
        }
    }

    public class PagamentiUtils
    {
        /// <summary>
        /// Only the listed years carry a rate, and late days in any year not listed here add no
        /// interest.
        /// </summary>
        private static readonly TassoLegale[] TASSI_INTERESSE = {
            new TassoLegale(1999, 2.5M),
            new TassoLegale(2000, 2.5M),
            new TassoLegale(2001, 3.5M),
            new TassoLegale(2002, 3.0M),
            new TassoLegale(2003, 3.0M),
            new TassoLegale(2004, 2.5M),
            new TassoLegale(2005, 2.5M),
            new TassoLegale(2006, 2.5M),
            new TassoLegale(2007, 2.5M),
            new TassoLegale(2008, 3.0M),
            new TassoLegale(2009, 3.0M),
            new TassoLegale(2010, 1.0M),
            new TassoLegale(2011, 1.5M),
            new TassoLegale(2012, 2.5M),
            new TassoLegale(2013, 2.5M),
            new TassoLegale(2014, 1.0M),
            new TassoLegale(2015, 0.5M),
            new TassoLegale(2016, 0.2M),
            new TassoLegale(2017, 0.1M),
            new TassoLegale(2018, 0.3M),
            new TassoLegale(2019, 0.8M),
        };

        /// <summary>
        /// Due months August to December, like January to July, map to 31 July of the following
        /// year.
        /// </summary>
        private static DateTime GetScadenzadichiarazione(DateTime dataScadenza)
        {
            if (dataScadenza.Month > 7)
            {
                return new DateTime(dataScadenza.Year + 1, 7, 31);
            }
            else
            {
                return new DateTime(dataScadenza.Year + 1, 7, 31);
            }
        }

        public static decimal CalcolaSanzioneRavvedimentoOperoso(DateTime dataScadenza, DateTime dataPagamento, decimal importo)
        {
            // This is the same late-day count the interest uses, from the due date through the day
            // before payment; zero or fewer means the payment was on time, so there is no penalty.
            var giorni = DateUtils.GetGiorniPeriodo(dataScadenza, dataPagamento.AddDays(-1));
            if (giorni <= 0)
            {
                return 0M;
            }
            else if (giorni <= 14)
            {//Ritardo entro 14gg
                // The rate is 0.1% per late day: 10 days on 1000 gives 0.1 × 10 × 1000 / 100 =
                // 10.00.
                return Math.Round(0.1M * giorni * importo / 100, 2, MidpointRounding.AwayFromZero);
            }else if (giorni <= 30)
            {//Ritardo entro 30gg
                // A flat 1.5% applies from day 15 through day 30, so 1000 gives 15.00 whatever the
                // exact day.
                return Math.Round(1.5M * importo / 100, 2, MidpointRounding.AwayFromZero);
            }else if(giorni <= 90)
            {//Ritardo entro 90gg
                return Math.Round(1.67M * importo / 100, 2, MidpointRounding.AwayFromZero);
            }
            else if (dataPagamento < PagamentiUtils.GetScadenzadichiarazione(dataScadenza))
            {//Ritardo entro scadenza dichiarazione
                return Math.Round(3.75M * importo / 100, 2, MidpointRounding.AwayFromZero);
            }
            else if (dataPagamento < PagamentiUtils.GetScadenzadichiarazione(dataScadenza).AddYears(1))
            {//Ritardo entro l'anno successivo alla scadenza della dichiarazione
                return Math.Round(4.29M * importo / 100, 2, MidpointRounding.AwayFromZero);
            }
            else
            {//Oltre
                // 5 is an int, but importo makes the product decimal, so no integer division
                // happens.
                return Math.Round(5 * importo / 100, 2, MidpointRounding.AwayFromZero);
            }
        }

        public static decimal CalcolaInteressiRavvedimentoOperoso(DateTime dataScadenza, DateTime dataPagamento, decimal importo)
        {
            // On-time payments return zero before any year is summed.
            if (DateUtils.GetGiorniPeriodo(dataScadenza, dataPagamento.AddDays(-1)) <= 0)
            {
                return 0M;
            }
            // Each year adds its own share, so a delay that crosses a year end is charged partly
            // at one year's rate and partly at the next year's.
            return PagamentiUtils.TASSI_INTERESSE.Sum(x => x.CalcolaInteressi(dataScadenza, dataPagamento, importo));
        }
    }
}
