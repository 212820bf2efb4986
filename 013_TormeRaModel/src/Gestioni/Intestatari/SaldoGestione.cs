/*
 * Stores one balance entry of an IntestatarioUnitaImmobiliare within a Gestione: an Importo, a
 * TipoSaldo, a free-text description and a BloccaAccorpamentoSaldi flag. Both references are
 * two-way XPO associations, and every setter goes through SetPropertyValue so the session tracks
 * changes. The validator registers no rules, so any combination of values passes.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Intestatari
{
    public class SaldoGestioneValidator : AbstractValidator<SaldoGestione>
    {
        public SaldoGestioneValidator()
        {
        }
    }


    [FluentValidation.Attributes.Validator(typeof(SaldoGestioneValidator))]
    public class SaldoGestione : TormeRa.Common.TrackedEntity<Guid>
    {
        /// <summary>
        /// Intestatario and Gestione are set independently. Nothing in this class checks that the
        /// holder belongs to the same Gestione.
        /// </summary>
        private IntestatarioUnitaImmobiliare _intestatario;
        private decimal _importo;
        private TipoSaldo _tipoSaldo;
        private Gestione _gestione;
        private string _descrizione;
        private bool _bloccaAccorpamentoSaldi;

        public SaldoGestione()
        {
        }

        public SaldoGestione(Session session) : base(session)
        {
        }

        [Association("IntestatarioUnitaImmobiliare-SaldoGestione")]
        [DevExpress.Xpo.DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue(nameof(Intestatario), ref _intestatario, value); }
        }

        /// <summary>
        /// Keeps whatever sign it is given; no rule rejects zero or negative amounts here.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }

        [DevExpress.Xpo.DisplayName("TipoSaldo")]
        public TipoSaldo TipoSaldo
        {
            get { return _tipoSaldo; }
            set { SetPropertyValue(nameof(TipoSaldo), ref _tipoSaldo, value); }
        }

        [Association("Gestione-SaldoGestione")]
        [DevExpress.Xpo.DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
        }

        /// <summary>
        /// Unlimited size maps the description to an unbounded text column.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DevExpress.Xpo.DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        /// <summary>
        /// A persisted flag with no logic in this class; TrasferimentoSaldo carries a field with
        /// the same name.
        /// </summary>
        [DevExpress.Xpo.DisplayName("BloccaAccorpamentoSaldi")]
        public bool BloccaAccorpamentoSaldi
        {
            get { return _bloccaAccorpamentoSaldi; }
            set { SetPropertyValue(nameof(BloccaAccorpamentoSaldi), ref _bloccaAccorpamentoSaldi, value); }
        }
    }
}
