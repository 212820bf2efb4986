/*
 * Records a saldo amount of one TipoSaldo moved from IntestatarioOrigine to
 * IntestatarioDestinazione within a Preventivo, optionally tied to an IntestatarioSubentro. Both
 * ends point to IntestatarioUnitaImmobiliare, so each uses its own association name; this lets XPO
 * keep outgoing and incoming transfers in separate collections on that class. It derives from
 * TrackedEntity, and every field is persisted through SetPropertyValue.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Subentri;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi
{
    [Validator(typeof(TrasferimentoSaldoPreventivoValidator))]
    public class TrasferimentoSaldoPreventivo : TrackedEntity<Guid>
    {
        Preventivo _preventivo;
        bool _posizioneCessata;
        IntestatarioUnitaImmobiliare _intestatarioOrigine;
        IntestatarioUnitaImmobiliare _intestatarioDestinazione;
        decimal _importo;
        TipoSaldo _tipoSaldo;
        string _note;
        IntestatarioSubentro _intestatarioSubentro;

        public TrasferimentoSaldoPreventivo() { }

        public TrasferimentoSaldoPreventivo(Session session) : base(session) { }

        [Association("Preventivo-TrasferimentoSaldoPreventivo")]
        [DisplayName("Preventivo")]
        public Preventivo Preventivo
        {
            get => _preventivo;
            set => SetPropertyValue(nameof(Preventivo), ref _preventivo, value);
        }

        /// <summary>
        /// Stored as a flag only; no shown code reads it.
        /// </summary>
        [DisplayName("PosizioneCessata")]
        public bool PosizioneCessata
        {
            get => _posizioneCessata;
            set => SetPropertyValue(nameof(PosizioneCessata), ref _posizioneCessata, value);
        }

        /// <summary>
        /// The "VersoAltri" association name separates this end from IntestatarioDestinazione; both
        /// target the same class, so the names must differ and must match the collections on
        /// IntestatarioUnitaImmobiliare.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoPreventivo-VersoAltri")]
        [DisplayName("IntestatarioOrigine")]
        public IntestatarioUnitaImmobiliare IntestatarioOrigine
        {
            get => _intestatarioOrigine;
            set => SetPropertyValue(nameof(IntestatarioOrigine), ref _intestatarioOrigine, value);
        }

        /// <summary>
        /// The "DaAltri" name pairs this end with the incoming-transfer collection on
        /// IntestatarioUnitaImmobiliare.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-TrasferimentoSaldoPreventivo-DaAltri")]
        [DisplayName("IntestatarioDestinazione")]
        public IntestatarioUnitaImmobiliare IntestatarioDestinazione
        {
            get => _intestatarioDestinazione;
            set => SetPropertyValue(nameof(IntestatarioDestinazione), ref _intestatarioDestinazione, value);
        }

        /// <summary>
        /// The transferred amount, for the saldo category given by TipoSaldo.
        /// </summary>
        [DisplayName("Importo")]
        public decimal Importo
        {
            get => _importo;
            set => SetPropertyValue(nameof(Importo), ref _importo, value);
        }

        [DisplayName("TipoSaldo")]
        public TipoSaldo TipoSaldo
        {
            get => _tipoSaldo;
            set => SetPropertyValue(nameof(TipoSaldo), ref _tipoSaldo, value);
        }

        /// <summary>
        /// In XPO, Size(-1) maps the column to unlimited length, so long notes are not truncated to
        /// the default string size.
        /// </summary>
        [Size(-1)]
        [DisplayName("Note")]
        public string Note
        {
            get => _note;
            set => SetPropertyValue(nameof(Note), ref _note, value);
        }

        /// <summary>
        /// Links the transfer to an IntestatarioSubentro through its own association; it may stay
        /// null for transfers with no such link.
        /// </summary>
        [Association("IntestatarioSubentro-TrasferimentoSaldoPreventivo")]
        [DisplayName("IntestatarioSubentro")]
        public IntestatarioSubentro IntestatarioSubentro
        {
            get => _intestatarioSubentro;
            set => SetPropertyValue(nameof(IntestatarioSubentro), ref _intestatarioSubentro, value);
        }
    }
    /// <summary>
    /// Bound through the Validator attribute on TrasferimentoSaldoPreventivo, so rules added here
    /// apply to every transfer.
    /// </summary>
    public class TrasferimentoSaldoPreventivoValidator : AbstractValidator<TrasferimentoSaldoPreventivo>
    {
    }
}
