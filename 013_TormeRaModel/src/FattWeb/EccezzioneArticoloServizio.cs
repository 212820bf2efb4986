/*
 * Persists, in table CHA_EccezzioneArticoloServizio, a Tariffa and a ModFatturazione for one
 * ArticoloServizio, paired with an optional Condominio and an optional Soggetto. Nothing here
 * requires either of these two references. The validator declares no rules, so a record with both
 * references null, or both set, is accepted.
 */
#region

using System;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;

#endregion

namespace TormeRa.Model.FattWeb
{
    public class EccezzioneArticoloServizioValidator : AbstractValidator<EccezzioneArticoloServizio>
    {
        public EccezzioneArticoloServizioValidator()
        {

        }
    }

    [Validator(typeof(EccezzioneArticoloServizioValidator))]
    [Persistent("CHA_EccezzioneArticoloServizio")]
    public class EccezzioneArticoloServizio : TrackedEntity<Guid>
    {
        public string GuidKey => Id.ToString();

        private ArticoloServizio _articoloservizio;
        [DisplayName("ArticoloServizio")]
        public ArticoloServizio ArticoloServizio { get => _articoloservizio; set => SetPropertyValue("ArticoloServizio", ref _articoloservizio, value); }

        /// <summary>
        /// Both references start null and can be combined freely; nothing here prevents two records
        /// for the same article with the same Condominio and Soggetto.
        /// </summary>
        private Condominio _condominioeccezzione;
        public Condominio CondominioEccezzione { get => _condominioeccezzione; set => SetPropertyValue("CondominioEccezzione", ref _condominioeccezzione, value); }

        private Soggetto _soggettoeccezzione;
        public Soggetto SoggettoEccezzione { get => _soggettoeccezzione; set => SetPropertyValue("SoggettoEccezzione", ref _soggettoeccezzione, value); }

        /// <summary>
        /// decimal(10,2) stores 10 digits with 2 after the decimal point, so the largest storable
        /// value is 99999999.99.
        /// </summary>
        private decimal _tariffa;
        [DbType("decimal(10,2)"), DisplayName("Tariffa")]
        public decimal Tariffa  { get => _tariffa; set => SetPropertyValue("Tariffa", ref _tariffa, value); }

        private ModFatturazione _modfatturazione;
        [DisplayName("ModFatturazione")]
        public ModFatturazione ModFatturazione { get => _modfatturazione; set => SetPropertyValue("ModFatturazione", ref _modfatturazione, value); }


        public EccezzioneArticoloServizio()
        { }
        public EccezzioneArticoloServizio(Session session)
            : base(session)
        { }
    }
}
