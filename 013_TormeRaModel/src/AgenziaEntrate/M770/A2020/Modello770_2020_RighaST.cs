/*
 * Represents one persisted row of the ST section, linked to its parent Modello770_2020, recording
 * the year and month, withheld amounts, offset credits, paid amount, interest, a ravvedimento
 * flag, notes, tribute code and payment date. The XPO association ties each row to a single
 * parent, and the parent sees all its rows through the other end of that association. The row also
 * keeps an in-memory list of ScadenzaFattura entries that callers fill through the
 * ScadenzeConteggiate getter.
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
namespace TormeRa.Model.AgenziaEntrate.M770.A2020
{
    public class Modello770_2020_RighaSTValidator : AbstractValidator<Modello770_2020_RighaST>
    {
        public Modello770_2020_RighaSTValidator()
            : base()
        {

        }
    }

    [Validator(typeof(Modello770_2020_RighaSTValidator))]
    public class Modello770_2020_RighaST : TrackedEntity<Guid>
    {
        public Modello770_2020_RighaST()
            : base()
        {
        }

        public Modello770_2020_RighaST(Session session) : base(session) { }

        /// <summary>
        /// Created empty with every instance, including instances loaded from the database, and the
        /// getter returns this same list, so entries added by one caller are seen by all others
        /// holding the row.
        /// </summary>
        private readonly List<ScadenzaFattura> _scadenzeConteggaite = new List<ScadenzaFattura>();

        Modello770_2020 _modello;
        /// <summary>
        /// The association name must match the one on the Modello770_2020 side for XPO to pair the
        /// two ends. DisplayName is qualified here because the file aliases DisplayName to
        /// System.ComponentModel.
        /// </summary>
        [Association("Modello770_2020-Modello770_2020_RighaST"), DevExpress.Xpo.DisplayName("Modello")]
        public Modello770_2020 Modello
        {
            get
            {
                return _modello;
            }
            set
            {
                // Setting this moves the row between parents' collections through the association,
                // and setting it to null detaches the row.
                SetPropertyValue<Modello770_2020>("Modello", ref _modello, value);
            }
        }

        /// <summary>
        /// Anno and Mese are plain ints that default to 0, and no range is enforced here, for
        /// instance that Mese lies between 1 and 12.
        /// </summary>
        int _anno;
        [DisplayName("Anno")]
        public int Anno
        {
            get
            {
                return _anno;
            }
            set
            {
                SetPropertyValue("Anno", ref _anno, value);
            }
        }

        int _mese;
        [DisplayName("Mese")]
        public int Mese
        {
            get
            {
                return _mese;
            }
            set
            {
                SetPropertyValue("Mese", ref _mese, value);
            }
        }

        decimal _ritenuteOperate;
        [DisplayName("RitenuteOperate")]
        public decimal RitenuteOperate
        {
            get { return _ritenuteOperate; }
            set { SetPropertyValue("RitenuteOperate", ref _ritenuteOperate, value); }
        }

        /// <summary>
        /// The stored amounts are independent values: ImportoVersato is not computed from
        /// RitenuteOperate, CreditiScomputo or Interessi anywhere in this class.
        /// </summary>
        decimal _creditiScomputo;
        [DisplayName("CreditiScomputo")]
        public decimal CreditiScomputo
        {
            get { return _creditiScomputo; }
            set { SetPropertyValue("CreditiScomputo", ref _creditiScomputo, value); }
        }

        decimal _importoVersato;
        [DisplayName("ImportoVersato")]
        public decimal ImportoVersato
        {
            get { return _importoVersato; }
            set { SetPropertyValue("ImportoVersato", ref _importoVersato, value); }
        }

        decimal _interessi;
        [DisplayName("Interessi")]
        public decimal Interessi
        {
            get { return _interessi; }
            set { SetPropertyValue("Interessi", ref _interessi, value); }
        }

        bool _ravvedimento;
        [DisplayName("Ravvedimento")]
        public bool Ravvedimento
        {
            get { return _ravvedimento; }
            set { SetPropertyValue("Ravvedimento", ref _ravvedimento, value); }
        }

        string _note;
        [DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue("Note", ref _note, value); }
        }

        string _codiceTributo;
        [DisplayName("CodiceTributo")]
        public string CodiceTributo
        {
            get
            {
                return _codiceTributo;
            }
            set
            {
                SetPropertyValue("CodiceTributo", ref _codiceTributo, value);
            }
        }

        /// <summary>
        /// Null means the payment date is not recorded yet.
        /// </summary>
        DateTime? _dataVersamento;
        [DisplayName("DataVersamento")]
        public DateTime? DataVersamento
        {
            get
            {
                return _dataVersamento;
            }
            set
            {
                SetPropertyValue("DataVersamento", ref _dataVersamento, value);
            }
        }

        /// <summary>
        /// Exposes the list itself rather than a copy, so callers can add or clear entries
        /// directly.
        /// </summary>
        public List<ScadenzaFattura> ScadenzeConteggiate
        {
            get
            {
                return _scadenzeConteggaite;
            }
        }
    }
}
