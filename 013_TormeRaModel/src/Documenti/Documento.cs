/*
 * Documento is the persistent document of an administrator studio, mapped into the
 * DocumentoArchivio parent table and checked by DocumentoValidator. Every property setter goes
 * through SetPropertyValue so XPO sees each change, and Categoria, Soggetto, UnitaImmobiliare and
 * Fornitore are named associations. Attachments and access profiles are owned collections removed
 * together with the document. The condominium is reached through the category, InfoDocumento turns
 * the optional links into an HTML summary, and IsProfiloAutorizzato decides web visibility for a
 * profile from WebEnabled and the profile entries.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Web.Abilitazioni;
using DevExpress.Xpo;

using FluentValidation.Attributes;

using System;
using System.Linq;

namespace TormeRa.Model.Documenti
{
    /// <summary>
    /// Rappresenta un documento di uno studio amministratori
    /// </summary>
    [FluentValidation.Attributes.Validator(typeof(DocumentoValidator))]
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class Documento : DocumentoArchivio, IDocumentoCondominio
    {
        #region Campi privati
        private bool _webEnabled;
        private CategoriaDocumenti _categoria;
        private string _titolo;
        private string _descrizione;
        private string _note;
        private DateTime _data;
        private Soggetto _soggetto;
        private UnitaImmobiliare _unitaImmobiliare;
        private Fornitore _fornitore;
        private ModalitaArchiviazione _invioModalitaArchiviazione;
        private string _invioModalitaRecapito;
        private string _invioOperatore;
        private DateTime? _invioData;
        private TipoFatturazione _StatoFatturazione;
        private string _numeroFattura;

        #endregion Campi privati
        /// <summary>
        /// The condominium is not held on the document but read through Categoria, so a category
        /// must be set before this is called.
        /// </summary>
        public Condominio GetCondominio()
        {
            return this.Categoria.Condominio;
        }
        /// <summary>
        /// Fixed export folder name for ordinary documents; DocumentoFattura uses a nested path
        /// instead.
        /// </summary>
        public override string GetCartellaEsportazione()
        {
            return "Documenti";
        }
        /// <summary>
        /// The base call runs first and assigns a fresh IdDoc; the date then defaults to today at
        /// midnight, and XPO runs this only for newly created objects, not for loaded ones.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Data = DateTime.Today;
        }
        /// <summary>
        /// Restituisce una stringa che rappresenti il documento 
        /// </summary>
        public string DescrizioneLookup => $"{this.Titolo}";

        /// <summary>
        /// Builds HTML lines in the fixed order unit, subject, supplier, skipping null links and
        /// returning an empty string when all three are null. A &lt;br/&gt; goes before a line only
        /// when something is already written, so with Soggetto and Fornitore set the result is
        /// '&lt;strong&gt;Soggetto&lt;/strong&gt; :
        /// name&lt;br/&gt;&lt;strong&gt;Fornitore&lt;/strong&gt; : name'.
        /// </summary>
        public string InfoDocumento
        {
            get
            {
                string _retValue = String.Empty;
                if (this.UnitaImmobiliare != null)
                {
                    // Placeholder {2} is the separator and comes first in the output; {0} is the
                    // label and {1} the value.
                    _retValue += String.Format("{2}<strong>{0}</strong> : {1}", "Unità", this.UnitaImmobiliare.CodiceEsteso, String.IsNullOrWhiteSpace(_retValue) ? "" : "<br/>");
                }
                if (this.Soggetto != null)
                {
                    _retValue += String.Format("{2}<strong>{0}</strong> : {1}", "Soggetto", this.Soggetto.Denominazione, String.IsNullOrWhiteSpace(_retValue) ? "" : "<br/>");
                }
                if (this.Fornitore != null)
                {
                    _retValue += String.Format("{2}<strong>{0}</strong> : {1}", "Fornitore", this.Fornitore.Denominazione, String.IsNullOrWhiteSpace(_retValue) ? "" : "<br/>");
                }
                return _retValue;
            }
        }

        /// <summary>
        /// First gate in IsProfiloAutorizzato: when false, no profile is authorised, whatever the
        /// entries say.
        /// </summary>
        [DisplayName("WebEnabled")]
        public bool WebEnabled
        {
            get => _webEnabled;
            set => base.SetPropertyValue(nameof(WebEnabled), ref _webEnabled, value);
        }

        /// <summary>
        /// Entries are owned by the document: Aggregated deletes them with it, and DeleteOnRemove
        /// deletes an entry once it is removed from this collection.
        /// </summary>
        [Association("Documento-ProfiloAbilitazioneDocumento"), Aggregated, DeleteOnRemove]
        public XPCollection<ProfiloAbilitazioneDocumento> ProfiliAssociati
        {
            get => base.GetCollection<ProfiloAbilitazioneDocumento>(nameof(ProfiliAssociati));
        }

        /// <summary>
        /// Answers whether the given profile may see the document on the web. Denials decide first,
        /// then allow entries turn the list into a whitelist; an empty list, or one with only null
        /// Profilo entries, leaves the document open to every non-empty profile id.
        /// </summary>
        public bool IsProfiloAutorizzato(Guid idProfilo)
        {
            if (!this.WebEnabled)
            {
                return false;
            }
            // An empty id is refused even when the list is empty.
            if (idProfilo == Guid.Empty)
            {
                return false;
            }
            if (this.ProfiliAssociati.Count == 0)
            {
                return true;
            }
            // Entries without a loaded Profilo are dropped before any Id comparison, which also
            // keeps x.Profilo.Id below from dereferencing null.
            var profiliCaricati = this.ProfiliAssociati.Where(x => x.Profilo != null).ToList();
            if (profiliCaricati.Count == 0)
            {
                return true;
            }
            else if (profiliCaricati.Any(x => x.Profilo.Id == idProfilo && x.NegaAccesso))
            {
                // A deny entry for this profile wins even when another entry allows the same
                // profile.
                return false;
            }
            else if (profiliCaricati.Any(x => !x.NegaAccesso) && (!profiliCaricati.Any(x => x.Profilo.Id == idProfilo)))
            {
                // Once any allow entry exists, only listed profiles pass. Example: with A allowed
                // and B denied, A gets true, B false and an unlisted C false; with only B denied,
                // C gets true.
                return false;
            }
            // Reached when the profile has an allow entry, or when every entry denies some other
            // profile.
            return true;
        }
        public Documento() : base() { }
        public Documento(Session session) : base(session) { }
        /// <summary>
        /// Categoria a cui appartiene il documento
        /// </summary>
        [DisplayName("Categoria"), Association("CategoriaDocumenti-Documento")]
        public CategoriaDocumenti Categoria
        {
            get => _categoria;
            set => SetPropertyValue(nameof(Categoria), ref _categoria, value);
        }
        /// <summary>
        /// Titolo del documento
        /// </summary>
        [DisplayName("Titolo"), Size(400)]
        public string Titolo
        {
            get => _titolo;
            set => SetPropertyValue(nameof(Titolo), ref _titolo, value);
        }
        /// <summary>
        /// Descrizione sintetica del documento
        /// </summary>
        [DisplayName("Descrizione"), Size(SizeAttribute.Unlimited)]
        public string Descrizione
        {
            get => _descrizione;
            set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
        }
        /// <summary>
        /// Eventuali note esplicative del documento
        /// </summary>
        [Size(SizeAttribute.Unlimited), System.ComponentModel.DisplayName("Note")]
        public string Note
        {
            get => _note;
            set => SetPropertyValue(nameof(Note), ref _note, value);
        }
        /// <summary>
        /// Data del documento
        /// </summary>
        [DisplayName("Data")]
        public DateTime Data
        {
            get => _data;
            set => SetPropertyValue(nameof(Data), ref _data, value);
        }
        /// <summary>
        /// Soggetto a cui è associato il documento
        /// </summary>
        [DisplayName("Soggetto"), Association("Soggetto-Documento")]
        public Soggetto Soggetto
        {
            get => _soggetto;
            set => SetPropertyValue(nameof(Soggetto), ref _soggetto, value);
        }
        /// <summary>
        /// Unità immobiliare a cui è associato il documento
        /// </summary>
        [DisplayName("UnitaImmobiliare"), Association("UnitaImmobiliare-Documento")]
        public UnitaImmobiliare UnitaImmobiliare
        {
            get => _unitaImmobiliare;
            set => SetPropertyValue(nameof(UnitaImmobiliare), ref _unitaImmobiliare, value);
        }
        /// <summary>
        /// Fornitore a cui è associato il documento
        /// </summary>
        [DisplayName("Fornitore"), Association("Fornitore-Documento")]
        public Fornitore Fornitore
        {
            get => _fornitore;
            set => SetPropertyValue(nameof(Fornitore), ref _fornitore, value);
        }
        /// <summary>
        /// Modalità di archiviazione (cartacea/elettronica)
        /// </summary>
        [System.ComponentModel.DisplayName("InvioModalitaArchiviazione")]
        public ModalitaArchiviazione InvioModalitaArchiviazione
        {
            get => _invioModalitaArchiviazione;
            set => SetPropertyValue(nameof(InvioModalitaArchiviazione), ref _invioModalitaArchiviazione, value);
        }
        /// <summary>
        /// Modalità con cui è stato inviato il documento al condominio
        /// </summary>
        [Size(100), System.ComponentModel.DisplayName("InvioModalitaRecapito")]
        public string InvioModalitaRecapito
        {
            get => _invioModalitaRecapito;
            set => SetPropertyValue(nameof(InvioModalitaRecapito), ref _invioModalitaRecapito, value);
        }
        /// <summary>
        /// Nominativo dell'operatore di studio che ha inviato il documento al condominio
        /// </summary>
        [Size(150), System.ComponentModel.DisplayName("InvioOperatore")]
        public string InvioOperatore
        {
            get => _invioOperatore;
            set => SetPropertyValue(nameof(InvioOperatore), ref _invioOperatore, value);
        }
        /// <summary>
        /// Data di invio al condominio
        /// </summary>
        [System.ComponentModel.DisplayName("InvioData")]
        public DateTime? InvioData
        {
            get => _invioData;
            set => SetPropertyValue(nameof(InvioData), ref _invioData, value);
        }
        /// <summary>
        /// 1- Non Ancora Fatturato 
        /// 2- Fatturato
        /// </summary>
        [System.ComponentModel.DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get => _StatoFatturazione;
            set => SetPropertyValue(nameof(StatoFatturazione), ref _StatoFatturazione, value);
        }
        [System.ComponentModel.DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get => _numeroFattura;
            set => SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value);
        }
        /// <summary>
        /// Allegati al documento
        /// </summary>
        [Association("Documento-Allegato"), Aggregated, DeleteOnRemove]
        public XPCollection<Allegato> Allegati
        {
            // Attachments follow the same ownership rule as ProfiliAssociati: deleted with the
            // document and when removed from the collection.
            get => base.GetCollection<Allegato>(nameof(Allegati));
        }

    }
}
