/*
 * Links one Rata to one AvvisoPagamento and reports that rate's residual and paid amounts as of
 * the date the notice's group was generated.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.Avvisi
{
    [Validator(typeof(AvvisoRataValidator))]
    public class AvvisoRata : ConvertedEntity<Guid>
    {
        #region Proprietà
        private AvvisoPagamento _avviso;
        private Rata _rata;
        #endregion

        #region Generali
        /// <summary>
        /// Needs Rata, Avviso and Avviso.GruppoAvvisi all set. It uses the same date as
        /// AvvisoPagamento.TotaleAvviso, so the residuals of a notice's rates add up to that total.
        /// </summary>
        public decimal Residuo
        {
            get => Rata.GetResiduoAl(Avviso.GruppoAvvisi.DataGenerazione);
        }

        public decimal Versato
        {
            get => Rata.GetVersatoAl(Avviso.GruppoAvvisi.DataGenerazione);
        }
        #endregion

        #region Costruttori
        public AvvisoRata() : base() { }
        public AvvisoRata(Session session) : base(session) { }
        #endregion

        #region Generali
        /// <summary>
        /// The other end of AvvisoPagamento.AvvisiRate.
        /// </summary>
        [Association("AvvisoPagamento-AvvisoRata")]
        [DisplayName(nameof(Avviso))]
        public AvvisoPagamento Avviso
        {
            get => _avviso;
            set => SetPropertyValue(nameof(Avviso), ref _avviso, value);
        }

        [Association("Rata-AvvisoRata")]
        [DisplayName(nameof(Rata))]
        public Rata Rata
        {
            get => _rata;
            set => SetPropertyValue(nameof(Rata), ref _rata, value);
        }
        #endregion
    }
}
