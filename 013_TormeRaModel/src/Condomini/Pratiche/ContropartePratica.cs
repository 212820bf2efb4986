/*
 * Records a counterpart of a Pratica that is not registered as a Soggetto or a Fornitore, holding
 * only its type and a free-text description. Pratica owns these records and deletes them along
 * with itself. It lists their descriptions in DescrizioneControparti, sorted by type and then by
 * text.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Condomini.Pratiche
{
    public class ContropartePraticaValidator : AbstractValidator<ContropartePratica>
    {
    }

    [Validator(typeof(ContropartePraticaValidator))]
    public class ContropartePratica : ConvertedEntity<Guid>
    {
        Pratica _pratica;
        TipoContropartePratica _tipoContropartePratica;
        string _descrizione;

        #region Constructor

        public ContropartePratica() { }
        public ContropartePratica(Session session) : base(session) { }

        #endregion

        #region Properties

        [Association("Pratica-ContropartePratica")]
        public Pratica Pratica
        {
            get { return _pratica; }
            set { SetPropertyValue(nameof(Pratica), ref _pratica, value); }
        }

        public TipoContropartePratica TipoContropartePratica
        {
            get { return _tipoContropartePratica; }
            set { SetPropertyValue("TipoControparte", ref _tipoContropartePratica, value); }
        }


        /// <summary>
        /// Stored in a column of at most 200 characters, and this text is what Pratica shows for
        /// the counterpart.
        /// </summary>
        [Size(200)]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }
        #endregion
    }
}
