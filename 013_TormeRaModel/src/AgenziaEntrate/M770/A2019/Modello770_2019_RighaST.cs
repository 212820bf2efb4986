/*
 * Represents one ST row: a payment for a year and month, with its withholding, interest, credits
 * used, tax code and payment date. Each row belongs to one Modello770_2019 through the Modello
 * association. The parent sums ImportoVersato, RitenuteOperate and Interessi over all its rows for
 * its totals and for AggiornaSX, while CreditiScomputo, Ravvedimento and the other fields do not
 * enter those sums. Each row also carries a list of ScadenzaFattura items that is created with it.
 */
using TormeRa.BusinessObjects;
using TormeRa.Common;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2019
{
    public class Modello770_2019_RighaSTValidator : AbstractValidator<Modello770_2019_RighaST>
    {
        public Modello770_2019_RighaSTValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2019_RighaSTValidator))]
    public class Modello770_2019_RighaST : TrackedEntity<Guid>
    {
        /// <summary>
        /// Created once per instance and exposed through ScadenzeConteggiate without a setter, so
        /// callers can add and remove items but cannot replace the list.
        /// </summary>
        private readonly List<ScadenzaFattura> _scadenzeConteggaite = new List<ScadenzaFattura>();
        public Modello770_2019_RighaST()
            : base()
        {
        }

        public Modello770_2019_RighaST(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// The association name matches RigheST on Modello770_2019, so assigning Modello here puts
        /// the row into that parent's collection. Removing the row from that collection deletes it.
        /// </summary>
        [Association("Modello770_2019-Modello770_2019_RighaST")]
        [DevExpress.Xpo.DisplayName("Modello")]
        public Modello770_2019 Modello
        {
            get => _modello;
            set => SetPropertyValue(nameof(Modello), ref _modello, value);
        }

        /// <summary>
        /// Anno and Mese are stored as given; nothing here limits their range.
        /// </summary>
        [DisplayName("Anno")]
        public int Anno
        {
            get => _anno;
            set => SetPropertyValue(nameof(Anno), ref _anno, value);
        }

        [DisplayName("Mese")]
        public int Mese
        {
            get => _mese;
            set => SetPropertyValue(nameof(Mese), ref _mese, value);
        }

        [DisplayName("RitenuteOperate")]
        public decimal RitenuteOperate
        {
            get => _ritenuteOperate;
            set => SetPropertyValue(nameof(RitenuteOperate), ref _ritenuteOperate, value);
        }

        [DisplayName("CreditiScomputo")]
        public decimal CreditiScomputo
        {
            get => _creditiScomputo;
            set => SetPropertyValue(nameof(CreditiScomputo), ref _creditiScomputo, value);
        }

        /// <summary>
        /// The parent nets this row as ImportoVersato minus RitenuteOperate minus Interessi; for
        /// example 120 paid, 100 withheld and 5 interest give 15.
        /// </summary>
        [DisplayName("ImportoVersato")]
        public decimal ImportoVersato
        {
            get => _importoVersato;
            set => SetPropertyValue(nameof(ImportoVersato), ref _importoVersato, value);
        }

        [DisplayName("Interessi")]
        public decimal Interessi
        {
            get => _interessi;
            set => SetPropertyValue(nameof(Interessi), ref _interessi, value);
        }

        [DisplayName("Ravvedimento")]
        public bool Ravvedimento
        {
            get => _ravvedimento;
            set => SetPropertyValue(nameof(Ravvedimento), ref _ravvedimento, value);
        }

        [DisplayName("Note")]
        public string Note
        {
            get => _note;
            set => SetPropertyValue(nameof(Note), ref _note, value);
        }

        [DisplayName("CodiceTributo")]
        public string CodiceTributo
        {
            get => _codiceTributo;
            set => SetPropertyValue(nameof(CodiceTributo), ref _codiceTributo, value);
        }

        [DisplayName("DataVersamento")]
        public DateTime? DataVersamento
        {
            get => _dataVersamento;
            set => SetPropertyValue(nameof(DataVersamento), ref _dataVersamento, value);
        }

        /// <summary>
        /// Returns the same list instance on every read, so changes made through one reference are
        /// seen by all readers of this row.
        /// </summary>
        public List<ScadenzaFattura> ScadenzeConteggiate
        {
            get
            {
                return _scadenzeConteggaite;
            }
        }

        #region Private Fields
        private Modello770_2019 _modello;
        private int _anno;
        private int _mese;
        private decimal _ritenuteOperate;
        private decimal _creditiScomputo;
        private decimal _importoVersato;
        private decimal _interessi;
        private bool _ravvedimento;
        private string _note;
        private string _codiceTributo;
        private DateTime? _dataVersamento; 
        #endregion
    }
}
