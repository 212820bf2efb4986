/*
 * Persisted media record linked to an Intervento through the "Interventi-Media" association,
 * holding a URL and a MediaType. Each setter goes through the base SetPropertyValue so the XPO
 * layer sees the change, and MediaValidator is attached through the Validator attribute.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using TormeRa.Model.Scadenzario.Interventi;

namespace TormeRa.Model.Medias
{
    /// <summary>
    /// Declaration order fixes each member's underlying number, from 0 for Immagine to 5 for
    /// Cancellato, so reordering or inserting members changes what stored numbers mean.
    /// </summary>
    public enum MediaType
    {
        Immagine,
        Video,
        AudioRegistrazione,
        VideoRegistrazione,
        DocumentoPDF,
        Cancellato
    }

    [ValidatorAttribute(typeof(MediaValidator))]
    public class Media : ConvertedEntity<Guid>
    {
        /// <summary>
        /// The association name must match the one on the Intervento side so XPO pairs this
        /// reference with that collection.
        /// </summary>
        [Association("Interventi-Media")]
        [DisplayName("MediaAssociati")]
        public Intervento IdIntervento
        {
            get { return _IdIntervento; }
            set { base.SetPropertyValue<Intervento>("IdIntervento", ref _IdIntervento, value); }
        }
        /// <summary>
        /// Size(400) sets the column length for the URL.
        /// </summary>
        [Size(400)]
        [System.ComponentModel.DisplayName("UrlMedia")]
        public string UrlMedia
        {
            get { return _UrlMedia; }
            set { SetPropertyValue<string>("UrlMedia", ref _UrlMedia, value); }
        }

        [DisplayName("Tipo")]
        public MediaType Tipo
        {
            get { return _tipo; }
            set { SetPropertyValue("Tipo", ref _tipo, value); }
        }

        #region Private fields
        Intervento _IdIntervento;
        string _UrlMedia;
        MediaType _tipo;
        #endregion
    }
}
