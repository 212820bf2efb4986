/*
 * Holds the online-meeting details of an assembly: the type of summons and platform as free text,
 * the summons and invitation-sending times, the meeting link and its password. It is linked to
 * Assemblea through an XPO association. Two non-persistent properties format the times for
 * display.
 */
namespace TormeRa.Model.Assemblee
{
    using System;
    using TormeRa.Common;
    using System;
    using DevExpress.Xpo;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using System.ComponentModel.DataAnnotations;

    using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
    public class ConvocazioneVirtualeAssemblea : ConvertedEntity<Guid>
    {
        /// <summary>
        /// TipoConvocazione and Piattaforma are unrestricted strings with no Size attribute, so
        /// XPO's default string length applies.
        /// </summary>
        private string _tipoConvocazione;
        [DisplayName("TipoConvocazione")]
        public string TipoConvocazione
        {
            get
            {
                return this._tipoConvocazione;
            }
            set
            {
                SetPropertyValue("TipoConvocazione", ref this._tipoConvocazione, value);
            }
        }
        /// <summary>
        /// DataConvocazione and DataInvioInviti are non-nullable DateTime values, so an unset value
        /// is DateTime.MinValue, and the Str properties below format it like any other time.
        /// </summary>
        private DateTime _dataConvocazione;
        [DisplayName("DataConvocazione")]
        public DateTime DataConvocazione
        {
            get
            {
                return this._dataConvocazione;
            }
            set
            {
                SetPropertyValue("DataConvocazione", ref this._dataConvocazione, value);
            }
        }
        private DateTime _dataInvioInviti;
        [DisplayName("DataInvioInviti")]
        public DateTime DataInvioInviti
        {
            get
            {
                return this._dataInvioInviti;
            }
            set
            {
                SetPropertyValue("DataInvioInviti", ref this._dataInvioInviti, value);
            }
        }
        private string _piattaforma;
        [DisplayName("Piattaforma")]
        public string Piattaforma
        {
            get
            {
                return this._piattaforma;
            }
            set
            {
                SetPropertyValue("Piattaforma", ref this._piattaforma, value);
            }
        }

        private string _linkAssembleaVirtuale;
        [Size(1000)]
        [DisplayName("LinkAssembleaVirtuale")]
        public string LinkAssembleaVirtuale
        {
            get
            {
                return this._linkAssembleaVirtuale;
            }
            set
            {
                SetPropertyValue("LinkAssembleaVirtuale", ref this._linkAssembleaVirtuale, value);
            }
        }

        /// <summary>
        /// Size(300) and Size(1000) cap the password and link columns. Longer values do not fit the
        /// column.
        /// </summary>
        private string _passwordAssembleaVirtuale;
        [Size(300)]
        [DisplayName("PasswordAssembleaVirtuale")]
        public string PasswordAssembleaVirtuale
        {
            get
            {
                return this._passwordAssembleaVirtuale;
            }
            set
            {
                SetPropertyValue("PasswordAssembleaVirtuale", ref this._passwordAssembleaVirtuale, value);
            }
        }
        /// <summary>
        /// This pairs with Assemblea through the association name "ConvocazioneVirtuale-Assemblea".
        /// The field name lacks the underscore prefix used by the other fields.
        /// </summary>
        private Assemblea assemblea;
        [DisplayName("Assemblea")]
        [Association("ConvocazioneVirtuale-Assemblea")]
        public Assemblea Assemblea
        {
            get
            {
                return this.assemblea;
            }
            set
            {
                SetPropertyValue<Assemblea>("Assemblea", ref this.assemblea, value);
            }
        }
        /// <summary>
        /// NonPersistent keeps this out of the database; it is recomputed on each read. In a custom
        /// format, "/" and ":" are replaced by the current culture's date and time separators, so
        /// the text varies with culture. HH is a 24-hour clock.
        /// </summary>
        [NonPersistent]
        public string DataConvocazioneStr => DataConvocazione.ToString("dd/MM/yyyy HH:mm:ss");


        [NonPersistent]
        public string DataInvioInvitiStr => DataInvioInviti.ToString("dd/MM/yyyy HH:mm:ss");

        public ConvocazioneVirtualeAssemblea()
            : base()
        {
        }
        public ConvocazioneVirtualeAssemblea(Session session) : base(session)
		{
		}

		public override void AfterConstruction()
		{
			base.AfterConstruction();
		} 
    }
}
