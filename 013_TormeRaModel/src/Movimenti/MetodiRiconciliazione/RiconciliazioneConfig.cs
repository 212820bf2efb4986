/*
 * Stores a named reconciliation configuration for a StudioAmministratori. It owns its method
 * settings and CBI causal codes as aggregated children, which XPO deletes with it. The Title
 * setter keeps values within FieldSizes.Title, and DescrizioneLookup builds the display text. The
 * validator requires a studio and a title, and allows at most one Default configuration per
 * studio.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System.Linq;

namespace TormeRa.Model.Movimenti.MetodiRiconciliazione
{
    [Validator(typeof(RiconciliazioneConfigValidator))]
    public class RiconciliazioneConfig : TrackedEntity<System.Guid>, ILookupItem
    {
        public RiconciliazioneConfig(){ }

        public RiconciliazioneConfig(Session session) : base(session){ }

        [DisplayName("Titolo"), Size(FieldSizes.Title)]
        public string Title
        {
            get => _Title;
            set
            {
                // Null or empty titles are stored unchanged. Any other title passes through
                // SafeSubstring(0, FieldSizes.Title) so it fits the Size(100) column.
                if (string.IsNullOrEmpty(value))
                {
                    SetPropertyValue(nameof(Title), ref _Title, value);
                }
                else
                {
                    SetPropertyValue(nameof(Title), ref _Title, value.SafeSubstring(0, FieldSizes.Title));
                }
            }
        }
        string _Title;

        [DisplayName("Predefinita"), Nullable(false)]
        public bool Default
        {
            get => _Default;
            set => SetPropertyValue(nameof(Default), ref _Default, value);
        }
        bool _Default;

        [DisplayName("Studio")]
        [Association("StudioAmministratori-RiconciliazioneConfig")]
        public StudioAmministratori Studio
        {
            get => _Studio;
            set => SetPropertyValue(nameof(Studio), ref _Studio, value);
        }
        StudioAmministratori _Studio;

        /// <summary>
        /// DeleteOnRemove deletes a method that is removed from this collection, not just its link.
        /// Aggregated deletes all of them together with the configuration.
        /// </summary>
        [Aggregated, Association("RiconciliazioneConfig-RiconciliazioneConfigMetodo")]
        [DeleteOnRemove]
        public XPCollection<RiconciliazioneConfigMetodo> Metodi
        {
            get => GetCollection<RiconciliazioneConfigMetodo>(nameof(Metodi));
        }

        [Aggregated, Association("RiconciliazioneConfig-RiconciliazioneConfigCausaleCbi")]
        [DeleteOnRemove]
        public XPCollection<RiconciliazioneConfigCausaleCbi> CausaliCbi
        {
            get => GetCollection<RiconciliazioneConfigCausaleCbi>(nameof(CausaliCbi));
        }

        /// <summary>
        /// Joins the studio description, the title and, for the default configuration, the display
        /// name of Default, then applies SafeTrim. With no studio, the null operand concatenates as
        /// empty, so the text starts with " - " before trimming.
        /// </summary>
        public string DescrizioneLookup => (Studio?.DescrizioneLookup + " - " + Title + (Default ? " - " + typeof(RiconciliazioneConfig).GetDisplayName(nameof(Default)) : "")).SafeTrim();

        public sealed class FieldSizes
        {
            public const int Title = 100;
        }
    }

    public class RiconciliazioneConfigValidator : AbstractValidator<RiconciliazioneConfig>
    {
        public RiconciliazioneConfigValidator()
        {
            RuleFor(c => c.Studio)
                .NotNull()
                .WithMessage("È obbligatoria la selezione dello studio.");

            RuleFor(c => c.Title)
                .NotEmpty().WithName(typeof(RiconciliazioneConfig).GetDisplayName(nameof(RiconciliazioneConfig.Title)))
                .WithMessage("È obbligatoria la compilazione del titolo della configurazione.");

            // Default may be true only if no other configuration of the same studio is already the
            // default. Comparing Id excludes this record, so re-saving the current default passes,
            // while marking a second configuration as default fails with the message below.
            RuleFor(c => c.Default)
                .Must(value => !value).When(c => c.Studio != null && c.Studio.ConfigurazioniRiconciliazione.Any(cStudio => cStudio.Default && cStudio.Id != c.Id))
                .WithName(typeof(RiconciliazioneConfig).GetDisplayName(nameof(RiconciliazioneConfig.Default)))
                .WithMessage("È ammessa solo una configurazione predefinita per studio.");
        }
    }
}
