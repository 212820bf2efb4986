/*
 * Defines a persisted LetturaDataVoce that links a LetturaVoce to a DataRiferimento date, checked
 * by a validator with no rules.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Gestioni.Letture
{
    public class LetturaDataVoceValidator : AbstractValidator<LetturaDataVoce>
    {
        /// <summary>
        /// No rules are registered, so validating a LetturaDataVoce never reports an error.
        /// </summary>
        public LetturaDataVoceValidator()
        {
            
        }
    }
    [Validator(typeof(LetturaDataVoceValidator))]
    public class LetturaDataVoce : ConvertedEntity<Guid>
    {
        public LetturaDataVoce() { }       

        public LetturaDataVoce(Session session) : base(session) { }

        private LetturaVoce _voce;
        /// <summary>
        /// Many side of the LetturaVoce-LetturaDataVoce association; these records are not included
        /// in Lettura's XML export.
        /// </summary>
        [Association("LetturaVoce-LetturaDataVoce")]
        [DevExpress.Xpo.DisplayName("Voce")]
        public LetturaVoce Voce
        {
            get { return _voce; }
            set { SetPropertyValue(nameof(Voce), ref _voce, value); }
        }

        private DateTime _dataRiferimento;
        [DisplayName("DataRiferimento")]
        public DateTime DataRiferimento
        {
            get { return _dataRiferimento; }
            set { SetPropertyValue(nameof(DataRiferimento), ref _dataRiferimento, value); }
        }

    }
}
