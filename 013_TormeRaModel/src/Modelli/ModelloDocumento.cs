/*
 * Defines two persistent XPO entities for document templates, each tied to a FluentValidation
 * validator through its Validator attribute. ModelloDocumento holds a template's description,
 * type, state, generation mode and binary content. It belongs to a StudioAmministratori and is
 * referenced by Condominio objects, and a new instance gets its default state and mode in
 * AfterConstruction. ModelloPredefinitoDocumento is a separate per-studio record that pairs
 * TipoModello and ChiaveRicerca with a Guid, without an XPO reference to any template. Property
 * setters go through SetPropertyValue, so XPO tracks each change.
 */
using System;
using System.ComponentModel;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Condomini;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Modelli
{
    #region ModelloDocumento

    [Validator(typeof(ModelloDocumentoValidator))]
    public class ModelloDocumento:TrackedEntity<Guid>, ILookupItem
    {
        #region Constructors

        public ModelloDocumento() : base()
        {
        }

        public ModelloDocumento(Session session)
            : base(session)
        {
        }

        #endregion

        #region CalculatedFields

        /// <summary>
        /// Getter-only, so XPO stores nothing for it. It exposes Descrizione as the lookup text and
        /// is null whenever Descrizione is.
        /// </summary>
        public string DescrizioneLookup {get { return Descrizione; }}

        #endregion

        #region Reference

        private StudioAmministratori _studio;

        /// <summary>
        /// XPO pairs this reference with the collection in StudioAmministratori that carries the
        /// same association name, so the name must stay identical on both ends.
        /// </summary>
        [Association("StudioAmministratori-ModelloDocumento")]
        [DevExpress.Xpo.DisplayName("Studio")]
        public StudioAmministratori Studio { get => _studio; set => SetPropertyValue(nameof(Studio), ref _studio, value); }

        /// <summary>
        /// Condominio objects that use this template as their cover (Copertina). They only refer to
        /// it, so deleting the template clears their reference and keeps them.
        /// </summary>
        [Association("ModelloDocumento-Condominio")]
        [DevExpress.Xpo.DisplayName("Condomini")]
        public XPCollection<Condominio> Condomini => GetCollection<Condominio>(nameof(Condomini));

        #endregion

        #region Fields

        private StatoModello _stato;

        [DisplayName("Stato")]
        public StatoModello Stato { get => _stato; set => SetPropertyValue(nameof(Stato), ref _stato, value); }

        private string _descrizione;

        [Size(400)]
        [DisplayName("Descrizione")]
        public string Descrizione { get => _descrizione; set => SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }

        /// <summary>
        /// Limited to 150 characters here, while ModelloPredefinitoDocumento.TipoModello allows
        /// 400, so a longer value taken from there would not fit this column.
        /// </summary>
        private string _tipoModello;

        [Size(150)]
        public string TipoModello { get => _tipoModello; set => SetPropertyValue(nameof(TipoModello), ref _tipoModello, value); }
        
        private ModalitaGenerazione _modalitaGenerazione;
        [DisplayName("ModalitaGenerazione")]
        public ModalitaGenerazione ModalitaGenerazione { get => _modalitaGenerazione; set => SetPropertyValue(nameof(ModalitaGenerazione), ref _modalitaGenerazione, value); }

        /// <summary>
        /// Marked Delayed so the byte content is not read when the object loads. The getter fetches
        /// it from the database on first access, and the setter stores it through the same delayed
        /// mechanism so it is saved with the object.
        /// </summary>
        [Delayed]
        public byte[] StreamData
        {
            get => GetDelayedPropertyValue<byte[]>(nameof(StreamData));
            set => SetDelayedPropertyValue(nameof(StreamData), value);
        }
        #endregion

        /// <summary>
        /// XPO calls this only for objects newly created in code, not for ones loaded from the
        /// database, so the stored Stato and ModalitaGenerazione of existing rows are never reset
        /// to these defaults.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Stato = StatoModello.Normale;
            ModalitaGenerazione=ModalitaGenerazione.Semplice;
        }
    }

    #endregion
    
    public class ModelloDocumentoValidator : AbstractValidator<ModelloDocumento>
    {
        public ModelloDocumentoValidator()
        {
        }
    }

    #region ModelloPredefinitoDocumento

    public class ModelloPredefinitoDocumentoValidator : AbstractValidator<ModelloPredefinitoDocumento>
    {
        public ModelloPredefinitoDocumentoValidator()
        {
        }
    }

    /// <summary>
    /// Unlike ModelloDocumento, it derives from ConvertedEntity and keeps IdModello as a plain
    /// Guid, so XPO enforces no reference or association for that value.
    /// </summary>
    [Validator(typeof(ModelloPredefinitoDocumentoValidator))]
    public class ModelloPredefinitoDocumento : ConvertedEntity<Guid>
    {
        #region Constructors

        public ModelloPredefinitoDocumento() : base()
        {
        }

        public ModelloPredefinitoDocumento(Session session)
            : base(session)
        {
        }

        #endregion

        #region Reference

        private StudioAmministratori _studio;

        /// <summary>
        /// Its association name differs from the one on ModelloDocumento.Studio, so it forms a
        /// separate relationship with StudioAmministratori.
        /// </summary>
        [Association("StudioAmministratori-ModelloPredefinitoDocumento")]
        [DevExpress.Xpo.DisplayName("Studio")]
        public StudioAmministratori Studio { get => _studio; set => SetPropertyValue(nameof(Studio), ref _studio, value); }

        #endregion

        #region Fields

        private string _tipoModello;

        [Size(400)]
        [DisplayName("TipoModello")]
        public string TipoModello { get => _tipoModello; set => SetPropertyValue(nameof(TipoModello), ref _tipoModello, value); }

        private string _chiaveRicerca;

        [Size(250)]
        [DisplayName("ChiaveRicerca")]
        public string ChiaveRicerca { get => _chiaveRicerca; set => SetPropertyValue(nameof(ChiaveRicerca), ref _chiaveRicerca, value); }

        private Guid _idModello;

        [DisplayName("IdModello")]
        public Guid IdModello { get => _idModello; set => SetPropertyValue(nameof(IdModello), ref _idModello, value); }

        #endregion
    }
    #endregion
}
