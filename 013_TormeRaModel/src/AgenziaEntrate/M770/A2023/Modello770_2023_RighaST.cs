/*
 * Stores one ST row of a 2023 declaration: the month and year, withholdings, credits, amount paid,
 * interest, tax code and payment date, plus whether the payment was a late correction. It is
 * persisted through XPO and linked to its Modello770_2023 through a named association, whose name
 * must match on both sides for XPO to pair them. Its list of counted invoice due dates lives only
 * in memory and bypasses change tracking.
 */
using TormeRa.Common;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2023
{
        /// <summary>
        /// Has an empty constructor, so no field is checked, including the month and year ranges.
        /// </summary>
        public class Modello770_2023_RighaSTValidator : AbstractValidator<Modello770_2023_RighaST>
        {
            public Modello770_2023_RighaSTValidator()
            {

            }
        }
                [Validator(typeof(Modello770_2023_RighaSTValidator))]
        public class Modello770_2023_RighaST : TrackedEntity<Guid>
        {
        public Modello770_2023_RighaST()
        { }

        /// <summary>
        /// The session constructor; a row must share its declaration's session for the association
        /// to be saved.
        /// </summary>
        public Modello770_2023_RighaST(Session session) : base(session)
        { }
        private Modello770_2023 _modello;

        /// <summary>
        /// The association name has to match the one on the declaration's row collection exactly.
        /// Setting this property adds the row to that collection, and clearing it removes the row.
        /// </summary>
        [Association("Modello770_2023-Modello770_2023_RighaST")]
        [DevExpress.Xpo.DisplayName("Modello")]
        public Modello770_2023 Modello
        {
            get { return _modello; }
            set { SetPropertyValue(nameof(Modello), ref _modello, value); }
        }
        private int _anno;

        /// <summary>
        /// A plain int with no range check; the default 0 is stored if it is never set, as with
        /// Mese.
        /// </summary>
        [DisplayName("Anno")]
        public int Anno
        {
            get { return _anno; }
            set { SetPropertyValue(nameof(Anno), ref _anno, value); }
        }
        private int _mese;

        [DisplayName("Mese")]
        public int Mese
        {
            get { return _mese; }
            set { SetPropertyValue(nameof(Mese), ref _mese, value); }
        }
        private decimal _ritenuteOperate;

        [DisplayName("RitenuteOperate")]
        public decimal RitenuteOperate
        {
            get { return _ritenuteOperate; }
            set { SetPropertyValue(nameof(RitenuteOperate), ref _ritenuteOperate, value); }
        }
        private decimal _creditiScomputo;

        /// <summary>
        /// Stored alongside the withholdings and the amount paid, but no calculation in this class
        /// uses it.
        /// </summary>
        [DisplayName("CreditiScomputo")]
        public decimal CreditiScomputo
        {
            get { return _creditiScomputo; }
            set { SetPropertyValue(nameof(CreditiScomputo), ref _creditiScomputo, value); }
        }
        private decimal _importoVersato;

        [DisplayName("ImportoVersato")]
        public decimal ImportoVersato
        {
            get { return _importoVersato; }
            set { SetPropertyValue(nameof(ImportoVersato), ref _importoVersato, value); }
        }
        private decimal _interessi;

        [DisplayName("Interessi")]
        public decimal Interessi
        {
            get { return _interessi; }
            set { SetPropertyValue(nameof(Interessi), ref _interessi, value); }
        }
        private bool _ravvedimento;

        [DisplayName("Ravvedimento")]
        public bool Ravvedimento
        {
            get { return _ravvedimento; }
            set { SetPropertyValue(nameof(Ravvedimento), ref _ravvedimento, value); }
        }
        private string _note;

        [DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue(nameof(Note), ref _note, value); }
        }
        private string _codiceTributo;

        [DisplayName("CodiceTributo")]
        public string CodiceTributo
        {
            get { return _codiceTributo; }
            set { SetPropertyValue(nameof(CodiceTributo), ref _codiceTributo, value); }
        }
        /// <summary>
        /// Nullable, so a row can exist before its payment date is known.
        /// </summary>
        private DateTime? _dataVersamento;

        [DisplayName("DataVersamento")]
        public DateTime? DataVersamento
        {
            get { return _dataVersamento; }
            set { SetPropertyValue(nameof(DataVersamento), ref _dataVersamento, value); }
        }
        /// <summary>
        /// A new empty list is created for each instance, including one loaded from the database.
        /// Callers change the returned list directly, so no SetPropertyValue runs and the object is
        /// not marked as modified.
        /// </summary>
        private readonly List<ScadenzaFattura> _scadenzeConteggaite = new List<ScadenzaFattura>();
        public List<ScadenzaFattura> ScadenzeConteggiate => _scadenzeConteggaite;
    }
}
