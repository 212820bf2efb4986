/*
 * Holds one manually entered row of a property-unit register: the unit, the person, the entry
 * date, an optional exit date, a share percentage and a role, persisted through XPO.
 * RegistroAnagrafeRigaManualeValidator requires the unit and the person and keeps the percentage
 * above 0 and at most 100. When an exit date is present, it must not fall before the entry date. A
 * null exit date leaves the row open-ended and skips the date-order rule.
 */
namespace TormeRa.Model.Condomini
{
    using System;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using TormeRa.Common.Interfaces;
    using TormeRa.Model.Anagrafiche;
    using DevExpress.Xpo;
    using FluentValidation;
    using FluentValidation.Attributes;

    #region Validator

    /// <summary>
    /// Classe RegistroAnagrafeRigaManualeValidator
    /// </summary>
    public class RegistroAnagrafeRigaManualeValidator : AbstractValidator<RegistroAnagrafeRigaManuale>
    {
        /// <summary>
        /// Costruttore di default
        /// </summary>
        public RegistroAnagrafeRigaManualeValidator()
            : base()
        {
            // Both ends are required. Each is also an association, so the row shows up in the
            // unit's and the person's collections.
            this.RuleFor(x => x.UnitaImmobiliare).NotNull();
            this.RuleFor(x => x.Soggetto).NotNull();
            // The range is exclusive at 0 and inclusive at 100. For example, 0 fails, 0.01 passes,
            // 100 passes and 100.01 fails.
            this.RuleFor(x => x.Percentuale).GreaterThan(0).LessThanOrEqualTo(100);
                
            // The date-order rule is registered inside When, so it is evaluated only for rows that
            // have an exit date. Without this guard, Uscita.Value would throw on open-ended rows.
            this.When(x => x.Uscita.HasValue, () => 
            {
                // Equal dates pass, so a row may start and end on the same day.
                this.RuleFor(x => x.Ingresso).LessThanOrEqualTo(x => x.Uscita.Value);
            });
        }
    }

    #endregion

    #region Business Class

    /// <summary>
    /// Classe RegistroAnagrafeRigaManuale
    /// </summary>
    [Validator(typeof(RegistroAnagrafeRigaManualeValidator))]
    public class RegistroAnagrafeRigaManuale
        : ConvertedEntity<Guid>
    {
        #region Campi

        private UnitaImmobiliare _unitaImmobiliare;
        private Soggetto _soggetto;
        /// <summary>
        /// Ingresso is not nullable and is checked only against Uscita. A row without an exit date
        /// can keep DateTime's default entry date.
        /// </summary>
        private DateTime _ingresso;
        /// <summary>
        /// Null marks a row that is still open.
        /// </summary>
        private DateTime? _uscita;
        private decimal _percentuale;
        /// <summary>
        /// No rule checks the role. A new row keeps the enum's zero value until it is set.
        /// </summary>
        private RuoloIntestatarioRegistroAnagrafe _ruolo;

        #endregion

        #region Costruttori

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="RegistroAnagrafeRigaManuale" />.
        /// </summary>
        public RegistroAnagrafeRigaManuale()
            : base()
        { }

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="RegistroAnagrafeRigaManuale" />.
        /// </summary>
        /// <param name="session">Session corrente.</param>
        public RegistroAnagrafeRigaManuale(Session session)
            : base(session)
        { }
        #endregion

        #region Proprietà

        /// <summary>
        /// Ottiene o imposta UnitaImmobiliare
        /// </summary>
        [DisplayName("UnitaImmobiliare"), Association("UnitaImmobiliare-RegistroAnagrafeRigaManuale")]
        public UnitaImmobiliare UnitaImmobiliare
        {
            get
            {
                return _unitaImmobiliare;
            }
            set
            {
                base.SetPropertyValue<UnitaImmobiliare>("UnitaImmobiliare", ref _unitaImmobiliare, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Soggetto
        /// </summary>
        [DisplayName("Soggetto"), Association("Soggetto-RegistroAnagrafeRigaManuale")]
        public Soggetto Soggetto
        {
            get
            {
                return _soggetto;
            }
            set
            {
                base.SetPropertyValue<Soggetto>("Soggetto", ref _soggetto, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Ingresso
        /// </summary>
        [System.ComponentModel.DisplayName("Ingresso")]
        public DateTime Ingresso
        {
            get
            {
                return _ingresso;
            }
            set
            {
                base.SetPropertyValue("Ingresso", ref _ingresso, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Uscita
        /// </summary>
        [System.ComponentModel.DisplayName("Uscita")]
        public DateTime? Uscita
        {
            get
            {
                return _uscita;
            }
            set
            {
                base.SetPropertyValue("Uscita", ref _uscita, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Percentuale
        /// </summary>
        [System.ComponentModel.DisplayName("Percentuale")]
        public decimal Percentuale
        {
            get
            {
                return _percentuale;
            }
            set
            {
                base.SetPropertyValue("Percentuale", ref _percentuale, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Ruolo
        /// </summary>
        [System.ComponentModel.DisplayName("Ruolo")]
        public RuoloIntestatarioRegistroAnagrafe Ruolo
        {
            get
            {
                return _ruolo;
            }
            set
            {
                base.SetPropertyValue<RuoloIntestatarioRegistroAnagrafe>("Ruolo", ref _ruolo, value);
            }
        }

        #endregion
    }
    #endregion
}
