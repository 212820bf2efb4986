/*
 * Persists, in table CHA_ConfigurazioneNumeroFatturaStudio, settings for a studio: a PartitaIva
 * string, an integer starting number and a series string. Nothing here computes numbers from these
 * settings. The attached validator has no rules, so it rejects neither missing nor zero values.
 */
#region

using System;
using TormeRa.Common;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;

#endregion

namespace TormeRa.Model.FattWeb
{
    public class ConfigurazioneNumeroFatturaStudioValidator : AbstractValidator<ConfigurazioneNumeroFatturaStudio>
    {
        public ConfigurazioneNumeroFatturaStudioValidator()
        {

        }
    }

    [Validator(typeof(ConfigurazioneNumeroFatturaStudioValidator))]
    [Persistent("CHA_ConfigurazioneNumeroFatturaStudio")]
    public class ConfigurazioneNumeroFatturaStudio : TrackedEntity<Guid>
    {
        /// <summary>
        /// Studio may be null, and nothing here limits one configuration to exactly one studio.
        /// </summary>
        private StudioAmministratori _studio;
        [DisplayName("Studio")]
        public StudioAmministratori Studio { get => _studio; set => SetPropertyValue("Studio", ref _studio, value); }

        private string _partitaIva;
        [DisplayName("PartitaIva")]
        public string PartitaIva { get => _partitaIva; set => SetPropertyValue("PartitaIva", ref _partitaIva, value); }

        /// <summary>
        /// NumeroPartenza is 0 until set; because it is an int, it has no separate state meaning
        /// "not configured".
        /// </summary>
        private int _numeroPartenza;
        [DisplayName("NumeroPartenza")]
        public int NumeroPartenza { get => _numeroPartenza; set => SetPropertyValue("NumeroPartenza", ref _numeroPartenza, value); }

        private string _serie;
        [DisplayName("Serie")]
        public string Serie { get => _serie; set => SetPropertyValue("Serie", ref _serie, value); }

        public string GuidKey => Id.ToString();

        public ConfigurazioneNumeroFatturaStudio()
        { }
        public ConfigurazioneNumeroFatturaStudio(Session session)
            : base(session)
        { }
    }
}
