/*
 * Stores an Erario row of a ModelloF24 in its own RigaErarioF24 table, with links to the owning
 * model and, optionally, to a ScadenzaFattura. The scadenza constructor pre-fills the tax fields
 * from that invoice installment.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;

namespace TormeRa.Model.Pagamenti.F24
{
    [Validator(typeof(RigaErarioValidator))]
    [Persistent("RigaErarioF24")]
    [MapInheritance(MapInheritanceType.OwnTable)]
    public class RigaErario : RigaErarioGenerica
    {
        private ModelloF24 _modello;
        private ScadenzaFattura _scadenzaFattura;

        public RigaErario()
        {
        }

        public RigaErario(Session session) : base(session)
        {
        }

        [Association("ModelloF24-RigaErario")]
        [DisplayName("Modello")]
        public ModelloF24 Modello
        {
            get { return _modello; }
            set { SetPropertyValue(nameof(Modello), ref _modello, value); }
        }

        /// <summary>
        /// A null scadenza leaves the row blank, as the session-only constructor does. A scadenza
        /// without a Fattura makes CodiceTributo fail.
        /// </summary>
        public RigaErario(Session session, ScadenzaFattura scadenza) : base(session)
        {
            if (scadenza != null)
            {
                ScadenzaFattura = scadenza;
                // The debit is the withholding still unpaid, ImportoRitenute minus RitenutePagate,
                // rounded to two decimals with midpoints away from zero.
                ImportoDebito = (scadenza.ImportoRitenute - scadenza.RitenutePagate).Round(2, MidpointRounding.AwayFromZero);
                // Takes the year of DataSaldo, or the current year when the scadenza has no
                // DataSaldo.
                AnnoRiferimento = scadenza.DataSaldo.GetValueOrDefault(DateTime.Today).Year;
                CodiceTributo = scadenza.Fattura.CodiceTributo;
                // Takes the settlement month padded to four digits, so March gives "0003".
                Rateazione = scadenza.DataSaldo.GetValueOrDefault(DateTime.Today).Month.ToString("0000");
                TipoVersamento = TipoVersamentoF24.Normale;
            }
        }

        [Association("ScadenzaFattura-RigaErarioF24")]
        [DisplayName("ScadenzaFattura")]
        public ScadenzaFattura ScadenzaFattura
        {
            get { return _scadenzaFattura; }
            set { SetPropertyValue(nameof(ScadenzaFattura), ref _scadenzaFattura, value); }
        }
    }
}
