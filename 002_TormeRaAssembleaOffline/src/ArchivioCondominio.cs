/*
 * Defines one persistent record that DevExpress XPO maps to a database table. The record holds a
 * file name, several text fields, three dates, two flags, a Guid reference, a StatoAssemblea value
 * and a free-length string of codes. Every setter goes through XPO's SetPropertyValue, so the
 * owning Session tracks each change. Changes reach the database only when that session or its unit
 * of work is committed.
 */
namespace TormeRa.AssembleaOffline {
    using System;
    using DevExpress.Xpo;
    using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
    using TormeRa.Model;
    using TormeRa.Model.Assemblee;

    /// <summary>
    /// XPLiteObject is XPO's lightweight base, with no optimistic-locking column and no deferred
    /// deletion, so a deleted record's row is removed outright.
    /// </summary>
    public class ArchivioCondominio : XPLiteObject {
        int _id;
        String _nomeFile;
        String _studio;
        String _condominio;
        String _gestione;
        DateTime _primaConvocazione;
        DateTime _secondaConvocazione;
        DateTime _data;
        String _oggetto;
        Boolean _verbalePrima;
        Boolean _verbaleSeconda;
        Guid _idAssemblea;
        StatoAssemblea _stato;
        String _codiciDelegati;

        /// <summary>
        /// Takes no Session, so the object is not tied to one chosen by the caller.
        /// </summary>
        public ArchivioCondominio() {
        }

        /// <summary>
        /// Binds the object to the given session, which loads it, tracks its changes and saves it
        /// on commit.
        /// </summary>
        public ArchivioCondominio(Session session)
            : base(session) { // constructor used in persistent objects
        }

        /// <summary>
        /// Key(true) lets the database generate the integer key, so new objects should leave Id at
        /// 0 rather than assign it.
        /// </summary>
        [Key(true), DisplayName("Id")]
        public int Id {
            get {
                return _id;
            }
            set {
                // SetPropertyValue stores the value and raises change notification only when it
                // differs from the current one, which is how XPO knows what to save.
                SetPropertyValue<int>(nameof(Id), ref _id, value);
            }
        }

        /// <summary>
        /// Size(400) sets the column width for this string and for the other text fields marked the
        /// same way.
        /// </summary>
        [Size(400), DisplayName("NomeFile")]
        public String NomeFile {
            get {
                return _nomeFile;
            }
            set {
                SetPropertyValue<String>(nameof(NomeFile), ref _nomeFile, value);
            }
        }

        [Size(400), DisplayName("Studio")]
        public String Studio {
            get {
                return _studio;
            }
            set {
                SetPropertyValue<String>(nameof(Studio), ref _studio, value);
            }
        }

        [Size(400), DisplayName("Condominio")]
        public String Condominio {
            get {
                return _condominio;
            }
            set {
                SetPropertyValue<String>(nameof(Condominio), ref _condominio, value);
            }
        }

        [Size(400), DisplayName("Gestione")]
        public String Gestione {
            get {
                return _gestione;
            }
            set {
                SetPropertyValue<String>(nameof(Gestione), ref _gestione, value);
            }
        }

        /// <summary>
        /// DateTime is not nullable here, so a convocation that was never set holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        [DisplayName("PrimaConvocazione")]
        public DateTime PrimaConvocazione {
            get {
                return _primaConvocazione;
            }
            set {
                SetPropertyValue<DateTime>(nameof(PrimaConvocazione), ref _primaConvocazione, value);
            }
        }

        [DisplayName("SecondaConvocazione")]
        public DateTime SecondaConvocazione {
            get {
                return _secondaConvocazione;
            }
            set {
                SetPropertyValue<DateTime>(nameof(SecondaConvocazione), ref _secondaConvocazione, value);
            }
        }

        [DisplayName("Data")]
        public DateTime Data {
            get {
                return _data;
            }
            set {
                SetPropertyValue<DateTime>(nameof(Data), ref _data, value);
            }
        }

        [Size(400), DisplayName("Oggetto")]
        public String Oggetto {
            get {
                return _oggetto;
            }
            set {
                SetPropertyValue<String>(nameof(Oggetto), ref _oggetto, value);
            }
        }

        /// <summary>
        /// A new record starts with both flags false until they are set explicitly.
        /// </summary>
        [DisplayName("VerbalePrima")]
        public Boolean VerbalePrima {
            get {
                return _verbalePrima;
            }
            set {
                SetPropertyValue<Boolean>(nameof(VerbalePrima), ref _verbalePrima, value);
            }
        }
        [DisplayName("VerbaleSeconda")]
        public Boolean VerbaleSeconda {
            get {
                return _verbaleSeconda;
            }
            set {
                SetPropertyValue<Boolean>(nameof(VerbaleSeconda), ref _verbaleSeconda, value);
            }
        }
        /// <summary>
        /// A new record holds Guid.Empty until a real identifier is assigned.
        /// </summary>
        [DisplayName("IdAssemblea")]
        public Guid IdAssemblea {
            get {
                return _idAssemblea;
            }
            set {
                SetPropertyValue<Guid>(nameof(IdAssemblea), ref _idAssemblea, value);
            }
        }
        public StatoAssemblea Stato {
            get {
                return _stato;
            }
            set {
                SetPropertyValue<StatoAssemblea>(nameof(Stato), ref _stato, value);
            }
        }

        /// <summary>
        /// Unlimited size maps to the largest text column type. The DevExpress.Xpo attribute is
        /// named in full here because the short name is aliased to System.ComponentModel.
        /// </summary>
        [Size(SizeAttribute.Unlimited), DevExpress.Xpo.DisplayName("CodiciDelegati")]
        public String CodiciDelegati {
            get {
                return _codiciDelegati;
            }
            set {
                SetPropertyValue<String>(nameof(CodiciDelegati), ref _codiciDelegati, value);
            }
        }

    }
}
