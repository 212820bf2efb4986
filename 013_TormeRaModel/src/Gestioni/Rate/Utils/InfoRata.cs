/*
 * Holds the amount due and the amount paid for one rata due date; Residuo is Dovuto minus Versato,
 * negative when more was paid than due.
 */
using System;

namespace TormeRa.Model.Gestioni.Rate.Utils
{
    public class InfoRata
    {
        public InfoRata(DateTime data)
        {
            DataScadenza = data;
        }

        public DateTime DataScadenza { get; set; }
        public decimal Dovuto { get; set; }
        public decimal Versato { get; set; }
        public decimal Residuo
        {
            get { return Dovuto - Versato; }
        }
    }
}
