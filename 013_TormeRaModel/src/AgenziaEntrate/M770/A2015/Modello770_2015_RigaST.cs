/*
 * Persists one monthly row of the ST section for the 2015 770 form. It holds year and month,
 * withheld, offset, paid, interest and excess amounts, two flags, a tributo code, a payment date
 * and notes. Rows attach to their parent Modello770_2015 through a named XPO association, and each
 * value is written through SetPropertyValue. Every instance also carries its own list of
 * ScadenzaFattura items through ScadenzeConteggiate, which callers fill directly. The class itself
 * never adds to or reads from that list.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2015
{
    /// <summary>
    /// Declares no rules, so validating a row always succeeds. The entity type is spelled RighaST,
    /// and references must use that spelling.
    /// </summary>
    public class Modello770_2015_RighaSTValidator : AbstractValidator<Modello770_2015_RighaST>
    {
        public Modello770_2015_RighaSTValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2015_RighaSTValidator))]
    public class Modello770_2015_RighaST : TrackedEntity<Guid>
    {

        /// <summary>
        /// Created once per instance and never replaced, so the reference handed out by
        /// ScadenzeConteggiate stays the same. It starts empty, and nothing here clears it.
        /// </summary>
        readonly List<Model.Fatture.ScadenzaFattura> _scadenzeConteggaite =
            new List<Fatture.ScadenzaFattura>();

        public Modello770_2015_RighaST()
            : base()
        {

        }

        public Modello770_2015_RighaST(Session session) : base(session)
        {

        }

        /// <summary>
        /// The association name must match the one on the Modello770_2015 side exactly for XPO to
        /// pair them. A row with a null Modello belongs to no form.
        /// </summary>
        [Association("Modello770_2015-Modello770_2015_RighaST")]
        [DevExpress.Xpo.DisplayName("Modello")]
        public Modello770_2015 Modello
        {
            get
            {
                return this._modello;
            }
            set
            {
                SetPropertyValue(nameof(this.Modello), ref this._modello, value);
            }
        }
        Modello770_2015 _modello;

        /// <summary>
        /// Anno and Mese are plain ints that default to 0. The setters apply no range check, so
        /// Mese is not limited to 1 to 12 here.
        /// </summary>
        [DisplayName("Anno")]
        public int Anno
        {
            get
            {
                return this._anno;
            }
            set
            {
                SetPropertyValue(nameof(this.Anno), ref this._anno, value);
            }
        }
        int _anno;

        [DisplayName("Mese")]
        public int Mese
        {
            get
            {
                return this._mese;
            }
            set
            {
                SetPropertyValue(nameof(this.Mese), ref this._mese, value);
            }
        }
        int _mese;



        /// <summary>
        /// The amounts are independent stored values. The setters do not derive ImportoVersato from
        /// RitenuteOperate minus the scomputo amounts, and they do not compute VersamentiEccesso.
        /// </summary>
        [DisplayName("RitenuteOperate")]
        public decimal RitenuteOperate
        {
            get
            {
                return this._ritenuteOperate;
            }
            set
            {
                SetPropertyValue(nameof(this.RitenuteOperate), ref this._ritenuteOperate, value);
            }
        }
        decimal _ritenuteOperate;

        [DisplayName("ImportiScomputo")]
        public decimal ImportiScomputo
        {
            get
            {
                return this._importiScomputo;
            }
            set
            {
                SetPropertyValue(nameof(this.ImportiScomputo), ref this._importiScomputo, value);
            }
        }
        decimal _importiScomputo;

        [DisplayName("CreditiScomputo")]
        public decimal CreditiScomputo
        {
            get
            {
                return this._creditiScomputo;
            }
            set
            {
                SetPropertyValue(nameof(this.CreditiScomputo), ref this._creditiScomputo, value);
            }
        }
        decimal _creditiScomputo;

        [DisplayName("ImportoVersato")]
        public decimal ImportoVersato
        {
            get
            {
                return this._importoVersato;
            }
            set
            {
                SetPropertyValue(nameof(this.ImportoVersato), ref this._importoVersato, value);
            }
        }
        decimal _importoVersato;

        [DisplayName("Interessi")]
        public decimal Interessi
        {
            get
            {
                return this._interessi;
            }
            set
            {
                SetPropertyValue(nameof(this.Interessi), ref this._interessi, value);
            }
        }
        decimal _interessi;

        [DisplayName("VersamentiEccesso")]
        public decimal VersamentiEccesso
        {
            get
            {
                return this._versamentiEccesso;
            }
            set
            {
                SetPropertyValue(nameof(this.VersamentiEccesso), ref this._versamentiEccesso, value);
            }
        }
        decimal _versamentiEccesso;


        /// <summary>
        /// Ravvedimento and Tesoreria are bools that read as false when never set.
        /// </summary>
        [DisplayName("Ravvedimento")]
        public bool Ravvedimento
        {
            get
            {
                return this._ravvedimento;
            }
            set
            {
                SetPropertyValue(nameof(this.Ravvedimento), ref this._ravvedimento, value);
            }
        }
        bool _ravvedimento;

        
        [DisplayName("Note")]
        public string Note
        {
            get
            {
                return this._note;
            }
            set
            {
                SetPropertyValue(nameof(this.Note), ref this._note, value);
            }
        }
        string _note;

        /// <summary>
        /// Kept as a free string, and nothing here checks its format.
        /// </summary>
        [DisplayName("CodiceTributo")]
        public string CodiceTributo
        {
            get
            {
                return this._codiceTributo;
            }
            set
            {
                SetPropertyValue(nameof(this.CodiceTributo), ref this._codiceTributo, value);
            }
        }
        string _codiceTributo;

        [DisplayName("Tesoreria")]
        public bool Tesoreria
        {
            get
            {
                return this._tesoreria;
            }
            set
            {
                SetPropertyValue(nameof(this.Tesoreria), ref this._tesoreria, value);
            }
        }
        bool _tesoreria;
        
        /// <summary>
        /// Nullable, so null means no payment date has been recorded.
        /// </summary>
        [DisplayName("DataVersamento")]
        public DateTime? DataVersamento
        {
            get
            {
                return this._dataVersamento;
            }
            set
            {
                SetPropertyValue(nameof(this.DataVersamento), ref this._dataVersamento, value);
            }
        }
        DateTime? _dataVersamento;



        /// <summary>
        /// Returns the live list, not a copy, so items added by callers change this row's state
        /// directly. There is no setter, so the list cannot be swapped for another.
        /// </summary>
        public List<Model.Fatture.ScadenzaFattura> ScadenzeConteggiate
        {
            get
            {
                return this._scadenzeConteggaite;
            }
        }
    }


}
