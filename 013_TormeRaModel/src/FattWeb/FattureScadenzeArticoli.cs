/*
 * Maps an article line to the XPO table CHA_FattureScadenzeArticoli. A line can point at a
 * FatturaAttiva, a ScadenzaAttiva and an ArticoliAttivitaInterventi entry, and it stores amounts,
 * VAT, discount or surcharge values, a line number, flags and an optional period. The three
 * references have no Association attribute, so each is a plain foreign key with no back-collection
 * on the other type. Amounts and flags are non-nullable, so an unset line reads as zero and false
 * rather than null. There is no attached validator and no calculation here: every value, including
 * totals and VAT amounts, is stored exactly as assigned.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.DB;
using System;

namespace TormeRa.Model.FattWeb {
    [Persistent("CHA_" + nameof(FattureScadenzeArticoli))]
    public class FattureScadenzeArticoli : TrackedEntity<Guid>
    {
        #region Private Fields
        FatturaAttiva _fatturaAttiva;
        ScadenzaAttiva _scadenzaAttiva;
        string _descrizione;
        string _tipoNatura;
        string _tipoRicavo;
        ArticoliAttivitaInterventi _articoliAttivitaInterventi;
        decimal _importoTotale;
        decimal _quantita;
        decimal _importo;
        decimal _aliquotaIva;
        decimal _importoIVA;
        decimal _tariffaManuale;
        string _tipoScontoMaggiorazione;
        decimal _importoScontoMaggiorazione;
        decimal _percentualeScontoMaggiorazione;
        bool _rigaManuale;
        bool _superbonus110Perc;
        int _numeroRiga;
        bool _impostaBollo;
        bool _ritenutaPresente;
        bool _previdenza;
        string _nota;
        bool _isScadenza;
        bool _ritenutaArticolo10;
        bool _chsgeneration;
        DateTime? _dataInizioPeriodo;
        DateTime? _dataFinePeriodo;


        #endregion
        #region Constructors
        public FattureScadenzeArticoli() : base() { }
        public FattureScadenzeArticoli(Session session) : base(session) { }
        #endregion
        #region Public Properties
        /// <summary>
        /// Either reference may be null, and nothing here requires FatturaAttiva or ScadenzaAttiva
        /// to be set, or only one of them. The IsScadenza flag is stored separately and is not tied
        /// to whether ScadenzaAttiva is set.
        /// </summary>
        [DisplayName("FatturaAttiva")]
        public FatturaAttiva FatturaAttiva {
            get => _fatturaAttiva;
            set => SetPropertyValue(nameof(FatturaAttiva), ref _fatturaAttiva, value);
        }

        [DisplayName("ScadenzaAttiva")]
        public ScadenzaAttiva ScadenzaAttiva {
            get => _scadenzaAttiva;
            set => SetPropertyValue(nameof(ScadenzaAttiva), ref _scadenzaAttiva, value);
        }

        [Size(1000)]
        [DisplayName("Descrizione")]
        public string Descrizione {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }
        [DisplayName("TipoNatura")]
        public string TipoNatura {
            get => _tipoNatura;
            set => SetPropertyValue(nameof(TipoNatura), ref _tipoNatura, value);
        }

        [DisplayName("TipoRicavo")]
        public string TipoRicavo {
            get => _tipoRicavo;
            set => SetPropertyValue(nameof(TipoRicavo), ref _tipoRicavo, value);
        }

        [DisplayName("ArticoliAttivitaInterventi")]
        public ArticoliAttivitaInterventi ArticoliAttivitaInterventi {
            get => _articoliAttivitaInterventi;
            set => SetPropertyValue(nameof(ArticoliAttivitaInterventi), ref _articoliAttivitaInterventi, value);
        }

        /// <summary>
        /// ImportoTotale is stored as assigned. This type does not derive it from Quantita, Importo
        /// or ImportoIVA, so any relation among those values is kept by the code that writes them.
        /// </summary>
        [DisplayName("ImportoTotale")]
        public decimal ImportoTotale {
            get => _importoTotale;
            set => SetPropertyValue(nameof(ImportoTotale), ref _importoTotale, value);
        }

        [DisplayName("Quantita")]
        public decimal Quantita {
            get => _quantita;
            set => SetPropertyValue(nameof(Quantita), ref _quantita, value);
        }

        [DisplayName("Importo")]
        public decimal Importo {
            get => _importo;
            set => SetPropertyValue(nameof(Importo), ref _importo, value);
        }

        /// <summary>
        /// The rate is a plain decimal, so its scale (22 versus 0.22, for instance) is whatever the
        /// writer uses; nothing here normalizes it.
        /// </summary>
        [DisplayName("AliquotaIva")]
        public decimal AliquotaIva {
            get => _aliquotaIva;
            set => SetPropertyValue(nameof(AliquotaIva), ref _aliquotaIva, value);
        }

        [DisplayName("ImportoIVA")]
        public decimal ImportoIVA {
            get => _importoIVA;
            set => SetPropertyValue(nameof(ImportoIVA), ref _importoIVA, value);
        }

        [DisplayName("TariffaManuale")]
        public decimal TariffaManuale {
            get => _tariffaManuale;
            set => SetPropertyValue(nameof(TariffaManuale), ref _tariffaManuale, value);
        }

        /// <summary>
        /// TipoScontoMaggiorazione is a free string and does not choose between
        /// ImportoScontoMaggiorazione and PercentualeScontoMaggiorazione here. Both of those start
        /// at 0.
        /// </summary>
        [DisplayName("TipoScontoMaggiorazione")]
        public string TipoScontoMaggiorazione {
            get => _tipoScontoMaggiorazione;
            set => SetPropertyValue(nameof(TipoScontoMaggiorazione), ref _tipoScontoMaggiorazione, value);
        }

        [DisplayName("ImportoScontoMaggiorazione")]
        public decimal ImportoScontoMaggiorazione {
            get => _importoScontoMaggiorazione;
            set => SetPropertyValue(nameof(ImportoScontoMaggiorazione), ref _importoScontoMaggiorazione, value);
        }

        [DisplayName("PercentualeScontoMaggiorazione")]
        public decimal PercentualeScontoMaggiorazione {
            get => _percentualeScontoMaggiorazione;
            set => SetPropertyValue(nameof(PercentualeScontoMaggiorazione), ref _percentualeScontoMaggiorazione, value);
        }

        /// <summary>
        /// RigaManuale and the other bool flags are independent, and no code here makes one imply
        /// another. For example, TariffaManuale is stored whether or not RigaManuale is true.
        /// </summary>
        [DisplayName("RigaManuale")]
        public bool RigaManuale {
            get => _rigaManuale;
            set => SetPropertyValue(nameof(RigaManuale), ref _rigaManuale, value);
        }

        [DisplayName("Superbonus110Perc")]
        public bool Superbonus110Perc {
            get => _superbonus110Perc;
            set => SetPropertyValue(nameof(Superbonus110Perc), ref _superbonus110Perc, value);
        }

        /// <summary>
        /// NumeroRiga is an int that starts at 0. No uniqueness or ordering is enforced across
        /// lines of the same invoice.
        /// </summary>
        [DisplayName("NumeroRiga")]
        public int NumeroRiga {
            get => _numeroRiga;
            set => SetPropertyValue(nameof(NumeroRiga), ref _numeroRiga, value);
        }

        [DisplayName("ImpostaBollo")]
        public bool ImpostaBollo {
            get => _impostaBollo;
            set => SetPropertyValue(nameof(ImpostaBollo), ref _impostaBollo, value);
        }

        [DisplayName("RitenutaPresente")]
        public bool RitenutaPresente {
            get => _ritenutaPresente;
            set => SetPropertyValue(nameof(RitenutaPresente), ref _ritenutaPresente, value);
        }

        [DisplayName("Previdenza")]
        public bool Previdenza {
            get => _previdenza;
            set => SetPropertyValue(nameof(Previdenza), ref _previdenza, value);
        }

        [DisplayName("Nota")]
        public string Nota {
            get => _nota;
            set => SetPropertyValue(nameof(Nota), ref _nota, value);
        }

        [DisplayName("IsScadenza")]
        public bool IsScadenza {
            get => _isScadenza;
            set => SetPropertyValue(nameof(IsScadenza), ref _isScadenza, value);
        }

        [DisplayName("RitenutaArticolo10")]
        public bool RitenutaArticolo10 {
            get => _ritenutaArticolo10;
            set => SetPropertyValue(nameof(RitenutaArticolo10), ref _ritenutaArticolo10, value);
        }

        /// <summary>
        /// The property and its backing field have different names. XPO names the column after the
        /// property ELRATIA_Generation, so renaming the field has no effect on the table, but
        /// renaming the property changes the column.
        /// </summary>
        [DisplayName("ELRATIA_Generation")]
        public bool ELRATIA_Generation {
            get => _chsgeneration;
            set => SetPropertyValue(nameof(ELRATIA_Generation), ref _chsgeneration, value);
        }

        /// <summary>
        /// DataInizioPeriodo and DataFinePeriodo are nullable, and either can be null
        /// independently. No check ensures that DataInizioPeriodo comes before DataFinePeriodo.
        /// </summary>
        [DisplayName("Data inizio periodo")]
        public DateTime? DataInizioPeriodo {
            get => _dataInizioPeriodo;
            set => SetPropertyValue(nameof(DataInizioPeriodo), ref _dataInizioPeriodo, value);
        }

        [DisplayName("Data fine periodo")]
        public DateTime? DataFinePeriodo {
            get => _dataFinePeriodo;
            set => SetPropertyValue(nameof(DataFinePeriodo), ref _dataFinePeriodo, value);
        }

        #endregion
        #region Extended Properties
        /// <summary>
        /// NonPersistent keeps this property out of the table. It returns Id in Guid's default
        /// hyphenated text form.
        /// </summary>
        [NonPersistent]
        public string GuidKey {
            get => Id.ToString();
        }
        #endregion
        #region Public Methods
        #endregion
    }
}
