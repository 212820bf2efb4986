/*
 * Persistent XPO entity holding one expense line attached to a ContoAnnoDetrazione, with its
 * amount, deduction type and percentage, and the optional Sconto and Cessione data. It has no
 * logic of its own: each property stores its value through SetPropertyValue, which raises change
 * notification and marks the object for saving. Because the parent's DettaglioSpese collection is
 * aggregated with DeleteOnRemove, this record is deleted when its ContoAnnoDetrazione is deleted
 * or when it is removed from that collection.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class DettaglioSpesaContoDetrazione : TrackedEntity<Guid>
    {
        public DettaglioSpesaContoDetrazione()
            : base()
        {
        }

        public DettaglioSpesaContoDetrazione(Session session)
            : base(session)
        {
        }

        private ContoAnnoDetrazione _contoDetrazione;
        /// <summary>
        /// Many side of the association with ContoAnnoDetrazione.DettaglioSpese; assigning it adds
        /// this record to that collection.
        /// </summary>
        [Association("ContoAnnoDetrazione-DettaglioSpesaContoDetrazione")]
        public ContoAnnoDetrazione ContoDetrazione
        {
            get { return _contoDetrazione; }
            set { SetPropertyValue("ContoDetrazione", ref _contoDetrazione, value); }
        }

        private string _codiceRiferimento;
        /// <summary>
        /// Size limits the database column to 100 characters.
        /// </summary>
        [Size(100)]
        public string CodiceRiferimento
        {
            get { return _codiceRiferimento; }
            set { SetPropertyValue("CodiceRiferimento", ref _codiceRiferimento, value); }
        }

        private decimal _importo;
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        /// <summary>
        /// Nullable, so null marks a line with no deduction type set, unlike the parent's
        /// TipoIntervento which is stored separately.
        /// </summary>
        private TipologiaInterventoDetrazione? _tipologiaDetrazione;
        [System.ComponentModel.DisplayName("TipologiaDetrazione")]
        public TipologiaInterventoDetrazione? TipologiaDetrazione
        {
            get { return _tipologiaDetrazione; }
            set { SetPropertyValue("TipologiaDetrazione", ref _tipologiaDetrazione, value); }
        }

        /// <summary>
        /// Nullable integer; unlike PagamentoSpesaDetrazione.PercentualeDetrazione, it can be left
        /// unset.
        /// </summary>
        private int? _percentualeDetrazione;
        [System.ComponentModel.DisplayName("PercentualeDetrazione")]
        public int? PercentualeDetrazione
        {
            get { return _percentualeDetrazione; }
            set { SetPropertyValue("PercentualeDetrazione", ref _percentualeDetrazione, value); }
        }

        /// <summary>
        /// Three states: true, false, or null when not specified.
        /// </summary>
        private bool? _sconto;
        public bool? Sconto
        {
            get { return _sconto; }
            set { SetPropertyValue("Sconto", ref _sconto, value); }
        }

        /// <summary>
        /// Nullable amount, paired with Sconto; nothing in this class ties the two together.
        /// </summary>
        private decimal? _contributoScontoImporto;

        [DisplayName("ContributoScontoImporto")]
        public decimal? ContributoScontoImporto
        {
            get { return _contributoScontoImporto; }
            set { SetPropertyValue("ContributoScontoImporto", ref _contributoScontoImporto, value); }
        }

        /// <summary>
        /// Three states: true, false, or null when not specified; the Cessionario fields and
        /// ContributoCessioneImporto below are stored independently of it.
        /// </summary>
        private bool? _cessione;
        public bool? Cessione
        {
            get { return _cessione; }
            set { SetPropertyValue("Cessione", ref _cessione, value); }
        }

        private string _codiceFiscaleCessionario;
        /// <summary>
        /// Column limited to 16 characters.
        /// </summary>
        [Size(16)]
        public string CodiceFiscaleCessionario
        {
            get { return _codiceFiscaleCessionario; }
            set { SetPropertyValue("CodiceFiscaleCessionario", ref _codiceFiscaleCessionario, value); }
        }

        private string _denominazioneCessionario;
        /// <summary>
        /// Column limited to 255 characters.
        /// </summary>
        [Size(255)]
        public string DenominazioneCessionario
        {
            get { return _denominazioneCessionario; }
            set { SetPropertyValue("DenominazioneCessionario", ref _denominazioneCessionario, value); }
        }

        private decimal? _contributoCessioneImporto;
        public decimal? ContributoCessioneImporto
        {
            get { return _contributoCessioneImporto; }
            set { SetPropertyValue("ContributoCessioneImporto", ref _contributoCessioneImporto, value); }
        }

    }
}
