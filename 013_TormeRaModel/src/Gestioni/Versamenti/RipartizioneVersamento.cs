/*
 * A persistent XPO entity that records the share of a Versamento assigned to one
 * IntestatarioUnitaImmobiliare, optionally linked to a Rata. It holds an amount, a type, notes and
 * a CreataDaPreventivo flag. Two kinds of reminder records hang off it as aggregated collections.
 * GetImportoSoggetto turns the stored amount into one subject's share, using the owner's quota for
 * a given year.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Solleciti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Gestioni.Versamenti
{
    [Validator(typeof(RipartizioneVersamentoValidator))]
    public class RipartizioneVersamento : TrackedEntity<Guid>
    {
        /// <summary>
        /// Multiplies Importo by the quota that GetQuotaSoggetto returns for this subject and year,
        /// then divides by 100, so the quota works as a percentage; Intestatario must be set.
        /// </summary>
        public decimal GetImportoSoggetto(Guid idSoggetto, int anno)
        {
            // For example, Importo 300 with a quota of 25 gives 300 * 25 / 100 = 75.
            return Importo * Intestatario.GetQuotaSoggetto(anno, idSoggetto) / 100;
        }

        public RipartizioneVersamento() : base() { }

        /// <summary>
        /// Binds the new object to the given XPO Session, which loads and saves it.
        /// </summary>
        public RipartizioneVersamento(Session session) : base(session) { }

        private Versamento _versamento;
        /// <summary>
        /// The association name must match the name used on the Versamento side, so XPO can pair
        /// this reference with the collection there; the same holds for Intestatario and Rata.
        /// </summary>
        [DisplayName(nameof(Versamento))]
        [Association(nameof(Versamento) + "-" + nameof(RipartizioneVersamento))]
        public Versamento Versamento
        {
            get => _versamento;
            // SetPropertyValue stores the value and raises a change notification, so the session
            // knows the object needs saving.
            set => SetPropertyValue(nameof(Versamento), ref _versamento, value);
        }
        private TipoVersamento _tipoVersamento;
        [DisplayName(nameof(TipoVersamento))]
        public TipoVersamento TipoVersamento
        {
            get => _tipoVersamento;
            set => SetPropertyValue(nameof(TipoVersamento), ref _tipoVersamento, value);
        }
        private decimal _importo;
        [DisplayName(nameof(Importo))]
        public decimal Importo
        {
            get => _importo;
            set => SetPropertyValue(nameof(Importo), ref _importo, value);
        }
        private string _note;
        [DisplayName(nameof(Note))]
        [Size(SizeAttribute.Unlimited)]
        public string Note
        {
            get => _note;
            set => SetPropertyValue(nameof(Note), ref _note, value);
        }
        private bool _creataDaPreventivo;
        [DisplayName(nameof(CreataDaPreventivo))]
        public bool CreataDaPreventivo
        {
            get => _creataDaPreventivo;
            set => SetPropertyValue(nameof(CreataDaPreventivo), ref _creataDaPreventivo, value);
        }
        private IntestatarioUnitaImmobiliare _intestatario;
        [DisplayName(nameof(IntestatarioUnitaImmobiliare))]
        [Association(nameof(IntestatarioUnitaImmobiliare) + "-" + nameof(RipartizioneVersamento))]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get => _intestatario;
            set => SetPropertyValue(nameof(Intestatario), ref _intestatario, value);
        }
        private Rata _rata;
        [DisplayName(nameof(Rata))]
        [Association(nameof(Rata) + "-" + nameof(RipartizioneVersamento))]
        public Rata Rata
        {
            get => _rata;
            set => SetPropertyValue(nameof(Rata), ref _rata, value);
        }
        /// <summary>
        /// Aggregated makes these reminders part of this object, so XPO deletes them when it is
        /// deleted; GetCollection returns the collection that backs the association.
        /// </summary>
        [Association(nameof(RipartizioneVersamento) + "-" + nameof(SollecitoRipartizioneVersamento)), Aggregated]
        [DeleteOnRemove]
        public XPCollection<SollecitoRipartizioneVersamento> Solleciti
        {
            get
            {
                return GetCollection<SollecitoRipartizioneVersamento>(nameof(Solleciti));
            }
        }
        [Association(nameof(RipartizioneVersamento) + "-" + nameof(SollecitoRipartizioneVersamentoAcconto)), Aggregated]
        [DeleteOnRemove]
        public XPCollection<SollecitoRipartizioneVersamentoAcconto> SollecitiAcconti
        {
            get
            {
                return GetCollection<SollecitoRipartizioneVersamentoAcconto>(nameof(SollecitiAcconti));
            }
        }
    }
}
