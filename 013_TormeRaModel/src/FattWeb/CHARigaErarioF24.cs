/*
 * Stores one F24 tax row as an XPO entity in table CHA_RigaErario, built on RigaErarioGenerica
 * rather than directly on TrackedEntity. It holds a credit and a debit amount, the tax code,
 * reference year, payment type, several flags, an optional ScadenzaPagamentoPassiva and its
 * description. It also holds the owning CHAModelloF24, which, unlike the other F24 row types, is
 * declared with an XPO Association. One constructor fills the year, tax code, Rateazione and
 * payment type from a ScadenzaFattura. Every other value is set through properties that call
 * SetPropertyValue.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using TormeRa.Common;
using FluentValidation.Attributes;
using FluentValidation;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Fornitori;
using TormeRa.Core;
using TormeRa.Model.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Fatture;

namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// No rules are declared, so FluentValidation reports every instance as valid.
    /// </summary>
    public class CHARigaErarioF24Validator : AbstractValidator<CHARigaErarioF24>
    {
        public CHARigaErarioF24Validator()
        { }
    }

    /// <summary>
    /// Persistent fixes the table name as CHA_RigaErario. The base class RigaErarioGenerica sits
    /// between this row and the XPO plumbing.
    /// </summary>
    [Validator(typeof(CHARigaErarioF24Validator))]
    [Persistent("CHA_RigaErario")]
    public class CHARigaErarioF24 : RigaErarioGenerica
    {

        private Decimal _importocredito;
        private Decimal _importodebito;
        private String _codicetributo;
        private String _retazione;
        private int _annoriferimento;
        private bool _inritardo;
        private TipoVersamentoF24 _tipoversamento;
        private bool _utilizzacredito;
        private bool _versamentoineccesso;
        private CHAModelloF24 _modellof24;
        private ScadenzaPagamentoPassiva _scadenza;
        private bool _ravvedimento;
        private string _scadenzadescrizione;

        public CHARigaErarioF24()
        {

        }

        public CHARigaErarioF24(Session session)
            : base(session) { }

        /// <summary>
        /// Creates a row bound to session and pre-fills it from scadenza. It reads scadenza.Fattura
        /// without a null check, so any non-null scadenza passed here must carry its Fattura.
        /// </summary>
        public CHARigaErarioF24(Session session, ScadenzaFattura scadenza) : base(session)
        {

            // With a null scadenza only the session is bound, and every field keeps its default:
            // 0, null or false.
            if (scadenza != null)
            {
                // A null DataSaldo falls back to today's date, so a scadenza with no saldo date is
                // dated in the current year.
                ScadenzaAnnoRiferimento = scadenza.DataSaldo.GetValueOrDefault(System.DateTime.Today).Year;
                ScadenzaCodiceTributo = scadenza.Fattura.CodiceTributo;
                // The month is formatted with "0000", so a March date gives "0003". The result
                // goes to Rateazione; the Retazione property declared below is not touched here.
                Rateazione = scadenza.DataSaldo.GetValueOrDefault(System.DateTime.Today).Month.ToString("0000");
                // Normale is set explicitly. ScadenzaInRitardo, UtilizzaCredito,
                // ScadenzaVersamentoInEccesso and Ravvedimento keep their default of false.
                ScadenzaTipoVersamento = TipoVersamentoF24.Normale;
            }

        }

        /// <summary>
        /// Persistent stores this value in column CHA_ImportoCredito. The property name differs, so
        /// database queries must use the column name.
        /// </summary>
        [DisplayName("CHA_ImportoCredito")]
        [Persistent("CHA_ImportoCredito")]
        public Decimal ScadenzaImportoCredito
        {
            get { return _importocredito; }
            set { SetPropertyValue("ScadenzaImportoCredito", ref _importocredito, value); }
        }

        [Size(1000), DisplayName("CHA_ImportoDebito")]
        public Decimal ScadenzaImportoDebito
        {
            get { return _importodebito; }
            set { SetPropertyValue("ScadenzaImportoDebito", ref _importodebito, value); }
        }

        [DisplayName("CHA_CodiceTributo")]
        public String ScadenzaCodiceTributo
        {
            get { return _codicetributo; }
            set { SetPropertyValue("ScadenzaCodiceTributo", ref _codicetributo, value); }
        }

        [DisplayName("Retazione")]
        public String Retazione
        {
            get { return _retazione; }
            set { SetPropertyValue("Retazione", ref _retazione, value); }
        }

        [DisplayName("CHA_AnnoRiferimento")]
        public int ScadenzaAnnoRiferimento
        {
            get { return _annoriferimento; }
            set { SetPropertyValue("ScadenzaAnnoRiferimento", ref _annoriferimento, value); }
        }

        [DisplayName("CHA_InRitardo")]
        public bool ScadenzaInRitardo
        {
            get { return _inritardo; }
            set { SetPropertyValue("ScadenzaInRitardo", ref _inritardo, value); }
        }

        [DisplayName("CHA_TipoVersamento")]
        public TipoVersamentoF24 ScadenzaTipoVersamento
        {
            get { return _tipoversamento; }
            set { SetPropertyValue<TipoVersamentoF24>("ScadenzaTipoVersamento", ref _tipoversamento, value); }
        }

        [DisplayName("UtilizzaCredito")]
        public bool UtilizzaCredito
        {
            get { return _utilizzacredito; }
            set { SetPropertyValue("UtilizzaCredito", ref _utilizzacredito, value); }
        }

        [DisplayName("CHA_VersamentoInEccesso")]
        public bool ScadenzaVersamentoInEccesso
        {
            get { return _versamentoineccesso; }
            set { SetPropertyValue("ScadenzaVersamentoInEccesso", ref _versamentoineccesso, value); }
        }
        /// <summary>
        /// The association name must match the one on the CHAModelloF24 side for XPO to pair the
        /// two ends. Assigning a model here is what adds the row to that model's collection.
        /// </summary>
        [DisplayName("ModelloF24")]
        [Association("CHAModelloF24-CHARigaErarioF24")]
        public CHAModelloF24 ModelloF24
        {
            get
            {
                return _modellof24;
            }
            set { SetPropertyValue<CHAModelloF24>("ModelloF24", ref _modellof24, value); }
        }
        /// <summary>
        /// This is an optional link with no Association. ScadenzaDescrizione below is a separate
        /// string that nothing keeps in step with it.
        /// </summary>
        [DisplayName("ScadenzaPagamentoPassiva")]
        public ScadenzaPagamentoPassiva ScadenzaPagamentoPassiva
        {
            get
            {
                return _scadenza;
            }
            set { SetPropertyValue<ScadenzaPagamentoPassiva>("ScadenzaPagamentoPassiva", ref _scadenza, value); }
        }

        [DisplayName("Ravvedimento")]
        public bool Ravvedimento
        {
            get { return _ravvedimento; }
            set { SetPropertyValue("Ravvedimento", ref _ravvedimento, value); }
        }

        [DisplayName("ScadenzaDescrizione")]
        public string ScadenzaDescrizione
        {
            get { return _scadenzadescrizione; }
            set { SetPropertyValue("ScadenzaDescrizione", ref _scadenzadescrizione, value); }
        }

        /// <summary>
        /// GuidKey is recomputed from Id on every read and has no field of its own. It returns the
        /// Guid's default hyphenated text.
        /// </summary>
        public String GuidKey
        {
            get { return Id.ToString(); }
        }
    }
}
