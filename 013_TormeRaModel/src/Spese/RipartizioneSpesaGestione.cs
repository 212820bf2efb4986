/*
 * Persists one line of a SpesaGestione's breakdown: an amount and percentage charged to a Conto,
 * optionally to a specific Intestatario, with descriptive text, grouping, a linked Intervento and
 * tax-deduction data. Each property stores through SetPropertyValue so XPO tracks the change, and
 * the Validator attribute ties the class to RipartizioneSpesaGestioneValidator, which requires a
 * Conto and, for AdPersonam masters, an Intestatario. CreatedInfo and UpdatedInfo format the base
 * class audit fields for display.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Scadenzario.Interventi;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using FluentValidation.Attributes;
using System;
using DetrazioniFiscali = TormeRa.Model.DetrazioniFiscali;

namespace TormeRa.Model.Spese
{
    #region DevExpress.Xpo.v17.1
    [Validator(typeof(RipartizioneSpesaGestioneValidator))]
    public class RipartizioneSpesaGestione : ConvertedEntity<Guid>
    {
        private SpesaGestione _spesaGestione;
        private decimal _importo;
        private decimal _percentuale;
        private Conto _conto;
        private IntestatarioUnitaImmobiliare _intestatario;
        private string _descrizione;
        private string _automatismoApplicato;
        private bool _omettiDescrizione;
        private string _raggruppamento;
        private Intervento _intervento;
        private DetrazioniFiscali.TipologiaInterventoDetrazione? _tipologiaDetrazione;
        private int? _percentualeDetrazione;
        private bool? _isRipartizioneSconto;

        public RipartizioneSpesaGestione() : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here or move it to the Initialize method.
        }
        /// <summary>
        /// Creates a new line bound to the given XPO Session.
        /// </summary>
        public RipartizioneSpesaGestione(Session session) : base(session)
        {
        }

        /// <summary>
        /// The association name must match the counterpart collection on SpesaGestione so XPO links
        /// both ends.
        /// </summary>
        [Association("SpesaGestione-RipartizioneSpesaGestione")]
        [DisplayName("SpesaGestione")]
        public SpesaGestione SpesaGestione
        {
            get { return _spesaGestione; }
            set { SetPropertyValue(nameof(SpesaGestione), ref _spesaGestione, value); }
        }

        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }

        /// <summary>
        /// Stored independently of Importo; nothing in this class keeps the two consistent.
        /// </summary>
        [DisplayName("Percentuale")]
        public decimal Percentuale
        {
            get { return _percentuale; }
            set { SetPropertyValue(nameof(Percentuale), ref _percentuale, value); }
        }

        [Association("Conto-RipartizioneSpesaGestione")]
        [DisplayName("Conto")]
        public Conto Conto
        {
            get { return _conto; }
            set { SetPropertyValue(nameof(Conto), ref _conto, value); }
        }

        /// <summary>
        /// May stay null when the cost is not charged to a single holder; the validator requires it
        /// only when the Conto's Mastro uses CriterioRiparto.AdPersonam.
        /// </summary>
        [Association("IntestatarioUnitaImmobiliare-RipartizioneSpesaGestione")]
        [DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue(nameof(Intestatario), ref _intestatario, value); }
        }

        /// <summary>
        /// Size Unlimited maps to an unbounded text column instead of XPO's default string length.
        /// </summary>
        [DisplayName("Descrizione")]
        [Size(SizeAttribute.Unlimited)]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        /// <summary>
        /// Limited to 100 characters in the database column.
        /// </summary>
        [DisplayName("AutomatismoApplicato")]
        [Size(100)]
        public string AutomatismoApplicato
        {
            get { return _automatismoApplicato; }
            set { SetPropertyValue(nameof(AutomatismoApplicato), ref _automatismoApplicato, value); }
        }

        [DisplayName("OmettiDescrizione")]
        public bool OmettiDescrizione
        {
            get { return _omettiDescrizione; }
            set { SetPropertyValue(nameof(OmettiDescrizione), ref _omettiDescrizione, value); }
        }

        /// <summary>
        /// Stored in a 50-character column.
        /// </summary>
        [DisplayName("Raggruppamento")]
        [Size(50)]
        public string Raggruppamento
        {
            get { return _raggruppamento; }
            set { SetPropertyValue(nameof(Raggruppamento), ref _raggruppamento, value); }
        }

        /// <summary>
        /// Unlike the other references it has no Association attribute, so XPO keeps it as a
        /// one-way reference with no back collection on Intervento.
        /// </summary>
        [DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }

        /// <summary>
        /// Uses System.ComponentModel.DisplayName explicitly, unlike the other properties; null
        /// leaves the deduction type unset.
        /// </summary>
        [System.ComponentModel.DisplayName("TipologiaDetrazione")]
        public DetrazioniFiscali.TipologiaInterventoDetrazione? TipologiaDetrazione
        {
            get { return _tipologiaDetrazione; }
            set { SetPropertyValue(nameof(TipologiaDetrazione), ref _tipologiaDetrazione, value); }
        }

        /// <summary>
        /// Whole-number percentage, nullable so a line without a deduction can leave it unset.
        /// </summary>
        [System.ComponentModel.DisplayName("PercentualeDetrazione")]
        public int? PercentualeDetrazione
        {
            get { return _percentualeDetrazione; }
            set { SetPropertyValue(nameof(PercentualeDetrazione), ref _percentualeDetrazione, value); }
        }

        /// <summary>
        /// Nullable, so rows can hold true, false or no value at all.
        /// </summary>
        [DisplayName("IsRipartizioneSconto")]
        public bool? IsRipartizioneSconto
        {
            get { return _isRipartizioneSconto; }
            set { SetPropertyValue(nameof(IsRipartizioneSconto), ref _isRipartizioneSconto, value); }
        }

        /// <summary>
        /// Formats Created as dd/MM/yy HH:mm with CreatedBy in parentheses; the slash in the
        /// pattern is replaced by the current culture's date separator.
        /// </summary>
        public string CreatedInfo { get { return $"{Created:dd/MM/yy HH:mm} ({CreatedBy})"; } }
        /// <summary>
        /// Same display format applied to Updated and UpdatedBy.
        /// </summary>
        public string UpdatedInfo { get { return $"{Updated:dd/MM/yy HH:mm} ({UpdatedBy})"; } }
    }
    #endregion
}
