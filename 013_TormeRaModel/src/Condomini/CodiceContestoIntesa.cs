/*
 * Defines a persistent record that attaches a context code and a Sia code, each required and up to
 * 50 characters, to one Condominio and optionally to one of its ContoCorrenteCondominio accounts.
 * Properties are stored through SetPropertyValue, and validation is bound by attribute to
 * CodiceContestoIntesaValidator.
 */
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.ComponentModel.DataAnnotations;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Condomini
{
    [ValidatorAttribute(typeof(CodiceContestoIntesaValidator))]
    public class CodiceContestoIntesa : TormeRa.Common.TrackedEntity<System.Guid>
    {
        public CodiceContestoIntesa() { }
        public CodiceContestoIntesa(Session session) : base(session) { }

        /// <summary>
        /// The association name pairs this end with the collection on Condominio that declares the
        /// same name, so both must change together.
        /// </summary>
        [DevExpress.Xpo.Association("Condominio-CodiceContestoIntesa")]
        public Condominio Condominio
        {
            get => _condominio;
            set => SetPropertyValue(nameof(Condominio), ref _condominio, value);
        }
        private Condominio _condominio;

        /// <summary>
        /// Size caps the stored column at 50 characters, while Required only feeds data-annotation
        /// validation.
        /// </summary>
        [Size(50)]
        [DisplayName("CodiceContesto")]
        [Required(ErrorMessage = "Specificare il codice del Contesto")]
        public string CodiceContesto
        {
            get => _codiceContesto;
            set => SetPropertyValue(nameof(CodiceContesto), ref _codiceContesto, value);
        }
        private string _codiceContesto;

        [Size(50)]
        [DisplayName("CodiceSia")]
        [Required(ErrorMessage = "Specificare il codice Sia")]
        public string CodiceSia
        {
            get => _codiceSia;
            set => SetPropertyValue(nameof(CodiceSia), ref _codiceSia, value);
        }
        private string _codiceSia;

        public ContoCorrenteCondominio ContoCorrenteCondominio
        {
            get => _contoCorrente;
            set => SetPropertyValue(nameof(ContoCorrenteCondominio), ref _contoCorrente, value);
        }
        private ContoCorrenteCondominio _contoCorrente;

    }
}
