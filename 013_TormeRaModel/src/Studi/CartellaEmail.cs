/*
 * Maps one mail folder of a mailbox for XPO. It stores the folder's name and full path, its IMAP
 * identifier, its type, a parent folder id, and several state fields for synchronisation and
 * listening. The folder belongs to a CasellaEmail through a named XPO association. The parent is
 * kept only as a raw Guid, so moving through the folder tree means looking folders up by id rather
 * than following object references. Every setter goes through XPO's SetPropertyValue, so the
 * owning session tracks each change and saves it, and DescrizioneLookup shows NomeCartella in
 * lookups.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Validation;
using TormeRa.Model.CRM;
using TormeRa.Model.Studi;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Studi
{

    /// <summary>
    /// Anagrafica delle cartelle email di un operatore
    /// </summary>
    public class CartellaEmailValidator : AbstractValidator<CartellaEmail>
    {
        public CartellaEmailValidator()
        {

        }

    }


    [Validator(typeof(CartellaEmailValidator))]
    public partial class CartellaEmail : ConvertedEntity<Guid>, ILookupItem 
    {
        /// <summary>Text shown for the item in lookups (ILookupItem).</summary>
        public string DescrizioneLookup => NomeCartella;

        public CartellaEmail() { }

        public CartellaEmail(Session session) : base(session) { }

        /// <summary>
        /// The DateTime is not nullable, so a folder whose synchronisation time was never set holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _DataUltimaSincronizzazione;
        [DisplayName("DataUltimaSincronizzazione")]
        public DateTime DataUltimaSincronizzazione
        {
            get { return _DataUltimaSincronizzazione; }
            set { SetPropertyValue("DataUltimaSincronizzazione", ref _DataUltimaSincronizzazione, value); }
        }

        private string _NomeCartella;
        [Size(500)]
        [DisplayName("NomeCartella")]
        public string NomeCartella
        {
            get { return _NomeCartella; }
            set { SetPropertyValue("NomeCartella", ref _NomeCartella, value); }
        }

        private CasellaEmail _CasellaEmail;
        /// <summary>
        /// XPO pairs this reference with the collection on CasellaEmail that carries the same
        /// association name, and renaming either side breaks the link.
        /// </summary>
        [Association("CasellaEmail-CartellaEmail")]
        [DisplayName("CasellaEmail")]
        public CasellaEmail CasellaEmail
        {
            get { return _CasellaEmail; }
            set { SetPropertyValue<CasellaEmail>("CasellaEmail", ref _CasellaEmail, value); }
        }

        /// <summary>
        /// The flag is nullable, so null, false and true are three distinct stored states. The same
        /// holds for AscoltoInCorso and SincronizzazioneCompletaInCorso below, and any reader must
        /// decide how to treat null.
        /// </summary>
        private bool? _sincronizzazioneInCorso;
        [DisplayName("SincronizzazioneInCorso")]
        public bool? SincronizzazioneInCorso
        {
            get { return _sincronizzazioneInCorso; }
            set
            {
                SetPropertyValue(nameof(SincronizzazioneInCorso), ref _sincronizzazioneInCorso, value);
            }
        }

        /// <summary>
        /// The column is NOT NULL, and a new folder holds the enum's zero value until a type is
        /// assigned.
        /// </summary>
        private FolderType _FolderType;
        [Nullable(false)]
        [DisplayName("FolderType")]
        public FolderType FolderType
        {
            get { return _FolderType; }
            set { SetPropertyValue<FolderType>("FolderType", ref _FolderType, value); }
        }

        /// <summary>
        /// The parent is a plain Guid rather than an association, so XPO does not load the parent
        /// CartellaEmail and does not check that the id exists. A null value means no parent id is
        /// stored.
        /// </summary>
        private Guid? _idCartellaPadre;
        [DisplayName("IdCartellaPadre")]
        public Guid? IdCartellaPadre
        {
            get { return _idCartellaPadre; }
            set { SetPropertyValue("IdCartellaPadre", ref _idCartellaPadre, value); }
        }

        /// <summary>
        /// The path is capped at 500 characters, the same limit as NomeCartella and ImapId, so a
        /// longer path does not fit the column.
        /// </summary>
        private string _percorsoCompletoCartella;
        [DisplayName("PercorsoCompletoCartella")]
        [Size(500)]
        public string PercorsoCompletoCartella
        {
            get { return _percorsoCompletoCartella; }
            set { SetPropertyValue("PercorsoCompletoCartella", ref _percorsoCompletoCartella, value); }
        }

        /// <summary>
        /// The column is NOT NULL. A folder with this flag set stays in the table and still loads
        /// unless a query filters on the flag.
        /// </summary>
        private bool _deleted;
        [DisplayName("Deleted")]
        [Nullable(false)]
        public bool Deleted
        {
            get { return _deleted; }
            set { SetPropertyValue("Deleted", ref _deleted, value); }
        }

        private bool? _ascoltoInCorso;
        [DisplayName("AscoltoInCorso")]
        public bool? AscoltoInCorso
        {
            get { return _ascoltoInCorso; }
            set
            {
                SetPropertyValue(nameof(AscoltoInCorso), ref _ascoltoInCorso, value);
            }
        }

        private bool? _sincronizzazioneCompletaInCorso;
        [System.ComponentModel.DisplayName("SincronizzazioneCompletaInCorso")]
        public bool? SincronizzazioneCompletaInCorso
        {
            get { return _sincronizzazioneCompletaInCorso; }
            set
            {
                SetPropertyValue(nameof(SincronizzazioneCompletaInCorso), ref _sincronizzazioneCompletaInCorso, value);
            }
        }

        private string _ImapId;
        [Size(500)]
        [DisplayName("ImapId")]
        public string ImapId
        {
            get { return _ImapId; }
            set { SetPropertyValue("ImapId", ref _ImapId, value); }
        }

        /// <summary>
        /// No setter in this class updates this timestamp together with AscoltoInCorso, so callers
        /// must set each one themselves.
        /// </summary>
        private DateTime? _dataAscoltoInCorsoDa;
        [DisplayName("DataAscoltoInCorsoDa")]
        [Nullable(true)]
        public DateTime? DataAscoltoInCorsoDa
        {
            get { return _dataAscoltoInCorsoDa; }
            set
            {
                SetPropertyValue(nameof(DataAscoltoInCorsoDa), ref _dataAscoltoInCorsoDa, value);
            }
        }
    }
}
