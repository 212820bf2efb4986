/*
 * Maps a Listino to the XPO table CHA_Listino. It holds a description, two ArticoloServizio
 * references, a DataDa–DataA range and an integer Stato, and its validator checks only the
 * description.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;

namespace TormeRa.Model.FattWeb {

    public class ListinoValidator : AbstractValidator<Listino> {
        public ListinoValidator() {
            #region Regole
            // NotEmpty rejects null, empty and whitespace-only text, and Length(1, 100) matches
            // the 100-character column. For example, "ABC" passes, "  " fails NotEmpty, and a
            // 101-character string fails Length.
            RuleFor(x => x.Descrizione).NotEmpty().Length(1, 100);
            #endregion
        }
    }

    [Persistent("CHA_" + nameof(Listino))]
    [Validator(typeof(ListinoValidator))]
    public class Listino : TrackedEntity<Guid>
    {
        #region Private Fields
        String _descrizione;
        /// <summary>
        /// Articolo and Servizio are two separate references to ArticoloServizio. They map to two
        /// foreign-key columns, which may point at different rows or be null.
        /// </summary>
        ArticoloServizio _articolo;
        DateTime _datada;
        DateTime _dataa;
        int _stato;
        ArticoloServizio _servizio;
        #endregion
        #region Constructors
        public Listino() : base() { }
        public Listino(Session session) : base(session) { }
        #endregion
        #region Public Properties

        [Size(100), DisplayName("Descrizione")]
        public String Descrizione {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        [DisplayName("Articolo")]
        public ArticoloServizio Articolo {
            get => _articolo;
            set => SetPropertyValue(nameof(Articolo), ref _articolo, value);
        }

        /// <summary>
        /// DataDa and DataA are non-nullable, so an unset value is DateTime.MinValue. No rule
        /// checks that DataDa comes before DataA.
        /// </summary>
        [Size(100), DisplayName("DataDa")]
        public DateTime DataDa {
            get { return _datada; }
            set { SetPropertyValue(nameof(DataDa), ref _datada, value); }
        }

        [Size(100), DisplayName("DataA")]
        public DateTime DataA {
            get { return _dataa; }
            set { SetPropertyValue(nameof(DataA), ref _dataa, value); }
        }

        /// <summary>
        /// Stato is an int that starts at 0, with no named values here.
        /// </summary>
        [Size(100), DisplayName("Stato")]
        public int Stato {
            get { return _stato; }
            set { SetPropertyValue(nameof(Stato), ref _stato, value); }
        }

        [DisplayName("Servizio")]
        public ArticoloServizio Servizio {
            get => _servizio;
            set => SetPropertyValue(nameof(Servizio), ref _servizio, value);
        }

        #endregion
        #region Extended Properties
        [NonPersistent]
        public string GuidKey {
            get => Id.ToString();
        }
        #endregion
        #region Public Methods
        #endregion
    }
}
