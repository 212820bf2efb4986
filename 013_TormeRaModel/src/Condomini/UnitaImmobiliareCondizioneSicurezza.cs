/*
 * Persists one safety-condition record of an UnitaImmobiliare through XPO: a free-text category,
 * three enum classifications (condition state, system type and certification state) and an
 * optional reference date. UnitaImmobiliareCondizioneSicurezzaValidator declares no rules, so
 * every instance passes validation, including one with no unit. Every change goes through XPO's
 * SetPropertyValue, which raises change notification.
 */
namespace TormeRa.Model.Condomini
{
    using System;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using TormeRa.Common.Interfaces;
    using TormeRa.Model.Documenti;
    using DevExpress.Xpo;
    using FluentValidation;
    using FluentValidation.Attributes;

    #region Validator
    /// <summary>
    /// Classe UnitaImmobiliareCondizioneSicurezzaValidator
    /// </summary>
    public class UnitaImmobiliareCondizioneSicurezzaValidator
        : AbstractValidator<UnitaImmobiliareCondizioneSicurezza>
    {
        /// <summary>
        /// Costruttore di default
        /// </summary>
        public UnitaImmobiliareCondizioneSicurezzaValidator()
            : base()
        { }
    }
    #endregion

    /// <summary>
    /// Classe UnitaImmobiliareCondizioneSicurezza
    /// </summary>
    [Validator(typeof(UnitaImmobiliareCondizioneSicurezzaValidator))]
    public class UnitaImmobiliareCondizioneSicurezza
        : ConvertedEntity<Guid>
    {
        #region Campi

        /// <summary>
        /// This is one end of the UnitaImmobiliare association named in the attribute on Unita.
        /// Setting it makes the record appear in that unit's matching collection.
        /// </summary>
        private UnitaImmobiliare _unita;
        /// <summary>
        /// The Size attribute limits the stored category to 100 characters. No rule checks it, so
        /// null and empty values are stored as given.
        /// </summary>
        private string _categoria;
        /// <summary>
        /// Neither constructor nor the validator sets or checks these enum fields, so a new record
        /// starts with each at its zero value.
        /// </summary>
        private StatoCondizioneSicurezza _stato;
        private TipoImpiantoSicurezza _tipoImpianto;
        private StatoCertificazioneImpianto _certificazione;
        /// <summary>
        /// Null means no reference date. No rule ties it to any other field.
        /// </summary>
        private DateTime? _dataRiferimento;

        #endregion

        #region Costruttori

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="UnitaImmobiliareCondizioneSicurezza" />.
        /// </summary>
        public UnitaImmobiliareCondizioneSicurezza()
            : base()
        { }

        /// <summary>
        /// Inizializza una nuova istanza della classe <see cref="UnitaImmobiliareCondizioneSicurezza" />.
        /// </summary>
        /// <param name="session">Session corrente.</param>
        public UnitaImmobiliareCondizioneSicurezza(Session session)
            : base(session)
        { }
        #endregion

        #region Proprietà

        /// <summary>
        /// Ottiene o imposta Unita
        /// </summary>
        [DisplayName("Unita"), Association("UnitaImmobiliare-UnitaImmobiliareCondizioneSicurezza")]
        public UnitaImmobiliare Unita
        {
            get
            {
                return _unita;
            }
            set
            {
                // A null unit is accepted because the validator has no rules, so a detached record
                // can be saved.
                base.SetPropertyValue<UnitaImmobiliare>("Unita", ref _unita, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Categoria
        /// </summary>
        [Size(100), System.ComponentModel.DisplayName("Categoria")]
        public string Categoria
        {
            get
            {
                return _categoria;
            }
            set
            {
                // The value is stored unchanged, with no trimming or case normalisation.
                base.SetPropertyValue("Categoria", ref _categoria, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Stato
        /// </summary>
        [System.ComponentModel.DisplayName("Stato")]
        public StatoCondizioneSicurezza Stato
        {
            get
            {
                return _stato;
            }
            set
            {
                base.SetPropertyValue<StatoCondizioneSicurezza>("Stato", ref _stato, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta TipoImpianto
        /// </summary>
        [System.ComponentModel.DisplayName("TipoImpianto")]
        public TipoImpiantoSicurezza TipoImpianto
        {
            get
            {
                return _tipoImpianto;
            }
            set
            {
                base.SetPropertyValue<TipoImpiantoSicurezza>("TipoImpianto", ref _tipoImpianto, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta Certificazione
        /// </summary>
        [System.ComponentModel.DisplayName("Certificazione")]
        public StatoCertificazioneImpianto Certificazione
        {
            get
            {
                return _certificazione;
            }
            set
            {
                base.SetPropertyValue<StatoCertificazioneImpianto>("Certificazione", ref _certificazione, value);
            }
        }

        /// <summary>
        /// Ottiene o imposta DataRiferimento
        /// </summary>
        [System.ComponentModel.DisplayName("DataRiferimento")]
        public DateTime? DataRiferimento
        {
            get
            {
                return _dataRiferimento;
            }
            set
            {
                base.SetPropertyValue("DataRiferimento", ref _dataRiferimento, value);
            }
        }

        #endregion
    }
}
