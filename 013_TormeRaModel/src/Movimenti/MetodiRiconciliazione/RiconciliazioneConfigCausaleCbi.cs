/*
 * Holds one CBI causal code and its description, chosen for a RiconciliazioneConfig;
 * DescrizioneLookup shows it as "Codice - Descrizione".
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using FluentValidation;
using TormeRa.Common.Interfaces;

namespace TormeRa.Model.Movimenti.MetodiRiconciliazione
{
    [Validator(typeof(RiconciliazioneConfigCausaleCbiValidator))]
    public class RiconciliazioneConfigCausaleCbi : TrackedEntity<System.Guid>, ILookupItem
    {
        public RiconciliazioneConfigCausaleCbi(){}

        public RiconciliazioneConfigCausaleCbi(Session session) : base(session){}

        /// <summary>
        /// Copies Codice and Descrizione from the given CausaleCbi instead of referencing it, so
        /// later edits to that CausaleCbi are not reflected here. A null causaleCbi throws
        /// NullReferenceException. Configurazione is left unset; adding the item to a
        /// configuration's CausaliCbi collection sets it through the association.
        /// </summary>
        public RiconciliazioneConfigCausaleCbi(Session session, CausaleCbi causaleCbi) : base(session)
        {
            Codice = causaleCbi.Codice;
            Descrizione = causaleCbi.Descrizione;
        }

        [Size(FieldSizes.Codice), DisplayName("Codice"), Nullable(false)]
        public string Codice
        {
            get => _Codice;
            set => SetPropertyValue(nameof(Codice), ref _Codice, value);
        }
        string _Codice;

        [Size(FieldSizes.Descrizione), DisplayName("Descrizione"), Nullable(false)]
        public string Descrizione
        {
            get => _Descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _Descrizione, value);
        }
        string _Descrizione;

        [Association("RiconciliazioneConfig-RiconciliazioneConfigCausaleCbi"), DisplayName("Configurazione")]
        public RiconciliazioneConfig Configurazione
        {
            get => _Configurazione;
            set => SetPropertyValue(nameof(Configurazione), ref _Configurazione, value);
        }
        RiconciliazioneConfig _Configurazione;

        /// <summary>
        /// These constants feed the Size attributes above: codes are 2 characters and descriptions
        /// up to 150.
        /// </summary>
        public sealed class FieldSizes
        {
            public const int Codice = 2;
            public const int Descrizione = 150;
        }

        public string DescrizioneLookup => $"{Codice} - {Descrizione}";

    }

    /// <summary>
    /// Declares no rules, so validation imposes no constraints on these records.
    /// </summary>
    public class RiconciliazioneConfigCausaleCbiValidator : AbstractValidator<RiconciliazioneConfigCausaleCbi>
    {
        public RiconciliazioneConfigCausaleCbiValidator()
        {
        }
    }
}
