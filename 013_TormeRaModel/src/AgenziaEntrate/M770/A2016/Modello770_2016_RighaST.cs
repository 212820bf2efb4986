/*
 * Holds one monthly row of a Modello770_2016: year and month, six decimal amounts, two flags, a
 * note, a tribute code and an optional payment date. The row is tied to its parent form through a
 * named XPO association. Every setter goes through SetPropertyValue, so the session sees each
 * change and saves it with the object. The instance also carries a list of invoice due dates that
 * it only keeps in memory.
 */
using TormeRa.Common;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.ComponentModel.DataAnnotations;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
using System.Xml.Serialization;

namespace TormeRa.Model.AgenziaEntrate.M770.A2016
{
    /// <summary>
    /// The Validator attribute ties this class to the validator type it names, so
    /// FluentValidation's attribute-based factory can find the rules for a row.
    /// </summary>
    [Validator(typeof(Modello770_2016_RighaSTValidator))]
    public class Modello770_2016_RighaST : TrackedEntity<Guid>
    {
        public Modello770_2016_RighaST() { }
        /// <summary>
        /// Build rows with this overload so they belong to the given Session and are saved through
        /// it.
        /// </summary>
        public Modello770_2016_RighaST(Session session) : base(session) { }

        Modello770_2016 _modello;
        /// <summary>
        /// XPO pairs this reference with the parent's collection by the association name, so the
        /// two strings must stay identical. Assigning a parent also adds the row to that parent's
        /// collection.
        /// </summary>
        [Association("Modello770_2016-Modello770_2016_RighaST"), DevExpress.Xpo.DisplayName("Modello")]
        public Modello770_2016 Modello
        {
            get { return _modello; }
            set { SetPropertyValue(nameof(Modello), ref _modello, value); }
        }

        int _anno;
        [DisplayName("Anno")]
        public int Anno
        {
            get { return _anno; }
            // No range check runs here, so any int is accepted for the year.
            set { SetPropertyValue(nameof(Anno), ref _anno, value); }
        }

        int _mese;
        [DisplayName("Mese")]
        public int Mese
        {
            get { return _mese; }
            // The month is a plain int with no bounds check in the setter, so values outside 1 to
            // 12 are stored as given.
            set { SetPropertyValue(nameof(Mese), ref _mese, value); }
        }

        private decimal _ritenuteOperate;
        [DisplayName("RitenuteOperate")]
        public decimal RitenuteOperate
        {
            get { return _ritenuteOperate; }
            // The amounts are decimals, so sums across rows keep exact cent values with no
            // floating-point rounding.
            set { SetPropertyValue(nameof(RitenuteOperate), ref _ritenuteOperate, value); }
        }

        private decimal _importiScomputo;
        [DisplayName("ImportiScomputo")]
        public decimal ImportiScomputo
        {
            get { return _importiScomputo; }
            set { SetPropertyValue(nameof(ImportiScomputo), ref _importiScomputo, value); }
        }

        private decimal _creditiScomputo;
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

        private decimal _versamentiEccesso;
        [DisplayName("VersamentiEccesso")]
        public decimal VersamentiEccesso
        {
            get { return _versamentiEccesso; }
            set { SetPropertyValue(nameof(VersamentiEccesso), ref _versamentiEccesso, value); }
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

        private bool _tesoreria;
        [DisplayName("Tesoreria")]
        public bool Tesoreria
        {
            get { return _tesoreria; }
            set { SetPropertyValue(nameof(Tesoreria), ref _tesoreria, value); }
        }

        /// <summary>
        /// Nullable, so a row can exist before a payment date is known.
        /// </summary>
        DateTime? _dataVersamento;
        [DisplayName("DataVersamento")]
        public DateTime? DataVersamento
        {
            get { return _dataVersamento; }
            set { SetPropertyValue(nameof(DataVersamento), ref _dataVersamento, value); }
        }

        /// <summary>
        /// The list is created once per instance and is never replaced. The property has no setter,
        /// so callers add to it or clear it in place, and every reader sees the same list object.
        /// </summary>
        readonly List<Fatture.ScadenzaFattura> _scadenzeConteggaite = new List<Fatture.ScadenzaFattura>();

        public List<Fatture.ScadenzaFattura> ScadenzeConteggiate
        {
            get
            {
                return _scadenzeConteggaite;
            }
        }
    }
}
