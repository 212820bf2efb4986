/*
 * A plain result row comparing SaldoContoCorrente with SaldoCbi for one fund and current account;
 * Ok is true only on exact decimal equality, so even a one-cent gap fails it.
 */
using System;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi
{
    public class VerificaSaldoFondoConsuntivo
    {
        public Guid IdFondo { get; set; }
        public Guid IdContoCorrente { get; set; }
        public string DescrizioneContoCorrente { get; set; }
        public bool ContoCorrenteChiuso { get; set; }
        public decimal SaldoContoCorrente { get; set; }
        public decimal SaldoCbi { get; set; }

        public bool Ok => SaldoContoCorrente == SaldoCbi;
        public VerificaSaldoFondoConsuntivo()
        {
        }
    }
}
