/*
 * Defines one carried-over balance amount owned by a ProspettoIntestatarioConsuntivo and tied to a
 * Gestione. The owning statement adds up Importo across its rows and groups them by TipoSaldo, so
 * a row's type decides which subtotal its amount joins. Implements ISaldo so the statement can
 * expose its rows through that interface.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi
{
    [Validator(typeof(SaldoConsuntivoValidator))]
    public class SaldoConsuntivo : TrackedEntity<Guid>, ISaldo
    {
        #region Private fields
        private ProspettoIntestatarioConsuntivo _prospetto;
        private Gestione _gestione;
        private TipoSaldo _tipoSaldo;
        private decimal _importo;
        private bool _isTrasferimento;
        #endregion
        public SaldoConsuntivo() { }
        public SaldoConsuntivo(Session session) : base(session) { }

        /// <summary>
        /// Other side of ProspettoIntestatarioConsuntivo.Saldi; the row is deleted when removed
        /// from that collection.
        /// </summary>
        [Association("ProspettoIntestatario-SaldoConsuntivo")]
        [DisplayName("Prospetto")]
        public ProspettoIntestatarioConsuntivo Prospetto
        {
            get { return _prospetto; }
            set { SetPropertyValue<ProspettoIntestatarioConsuntivo>(nameof(Prospetto), ref _prospetto, value); }
        }

        [Association("Gestione-SaldoConsuntivo")]
        [DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue<Gestione>(nameof(Gestione), ref _gestione, value); }
        }

        [DisplayName("TipoSaldo")]
        public TipoSaldo TipoSaldo
        {
            get { return _tipoSaldo; }
            set { SetPropertyValue<TipoSaldo>(nameof(TipoSaldo), ref _tipoSaldo, value); }
        }

        /// <summary>
        /// Signed amount, added unchanged into the statement's totals; this class enforces no sign
        /// rule.
        /// </summary>
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }

        /// <summary>
        /// None of the statement's sums filter on this flag, so transfer rows count toward every
        /// total there.
        /// </summary>
        [System.ComponentModel.DisplayName("IsTrasferimento")]
        public bool IsTrasferimento
        {
            get { return _isTrasferimento; }
            set { SetPropertyValue(nameof(IsTrasferimento), ref _isTrasferimento, value); }
        }

    }

    public class SaldoConsuntivoValidator : AbstractValidator<SaldoConsuntivo>
    {
        public SaldoConsuntivoValidator() { }
    }
}
