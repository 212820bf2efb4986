/*
 * Groups for one RighaST a CodiceTributo, an optional DataVersamento, year and month,
 * RitenuteOperate and the ScadenzaFattura entries counted into it, along with Ravvedimento and the
 * paid, interest, excess-used and credit amounts.
 */
using TormeRa.Model.Fatture;
using System;
using System.Collections.Generic;

namespace TormeRa.Dto.DetrazioniFiscali._770
{
    public class Modello770_2024_RighaST_Dto
    {
        public Modello770_2024_RighaST_Dto()
        {
            // Starts empty so that counted ScadenzaFattura entries can be added without a null
            // check.
            ScadenzeConteggiate = new List<ScadenzaFattura>();
        }

        public string CodiceTributo { get; set; }
        public DateTime? DataVersamento { get; set; }

        public int Anno { get; set; }
        public int Mese { get; set; }

        public decimal RitenuteOperate { get; set; }

        public List<ScadenzaFattura> ScadenzeConteggiate { get; set; }

        public bool Ravvedimento { get; set; }
        public decimal ImportoVersato { get; set; }
        public decimal Interessi { get; set; }
        public decimal VersamentoEccessoUtilizzato { get; set; }
        public decimal CreditiScomputo { get; set; }
    }
}
