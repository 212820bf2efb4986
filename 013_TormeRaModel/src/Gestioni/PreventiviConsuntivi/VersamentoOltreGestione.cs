/*
 * Defines a VersamentoOltreGestione entry linked to a StatoPatrimoniale and a Gestione, plus its
 * FluentValidation validator. The payer is held two ways: as a Soggetto association and as free
 * text in EffettuatoDa. Next to these sit a reference, Importo, Ritenute and a Stampa flag. Totale
 * adds Importo and Ritenute on read, and Stampa starts as true for new entries.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi
{
    /// <summary>
    /// Declares no rules, so validating an entry adds no checks of its own.
    /// </summary>
    public class VersamentoOltreGestioneValidator : AbstractValidator<VersamentoOltreGestione>
    {

    }

    [ValidatorAttribute(typeof(VersamentoOltreGestioneValidator))]
    public class VersamentoOltreGestione : TrackedEntity<System.Guid>
    {
        private StatoPatrimoniale _statoPatrimoniale;
        private System.DateTime _dataRiferimento;
        private Gestione _gestione;
        private Soggetto _soggetto;
        private string _effettuatoDa;
        private string _riferimento;
        private decimal _importo;
        private decimal _ritenute;
        private bool _stampa;

        public VersamentoOltreGestione()
        {

        }

        public VersamentoOltreGestione(Session session)
            : base(session) 
        {

        }

        [Association("StatoPatrimoniale-VersamentoOltreGestione")]
        [DisplayName("StatoPatrimoniale")]
        public StatoPatrimoniale StatoPatrimoniale {
            get { return _statoPatrimoniale; }
            set { SetPropertyValue("StatoPatrimoniale", ref _statoPatrimoniale, value); }
        }

        /// <summary>
        /// Not nullable, so an entry never given a date holds DateTime.MinValue.
        /// </summary>
        [DisplayName("DataRiferimento")]
        public System.DateTime DataRiferimento {
            get { return _dataRiferimento; }
            set { SetPropertyValue("DataRiferimento", ref _dataRiferimento, value); }
        }

        [Association("Gestione-VersamentoOltreGestione")]
        [DisplayName("Gestione")]
        public Gestione Gestione {
            get { return _gestione; }
            set { SetPropertyValue("Gestione", ref _gestione, value); }
        }

        /// <summary>
        /// Soggetto and EffettuatoDa are independent here; neither is derived from or checked
        /// against the other.
        /// </summary>
        [DisplayName("Soggetto")]
        [Association("Soggetto-VersamentoOltreGestione")]
        public Soggetto Soggetto {
            get { return _soggetto; }
            set { SetPropertyValue("Soggetto", ref _soggetto, value); }
        }

        [DisplayName("EffettuatoDa")]
        [Size(400)]
        public string EffettuatoDa {
            get { return _effettuatoDa; }
            set { SetPropertyValue("EffettuatoDa", ref _effettuatoDa, value); }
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
        public decimal Ritenute
        {
            get => _ritenute;
            set => SetPropertyValue(nameof(Ritenute), ref _ritenute, value);
        }

        [DisplayName("Stampa")]
        public bool Stampa {
            get => _stampa; 
            set => SetPropertyValue(nameof(Stampa), ref _stampa, value); 
        }

        /// <summary>
        /// Computed on read and not persisted: Importo 150 with Ritenute 30 gives 180.
        /// </summary>
        public decimal Totale => Importo + Ritenute;

        /// <summary>
        /// XPO runs this only for new objects, so freshly created entries default to printed while
        /// loaded ones keep their stored Stampa value.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Stampa = true;
        }
    }
}
