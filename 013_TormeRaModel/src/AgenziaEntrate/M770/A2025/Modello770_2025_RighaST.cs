/*
 * Stores one ST row of the 2025 form 770. It holds a year and month; withholdings, credits,
 * payment, interest and the excess payment used; a payment date, a CodiceTributo, a Ravvedimento
 * flag and notes. Each row belongs to one Modello770_2025 through an XPO association. Besides its
 * persisted fields, it carries an in-memory list of ScadenzaFattura entries.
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

namespace TormeRa.Model.AgenziaEntrate.M770.A2025
{

    /// <summary>
    /// Declares no rules, so validating a row reports no errors.
    /// </summary>
    public class Modello770_2025_RighaSTValidator : AbstractValidator<Modello770_2025_RighaST>
    {

    }

    [Validator(typeof(Modello770_2025_RighaSTValidator))]
    public class Modello770_2025_RighaST : TrackedEntity<Guid>
    {
        /// <summary>
        /// The field initializer runs on every construction, including when XPO builds the object
        /// while loading, so the list always starts empty and is never null. readonly stops the
        /// reference from being replaced but does not stop the contents from changing.
        /// </summary>
        private readonly List<ScadenzaFattura> _scadenzeConteggaite = new List<ScadenzaFattura>();

        public Modello770_2025_RighaST()
        {
        }

        public Modello770_2025_RighaST(Session session) : base(session)
        {
        }

        /// <summary>
        /// The association name must be the same string as on the collection side in
        /// Modello770_2025 for XPO to pair the two ends.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Modello")]
        [Association("Modello770_2025-Modello770_2025_RighaST")]
        public Modello770_2025 Modello { get => _modello; set => SetPropertyValue("Modello", ref _modello, value); }
        /// <summary>
        /// Stored as entered, with no range check on Anno or Mese in this class.
        /// </summary>
        [DisplayName("Anno")]
        public int Anno { get => _anno; set => SetPropertyValue("Anno", ref _anno, value); }
        [DisplayName("Mese")]
        public int Mese { get => _mese; set => SetPropertyValue("Mese", ref _mese, value); }
        /// <summary>
        /// Amounts are decimal and default to 0, so a new row contributes nothing to any sum until
        /// its amounts are set.
        /// </summary>
        [DisplayName("RitenuteOperate")]
        public decimal RitenuteOperate { get => _ritenuteOperate; set => SetPropertyValue("RitenuteOperate", ref _ritenuteOperate, value); }
        [DisplayName("CreditiScomputo")]
        public decimal CreditiScomputo { get => _creditiScomputo; set => SetPropertyValue("CreditiScomputo", ref _creditiScomputo, value); }
        [DisplayName("ImportoVersato")]
        public decimal ImportoVersato { get => _importoVersato; set => SetPropertyValue("ImportoVersato", ref _importoVersato, value); }
        [DisplayName("Interessi")]
        public decimal Interessi { get => _interessi; set => SetPropertyValue("Interessi", ref _interessi, value); }
        [DisplayName("Versamento in eccesso utilizzato")]
        public decimal VersamentoEccessoUtilizzato { get => _VersamentoEccessoUtilizzato; set => SetPropertyValue("VersamentoEccessoUtilizzato", ref _VersamentoEccessoUtilizzato, value); }
        [DisplayName("Ravvedimento")]
        public bool Ravvedimento { get => _ravvedimento; set => SetPropertyValue("Ravvedimento", ref _ravvedimento, value); }
        [DisplayName("Note")]
        public string Note { get => _note; set => SetPropertyValue("Note", ref _note, value); }
        [DisplayName("CodiceTributo")]
        public string CodiceTributo { get => _codiceTributo; set => SetPropertyValue("CodiceTributo", ref _codiceTributo, value); }
        [DisplayName("DataVersamento")]
        public DateTime? DataVersamento { get => _dataVersamento; set => SetPropertyValue("DataVersamento", ref _dataVersamento, value); }

        private Modello770_2025 _modello;
        private int _anno;
        private int _mese;
        private decimal _ritenuteOperate;
        private decimal _creditiScomputo;
        private decimal _importoVersato;
        private decimal _interessi;
        private decimal _VersamentoEccessoUtilizzato;
        private bool _ravvedimento;
        private string _note;
        private string _codiceTributo;
        private DateTime? _dataVersamento;

        /// <summary>
        /// Returns the same list instance every time, so callers add to it directly. It does not go
        /// through SetPropertyValue like the fields above.
        /// </summary>
        public List<ScadenzaFattura> ScadenzeConteggiate => _scadenzeConteggaite;
    }
}
