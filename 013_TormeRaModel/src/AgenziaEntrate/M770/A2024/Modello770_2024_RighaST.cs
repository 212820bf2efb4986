/*
 * Defines one row of the 2024 form's RigheST collection: an XPO entity holding the year, month,
 * amounts and payment details of a single payment entry. The row links back to its form through
 * Modello. That back-reference and the form's RigheST collection share one association name, so
 * XPO keeps the two ends in step. The form's totals and AggiornaSX read ImportoVersato,
 * RitenuteOperate and Interessi from every row. ScadenzeConteggiate is an in-memory list carried
 * with the row object.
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
namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    [Validator(typeof(TormeRa.Model.AgenziaEntrate.M770.A2024.Modello770_2024_RighaSTValidator))] //In theory is impossible to change the type which Validator is set
    public class Modello770_2024_RighaST : TrackedEntity<Guid>
    {
        public Modello770_2024_RighaST() : base()
        { }
        /// <summary>
        /// Creating a row in a session does not attach it to any form; set Modello or add the row
        /// to the form's RigheST for the form's sums to include it.
        /// </summary>
        public Modello770_2024_RighaST(Session session) : base(session) { }

        private Modello770_2024 _modello;
        /// <summary>
        /// Back-reference of the form's RigheST. The association name must match the one on that
        /// collection exactly, or XPO cannot pair the two ends.
        /// </summary>
        [Association("Modello770_2024-Modello770_2024_RighaST"), DevExpress.Xpo.DisplayName("Modello")]
        public Modello770_2024 Modello
        {
            get
            {
                return _modello;
            }
            set
            {
                SetPropertyValue("Modello", ref _modello, value);
            }
        }

        /// <summary>
        /// Anno and Mese are stored as given; no range is enforced here, and the row validator
        /// declares no rules.
        /// </summary>
        private Int32 _anno;
        [DisplayName("Anno")]
        public Int32 Anno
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

        private Int32 _mese;
        [DisplayName("Mese")]
        public Int32 Mese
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

        /// <summary>
        /// Subtracted from ImportoVersato, together with Interessi, in the form's net sums; it is
        /// also summed on its own as the form's RitenuteOperate.
        /// </summary>
        private Decimal _ritenuteOperate;
        [DisplayName("RitenuteOperate")]
        public Decimal RitenuteOperate
        {
            get
            {
                return _ritenuteOperate;
            }
            set
            {
                SetPropertyValue("RitenuteOperate", ref _ritenuteOperate, value);
            }
        }

        /// <summary>
        /// Stored only; none of the form's sums or AggiornaSX read CreditiScomputo.
        /// </summary>
        private Decimal _creditiScomputo;
        [DisplayName("CreditiScomputo")]
        public Decimal CreditiScomputo
        {
            get
            {
                return _creditiScomputo;
            }
            set
            {
                SetPropertyValue("CreditiScomputo", ref _creditiScomputo, value);
            }
        }

        /// <summary>
        /// Summed as TotaleVersato and used as the starting amount of each row's net contribution.
        /// </summary>
        private Decimal _importoVersato;
        [DisplayName("ImportoVersato")]
        public Decimal ImportoVersato
        {
            get
            {
                return _importoVersato;
            }
            set
            {
                SetPropertyValue("ImportoVersato", ref _importoVersato, value);
            }
        }

        /// <summary>
        /// Subtracted in the net sums, and also summed separately as TotaleInteressi.
        /// </summary>
        private Decimal _interessi;
        [DisplayName("Interessi")]
        public Decimal Interessi
        {
            get
            {
                return _interessi;
            }
            set
            {
                SetPropertyValue("Interessi", ref _interessi, value);
            }
        }

        /// <summary>
        /// The display name has spaces, but the SetPropertyValue key is the property name, which is
        /// the name that change tracking uses.
        /// </summary>
        private Decimal _VersamentoEccessoUtilizzato;
        [DisplayName("Versamento in eccesso utilizzato")]
        public Decimal VersamentoEccessoUtilizzato
        {
            get
            {
                return _VersamentoEccessoUtilizzato;
            }
            set
            {
                SetPropertyValue("VersamentoEccessoUtilizzato", ref _VersamentoEccessoUtilizzato, value);
            }
        }

        private Boolean _ravvedimento;
        [DisplayName("Ravvedimento")]
        public Boolean Ravvedimento
        {
            get
            {
                return _ravvedimento;
            }
            set
            {
                SetPropertyValue("Ravvedimento", ref _ravvedimento, value);
            }
        }

        private String _note;
        [DisplayName("Note")]
        public String Note
        {
            get
            {
                return _note;
            }
            set
            {
                SetPropertyValue("Note", ref _note, value);
            }
        }

        private String _codiceTributo;
        [DisplayName("CodiceTributo")]
        public String CodiceTributo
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

        private Nullable<DateTime> _dataVersamento;
        [DisplayName("DataVersamento")]
        public Nullable<DateTime> DataVersamento
        {
            get { return _dataVersamento; }
            set
            {
                SetPropertyValue("DataVersamento", ref _dataVersamento, value);
            }
        }

        /// <summary>
        /// A readonly field created once per object, so the property never returns null. With no
        /// setter and no persistence attribute, XPO treats ScadenzeConteggiate as non-persistent,
        /// and its contents live only in this instance's memory.
        /// </summary>
        private readonly List<ScadenzaFattura> _scadenzeConteggaite = new List<ScadenzaFattura>();
        public List<ScadenzaFattura> ScadenzeConteggiate
        {
            get
            {
                return _scadenzeConteggaite;
            }
        }
    }
}
