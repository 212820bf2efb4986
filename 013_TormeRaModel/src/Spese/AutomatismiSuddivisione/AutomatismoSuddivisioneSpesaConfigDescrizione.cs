/*
 * Defines AutomatismoSuddivisioneSpesaConfigDescrizione, a persistent child of
 * AutomatismoSuddivisioneSpesa. It holds an Abilitato switch, a search term, a TipoEstrapolazione
 * with an optional length, and a final search term with a flag for including it. The entity only
 * stores these values. The parent's validator runs the validator resolved for this type on each
 * item of ConfigurazioniDescrizione, and the parent's aggregated collection deletes these rows
 * together with the parent.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using System.ComponentModel.DataAnnotations;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Core;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Spese;

namespace TormeRa.Model.Spese.AutomatismiSuddivisione
{
    public partial class AutomatismoSuddivisioneSpesaConfigDescrizioneValidator : AbstractValidator<AutomatismoSuddivisioneSpesaConfigDescrizione>
    {

    }

    /// <summary>
    /// The attribute links the entity to its validator for FluentValidation's attribute-based
    /// lookup, which is the same validator type the parent requests for each configuration.
    /// </summary>
    [Validator(typeof(AutomatismoSuddivisioneSpesaConfigDescrizioneValidator))]
    public class AutomatismoSuddivisioneSpesaConfigDescrizione : TrackedEntity<Guid>
    {
        public AutomatismoSuddivisioneSpesaConfigDescrizione() { }
        public AutomatismoSuddivisioneSpesaConfigDescrizione(Session session) : base(session) { }

        private bool _abilitato;
        /// <summary>
        /// Nullable(false) keeps the stored column from ever holding NULL, which matches a bool
        /// that always has a value.
        /// </summary>
        [DisplayName("Abilitato"), Nullable(false)]
        public bool Abilitato
        {
            get { return _abilitato; }
            set { SetPropertyValue(nameof(Abilitato), ref _abilitato, value); }
        }

        private string _termineDiRicerca;

        /// <summary>
        /// The column length comes from FieldSizes.TermineDiRicerca, which is 100 characters.
        /// </summary>
        [Size(FieldSizes.TermineDiRicerca)]
        [DisplayName("TermineDiRicerca")]
        public string TermineDiRicerca
        {
            get { return _termineDiRicerca; }
            set { SetPropertyValue(nameof(TermineDiRicerca), ref _termineDiRicerca, value); }
        }

        private TipoEstrapolazione _tipoEstrapolazione;

        [DisplayName("TipoEstrapolazione"), Nullable(false)]
        public TipoEstrapolazione TipoEstrapolazione
        {
            get { return _tipoEstrapolazione; }
            set { SetPropertyValue(nameof(TipoEstrapolazione), ref _tipoEstrapolazione, value); }
        }

        /// <summary>
        /// The nullable int lets a missing length be stored as null, which stays distinct from an
        /// explicit 0.
        /// </summary>
        private int? _lunghezzaEstrapolazione;

        [DisplayName("LunghezzaEstrapolazione")]
        public int? LunghezzaEstrapolazione
        {
            get { return _lunghezzaEstrapolazione; }
            set { SetPropertyValue(nameof(LunghezzaEstrapolazione), ref _lunghezzaEstrapolazione, value); }
        }

        private string _termineDiRicercaFinale;
        /// <summary>
        /// The length comes from FieldSizes.TermineDiRicercaFinale, which is 30 characters.
        /// </summary>
        [Size(FieldSizes.TermineDiRicercaFinale)]
        [DisplayName("TermineDiRicercaFinale")]
        public string TermineDiRicercaFinale
        {
            get { return _termineDiRicercaFinale; }
            set { SetPropertyValue(nameof(TermineDiRicercaFinale), ref _termineDiRicercaFinale, value); }
        }

        private bool _includiTermineDiRicercaFinale;

        [DisplayName("IncludiTermineDiRicercaFinale"), Nullable(false)]
        public bool IncludiTermineDiRicercaFinale
        {
            get { return _includiTermineDiRicercaFinale; }
            set { SetPropertyValue(nameof(IncludiTermineDiRicercaFinale), ref _includiTermineDiRicercaFinale, value); }
        }

        private AutomatismoSuddivisioneSpesa _automatismoSuddivisioneSpesa;
        /// <summary>
        /// This name matches the one on the parent's ConfigurazioniDescrizione, so XPO pairs this
        /// reference with that collection.
        /// </summary>
        [DevExpress.Xpo.Association("AutomatismoSuddivisioneSpesaConfigDescrizione-AutomatismoSuddivisioneSpesa")]
        [DisplayName("AutomatismoSuddivisioneSpesa")]
        public AutomatismoSuddivisioneSpesa AutomatismoSuddivisioneSpesa
        {
            get { return _automatismoSuddivisioneSpesa; }
            set { SetPropertyValue(nameof(AutomatismoSuddivisioneSpesa), ref _automatismoSuddivisioneSpesa, value); }
        }

        /// <summary>
        /// The constants are used by the Size attributes above, so the column lengths can be
        /// changed here in one place.
        /// </summary>
        public sealed class FieldSizes
        {
            public const Int32 TermineDiRicerca = 100;
            public const int TermineDiRicercaFinale = 30;
        }
    }
}
