/*
 * A persisted DevExpress XPO entity with a Guid key. It records a balance amount of a given
 * TipoSaldo attached to an IntestatarioSubentro, moving from one IntestatarioUnitaImmobiliare to
 * another. It also carries Originale and PosizioneCessata flags and free-text notes. Every setter
 * goes through SetPropertyValue, which lets XPO track the change. The Validator attribute ties the
 * class to TrasferimentoSaldoSubentroValidator for FluentValidation.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Intestatari;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.Subentri
{
    [Validator(typeof(TrasferimentoSaldoSubentroValidator))]
    public class TrasferimentoSaldoSubentro : TrackedEntity<Guid>
    {
        public TrasferimentoSaldoSubentro()
            : base()
        {
        }
        /// <summary>
        /// Session-bound constructor that XPO uses to create or load the object within a specific
        /// Session.
        /// </summary>
        public TrasferimentoSaldoSubentro(Session session)
            : base(session)
        {
        }

        IntestatarioSubentro _intestatario;
        /// <summary>
        /// The association name must match the one on the collection of IntestatarioSubentro, which
        /// is how XPO pairs the two ends of the relationship.
        /// </summary>
        [Association(@"IntestatarioSubentro-TrasferimentoSaldoSubentro"), DisplayName("Intestatario")]
        public IntestatarioSubentro Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue<IntestatarioSubentro>("Intestatario", ref _intestatario, value); }
        }

        bool _originale;
        [DisplayName("Originale")]
        public bool Originale
        {
            get { return _originale; }
            set { SetPropertyValue("Originale", ref _originale, value); }
        }

        bool _posizioneCessata;
        [DisplayName("PosizioneCessata")]
        public bool PosizioneCessata
        {
            get { return _posizioneCessata; }
            set { SetPropertyValue("PosizioneCessata", ref _posizioneCessata, value); }
        }

        IntestatarioUnitaImmobiliare _intestatarioOrigine;
        /// <summary>
        /// The origin and destination both refer to IntestatarioUnitaImmobiliare, so distinct
        /// association names ("VersoAltri" and "DaAltri") keep the two roles from being mixed up on
        /// that class.
        /// </summary>
        [Association(@"IntestatarioUnitaImmobiliare-TrasferimentoSaldoSubentro-VersoAltri"), DisplayName("IntestatarioOrigine")]
        public IntestatarioUnitaImmobiliare IntestatarioOrigine
        {
            get { return _intestatarioOrigine; }
            set { SetPropertyValue<IntestatarioUnitaImmobiliare>("IntestatarioOrigine", ref _intestatarioOrigine, value); }
        }

        IntestatarioUnitaImmobiliare _intestatarioDestinazione;
        [Association(@"IntestatarioUnitaImmobiliare-TrasferimentoSaldoSubentro-DaAltri"), DisplayName("IntestatarioDestinazione")]
        public IntestatarioUnitaImmobiliare IntestatarioDestinazione
        {
            get { return _intestatarioDestinazione; }
            set { SetPropertyValue<IntestatarioUnitaImmobiliare>("IntestatarioDestinazione", ref _intestatarioDestinazione, value); }
        }

        decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        TipoSaldo _tipoSaldo;
        [DisplayName("TipoSaldo")]
        public TipoSaldo TipoSaldo
        {
            get { return _tipoSaldo; }
            set { SetPropertyValue<TipoSaldo>("TipoSaldo", ref _tipoSaldo, value); }
        }

        string _note;
        /// <summary>
        /// Size(-1) asks XPO for an unlimited-length text column instead of the default length
        /// limit.
        /// </summary>
        [Size(-1), DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue("Note", ref _note, value); }
        }


    }
}
