/*
 * Persistent XPO record that ties a Beneficiario and an assignee to a ProspettoDetrazione and
 * stores three amounts, ImportoSpese, Sconto and Cessione, each paired with a nullable rounded
 * copy. The assignee is either a Soggetto or a Fornitore, held through two separate associations.
 * SetImportiArrotondati fills the rounded copies through ArrotondaImportoCir.
 * IsImportiCirModificata repeats the same roundings to tell whether the stored rounded values
 * still match the raw ones. Every setter goes through XPO's SetPropertyValue, so each change is
 * tracked and raises a property-change notification.
 */
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Spese;
using DevExpress.Xpo;
using System;

using FluentValidation;
using FluentValidation.Attributes;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// FluentValidation attribute that links this entity to the validator declared at the end of
    /// the file, whose constructor adds no rules.
    /// </summary>
    [Validator(typeof(ProspettoDetrazioneImportiCirValidator))]
    public class ProspettoDetrazioneImportiCir : TormeRa.Common.TrackedEntity<Guid>, TormeRa.Common.Interfaces.ILookupItem
    {
        public ProspettoDetrazioneImportiCir() { }
        public ProspettoDetrazioneImportiCir(Session session) : base(session) { }

        #region Proprietà

        private ProspettoDetrazione _ProspettoDetrazione;
        /// <summary>
        /// Association names must match the attribute on the other end of each XPO relation, so
        /// renaming one side alone breaks the pairing.
        /// </summary>
        [Association("ProspettoDetrazione-ProspettoDetrazioneImportiCir")]
        [DevExpress.Xpo.DisplayName("ProspettoDetrazione")]
        public ProspettoDetrazione ProspettoDetrazione
        {
            get { return _ProspettoDetrazione; }
            set { SetPropertyValue<ProspettoDetrazione>("ProspettoDetrazione", ref _ProspettoDetrazione, value); }
        }

        private TipologiaInterventoDetrazione? _tipoIntervento;
        public TipologiaInterventoDetrazione? TipoIntervento
        {
            get { return _tipoIntervento; }
            set { SetPropertyValue<TipologiaInterventoDetrazione?>("TipoIntervento", ref _tipoIntervento, value); }
        }

        private Soggetto _beneficiario;
        [Association("Soggetto-ProspettoDetrazioneImportiCir-Beneficiario")]
        [DevExpress.Xpo.DisplayName("Beneficiario")]
        public Soggetto Beneficiario
        {
            get { return _beneficiario; }
            set { SetPropertyValue<Soggetto>("Beneficiario", ref _beneficiario, value); }
        }

        /// <summary>
        /// CessionarioSoggetto and CessionarioFornitore are alternative assignees, and
        /// CessionarioDenominazione uses the Soggetto whenever both are set.
        /// </summary>
        private Soggetto _cessionarioSoggetto;
        [Association("Soggetto-ProspettoDetrazioneImportiCir-Cessionario")]
        [DevExpress.Xpo.DisplayName("CessionarioSoggetto")]
        public Soggetto CessionarioSoggetto
        {
            get { return _cessionarioSoggetto; }
            set { SetPropertyValue<Soggetto>("CessionarioSoggetto", ref _cessionarioSoggetto, value); }
        }

        private Fornitore _cessionarioFornitore;
        [Association("Fornitore-ProspettoDetrazioneImportiCir-Cessionario")]
        [DevExpress.Xpo.DisplayName("CessionarioFornitore")]
        public Fornitore CessionarioFornitore
        {
            get { return _cessionarioFornitore; }
            set { SetPropertyValue<Fornitore>("CessionarioFornitore", ref _cessionarioFornitore, value); }
        }
        
        private decimal _importoSpese;
        [DisplayName("ImportoSpese")]
        public decimal ImportoSpese
        {
            get { return _importoSpese; }
            set { SetPropertyValue("ImportoSpese", ref _importoSpese, value); }
        }
        
        /// <summary>
        /// Nullable, so a record whose rounded amounts were never computed can be told apart from
        /// one rounded to zero; IsImportiCirModificata treats null as differing from any computed
        /// rounding.
        /// </summary>
        private decimal? _importoSpeseArrotondato;
        [DisplayName("ImportoSpeseArrotondato")]
        [Nullable(true)]
        public decimal?  ImportoSpeseArrotondato
        {
            get { return _importoSpeseArrotondato; }
            set { SetPropertyValue("ImportoSpeseArrotondato", ref _importoSpeseArrotondato, value); }
        }
        
        private decimal _sconto;
        [DisplayName("Sconto")]
        public decimal Sconto
        {
            get { return _sconto; }
            set { SetPropertyValue("Sconto", ref _sconto, value); }
        }
        
        private decimal? _scontoArrotondato;
        [DisplayName("ScontoArrotondato")]
        [Nullable(true)]
        public decimal?  ScontoArrotondato
        {
            get { return _scontoArrotondato; }
            set { SetPropertyValue("ScontoArrotondato", ref _scontoArrotondato, value); }
        }
        
        private decimal _cessione;
        [DisplayName("Cessione")]
        public decimal Cessione
        {
            get { return _cessione; }
            set { SetPropertyValue("Cessione", ref _cessione, value); }
        }
        
        private decimal? _cessioneArrotondato;
        [DisplayName("CessioneArrotondato")]
        [Nullable(true)]
        public decimal?  CessioneArrotondato
        {
            get { return _cessioneArrotondato; }
            set { SetPropertyValue("CessioneArrotondato", ref _cessioneArrotondato, value); }
        }

        #endregion Proprietà
	
		protected override void OnDeleting()
		{
			base.OnDeleting();
		}

        #region ILookupItem

        /// <summary>
        /// Requires both Beneficiario and ProspettoDetrazione to be set; if either is null, reading
        /// this property throws a NullReferenceException.
        /// </summary>
        public string DescrizioneLookup => $"{Beneficiario.Denominazione} [{ProspettoDetrazione.DescrizioneLookup}]";

        #endregion ILookupItem


        /// <summary>
        /// Prefixes the name with [S] for a Soggetto assignee or [F] for a Fornitore, e.g. "[F]
        /// name" when only CessionarioFornitore is set. With both assignees null it throws, because
        /// the Fornitore branch dereferences null.
        /// </summary>
        public string CessionarioDenominazione => $"[{(CessionarioSoggetto !=null ? "S" : "F")}] {(CessionarioSoggetto != null ? CessionarioSoggetto.Denominazione : CessionarioFornitore.Denominazione)}";

        /// <summary>
        /// Overwrites all three rounded fields from the current raw amounts. Call it after changing
        /// ImportoSpese, Sconto or Cessione, otherwise IsImportiCirModificata returns true.
        /// </summary>
        public void SetImportiArrotondati()
        {
            ImportoSpeseArrotondato = ArrotondaImportoCir(nameof(ImportoSpeseArrotondato), ImportoSpese);
            ScontoArrotondato = ArrotondaImportoCir(nameof(ScontoArrotondato), Sconto);
            CessioneArrotondato = ArrotondaImportoCir(nameof(CessioneArrotondato), Cessione);
        }


        /// <summary>
        /// Chooses the rounding from the target property's name. ImportoSpeseArrotondato rounds to
        /// the nearest unit with halves going away from zero, so 1234.50 gives 1235 and 1234.49
        /// gives 1234. The discount and transfer fields are floored, so 999.99 gives 999 and -2.5
        /// gives -3. Any other name falls into the default branch and returns 0.
        /// </summary>
        public decimal ArrotondaImportoCir(string propertyName, decimal value)
        {
            decimal val = 0;
            switch (propertyName)
            {
                case nameof(ImportoSpeseArrotondato):
                    val = Math.Round(value, 0, MidpointRounding.AwayFromZero);
                    break;
                case nameof(ScontoArrotondato):
                case nameof(CessioneArrotondato):
                    val = Math.Floor(value);
                    break;
                default:
                    break;
            }
            return val;
        }

        /// <summary>
        /// Compares each nullable stored value with a fresh rounding using lifted decimal?
        /// comparison, so a null stored value always counts as changed. Example: ImportoSpese
        /// 100.40 with ImportoSpeseArrotondato 101 returns true, because the recomputed rounding is
        /// 100.
        /// </summary>
        public bool IsImportiCirModificata()
        {
            return 
                ImportoSpeseArrotondato != ArrotondaImportoCir(nameof(ImportoSpeseArrotondato), ImportoSpese) ||
                ScontoArrotondato != ArrotondaImportoCir(nameof(ScontoArrotondato), Sconto) ||
                CessioneArrotondato != ArrotondaImportoCir(nameof(CessioneArrotondato), Cessione);
        }
    }
    /// <summary>
    /// Adds no rules, so FluentValidation reports every instance as valid.
    /// </summary>
    public class ProspettoDetrazioneImportiCirValidator : AbstractValidator<ProspettoDetrazioneImportiCir>
    {
        public ProspettoDetrazioneImportiCirValidator() { }
    }
}
