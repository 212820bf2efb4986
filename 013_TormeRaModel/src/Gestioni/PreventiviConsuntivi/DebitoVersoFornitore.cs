/*
 * Defines a DebitoVersoFornitore entry linked to a StatoPatrimoniale and a Gestione, together with
 * the FluentValidation validator bound to it through ValidatorAttribute. Each entry carries a
 * date, supplier and reference text, an Importo, Ritenute and the Id of a spesa. Totale adds
 * Importo and Ritenute on read. The Stampa flag is set to true for newly created entries.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using DevExpress.Xpo;
using System;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi
{
    /// <summary>
    /// Declares no rules, so validating an entry adds no checks of its own.
    /// </summary>
    public class DebitoVersoFornitoreValidator : AbstractValidator<DebitoVersoFornitore>
    {

    }

    [ValidatorAttribute(typeof(DebitoVersoFornitoreValidator))]
    public class DebitoVersoFornitore : TrackedEntity<Guid>
    {
        private StatoPatrimoniale _statoPatrimoniale;
        private DateTime _dataRiferimento;
        private Gestione _gestione;
        private string _fornitore;
        private string _riferimento;
        private decimal _importo;
        private decimal _ritenute;
        private Guid _idSpesa;
        private bool _stampa;

        public DebitoVersoFornitore()
        {

        }

        public DebitoVersoFornitore(Session session)
            : base(session) 
        {

        }

        [Association("StatoPatrimoniale-DebitoVersoFornitore")]
        [DisplayName("StatoPatrimoniale")]
        public StatoPatrimoniale StatoPatrimoniale {
            get { return _statoPatrimoniale; }
            set { SetPropertyValue("StatoPatrimoniale", ref _statoPatrimoniale, value); }
        }

        /// <summary>
        /// Not nullable, so an entry never given a date holds DateTime.MinValue.
        /// </summary>
        [DisplayName("DataRiferimento")]
        public DateTime DataRiferimento {
            get { return _dataRiferimento; }
            set { SetPropertyValue("DataRiferimento", ref _dataRiferimento, value); }
        }

        [Association("Gestione-DebitoVersoFornitore")]
        [DisplayName("Gestione")]
        public Gestione Gestione {
            get { return _gestione; }
            set { SetPropertyValue("Gestione", ref _gestione, value); }
        }

        [DisplayName("Fornitore")]
        [Size(400)]
        public string Fornitore {
            get { return _fornitore; }
            set { SetPropertyValue("Fornitore", ref _fornitore, value); }
        }

        [DisplayName("Riferimento")]
        [Size(400)]
        public string Riferimento {
            get { return _riferimento; }
            set { SetPropertyValue("Riferimento", ref _riferimento, value); }
        }

        [DisplayName("Importo")]
        public decimal Importo {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        [DisplayName("Ritenute")]
        public decimal Ritenute {
            get { return _ritenute; }
            set { SetPropertyValue("Ritenute", ref _ritenute, value); }
        }

        /// <summary>
        /// Stored as a plain Guid rather than an XPO association, so the spesa it refers to is
        /// neither loaded nor kept in sync through this object.
        /// </summary>
        [DisplayName("IdSpesa")]
        public Guid IdSpesa {
            get { return _idSpesa; }
            set { SetPropertyValue("IdSpesa", ref _idSpesa, value); }
        }

        [DisplayName("Stampa")]
        public bool Stampa {
            get => _stampa;
            set => SetPropertyValue(nameof(Stampa), ref _stampa, value);
        }

        /// <summary>
        /// Computed on read and not persisted: Importo 800 with Ritenute 200 gives 1000.
        /// </summary>
        public decimal Totale => Importo + Ritenute;

        /// <summary>
        /// XPO runs this only for newly created objects, so new entries default to printed while
        /// loaded ones keep their stored Stampa value.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Stampa = true;
        }
    }
}
