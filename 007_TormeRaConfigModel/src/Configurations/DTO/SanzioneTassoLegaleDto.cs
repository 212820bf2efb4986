/*
 * Holds one validity period of six penalty rates, running from Dal to an optional Al. The copy
 * constructor builds the next period from the previous one: it starts the day after the previous
 * end and carries every rate over, so a new period can be edited starting from the last one.
 */
using System;

namespace TormeRa.ConfigModel.Configurations.DTO
{
    public class SanzioneTassoLegaleDto
    {
        public SanzioneTassoLegaleDto()
        {
            Dal = System.DateTime.Today;
        }

        /// <summary>
        /// A null prev behaves like the default constructor; Id and Al are not copied, so the new
        /// period has an empty Id and no end date.
        /// </summary>
        public SanzioneTassoLegaleDto(SanzioneTassoLegaleDto prev)
        {
            if (prev != null)
            {
                // An open-ended previous period starts the new one today; otherwise, for example,
                // prev.Al = 31 Dec gives Dal = 1 Jan.
                if (prev.Al == null)
                    Dal = System.DateTime.Today;
                else Dal = prev.Al.Value.AddDays(1);
                TassoEntro14gg = prev.TassoEntro14gg;
                TassoEntro30gg = prev.TassoEntro30gg;
                TassoEntro90gg = prev.TassoEntro90gg;
                TassoEntroScadenza = prev.TassoEntroScadenza;
                TassoEntroAnnoDopoScadenza = prev.TassoEntroAnnoDopoScadenza;
                TassoOltre = prev.TassoOltre;
            }
            else Dal = System.DateTime.Today;
        }

        public Guid Id { get; set; }
        public System.DateTime Dal { get; set; }
        public System.DateTime? Al { get; set; }
        public decimal TassoEntro14gg { get; set; }
        public decimal TassoEntro30gg { get; set; }
        public decimal TassoEntro90gg { get; set; }
        public decimal TassoEntroScadenza { get; set; }
        public decimal TassoEntroAnnoDopoScadenza { get; set; }
        public decimal TassoOltre { get; set; }
    }
}
