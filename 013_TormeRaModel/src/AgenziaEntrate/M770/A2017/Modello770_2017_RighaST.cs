/*
 * Persistent XPO row of the ST section of a Modello770_2017, linked to its parent through a named
 * association. Each row records a year and month with the withholdings made, credits offset,
 * amount paid, interest, a ravvedimento flag, notes, a tax code and an optional payment date.
 * Every setter goes through SetPropertyValue so the session sees the change. ScadenzeConteggiate
 * is a separate in-memory list of ScadenzaFattura objects attached to the row, and the validator
 * named in the attribute is the one FluentValidation uses for it.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2017
{
    /// <summary>
    /// FluentValidation's Validator attribute lets an attribute-based validator factory find
    /// Modello770_2017_RighaSTValidator for this type.
    /// </summary>
    [Validator(typeof(Modello770_2017_RighaSTValidator))]
    public class Modello770_2017_RighaST : TrackedEntity<Guid>
    {
        public Modello770_2017_RighaST() { }
        /// <summary>
        /// Binds the row to the given session, through which it is loaded and saved.
        /// </summary>
        public Modello770_2017_RighaST(Session session) : base(session) { }


        #region [Property definition]


        private Modello770_2017 _modello;
        /// <summary>
        /// XPO matches this name with the collection side on Modello770_2017, so both must use the
        /// same string.
        /// </summary>
        [Association("Modello770_2017-Modello770_2017_RighaST")]
        [DevExpress.Xpo.DisplayName("Modello")]
        public Modello770_2017 Modello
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

        private int _anno;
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

        /// <summary>
        /// Stored as given; nothing here limits it to 1–12, and Anno likewise has no range check.
        /// </summary>
        private int _mese;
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
        private decimal _ritenuteOperate;
        [DisplayName("RitenuteOperate")]
        public decimal RitenuteOperate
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

        private decimal _creditiScomputo;
        [DisplayName("CreditiScomputo")]
        public decimal CreditiScomputo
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
        /// These are separate decimals, so any relation between withholdings, credits, payment and
        /// interest is left to the code that fills them.
        /// </summary>
        private decimal _importoVersato;
        [DisplayName("ImportoVersato")]
        public decimal ImportoVersato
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

        private decimal _interessi;
        [DisplayName("Interessi")]
        public decimal Interessi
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

        private bool _ravvedimento;
        [DisplayName("Ravvedimento")]
        public bool Ravvedimento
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

        private string _note;
        [DisplayName("Note")]
        public string Note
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

        


        private string _codiceTributo;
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
        /// Nullable, so null means no payment date is recorded, unlike the non-nullable Anno and
        /// Mese, which default to 0.
        /// </summary>
        private DateTime? _dataVersamento;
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
        /// Readonly and created with each instance, so the list can be filled or cleared but never
        /// replaced; each new object starts with it empty.
        /// </summary>
        private readonly List<ScadenzaFattura> _scadenzeConteggaite = new List<ScadenzaFattura>();
        public List<ScadenzaFattura> ScadenzeConteggiate {
            get { return _scadenzeConteggaite; }
        }
        #endregion

    }
}
