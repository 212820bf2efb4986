using System;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// Empty validator; the VAT number fields are not format-checked.
    /// </summary>
    public class FatDaAndXValidator : FluentValidation.AbstractValidator<FatDaAndX>
    {

        public FatDaAndXValidator()
        {

        }


    }




    /// <summary>
    /// Links a studio to a condominio by raw Guid ids and VAT numbers rather than by XPO
    /// references.
    /// </summary>
    [FluentValidation.Attributes.ValidatorAttribute(typeof(FatDaAndXValidator))]
    public class FatDaAndX : TormeRa.Common.Entity<System.Guid>
    {








        #region Private Fields

        /// <summary>
        /// Plain Guid fields: no foreign key or association is created, so orphan ids are possible.
        /// </summary>
        private System.Guid _IdStudio;
        private System.Guid _IdCondominio;
        private System.String _PiStudio;
        private System.String _PiCondominio;

        #endregion
        #region Public Properties
        /// <summary>
        /// Id studio colleagato
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Id studio")]
        public System.Guid IdStudio
        {
            get
            {
                return _IdStudio;
            }
            set
            {
                // Notification name is the label "Id studio", not "IdStudio".
                SetPropertyValue(@"Id studio", ref _IdStudio, value);
            }
        }


        /// <summary>
        /// Id condominio
        /// </summary>
        [DevExpress.Xpo.DisplayName(@"Id condominio")]
        public System.Guid IdCondominio

        {
            get
            {
                return _IdCondominio;
            }
            set
            {
                SetPropertyValue(@"Id condominio", ref _IdCondominio, value);
            }
        }

        /// <summary>
        /// Partita IVA dello studio
        /// </summary>
        [DevExpress.Xpo.Size(16)]
        [DevExpress.Xpo.DisplayName(@"Parita Iva Studio")]
        public System.String PiStudio
        {
            get
            {
                return _PiStudio;
            }
            set
            {
                SetPropertyValue(@"Parita Iva Studio", ref _PiStudio, value);
            }
        }

        /// <summary>
        /// Partita IVA del condominio
        /// </summary>
        [DevExpress.Xpo.Size(16)]
        [DevExpress.Xpo.DisplayName(@"Parita Iva Condominio")]
        public System.String PiCondominio
        {
            get
            {
                return _PiCondominio;
            }
            set
            {
                SetPropertyValue(@"Parita Iva Condominio", ref _PiCondominio, value);
            }
        }






        #endregion


        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public FatDaAndX() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="session"> Session used for one unit of work with the database. </param>
        public FatDaAndX(DevExpress.Xpo.Session session) : base(session)
        {
        }

    }



}
