/*
 * Holds one push notification as a persisted entity keyed by Guid: the message text, the send
 * time, the segment and player lists, a short type code, text references to a condominium, an
 * intervention, a communication and an installation, and a data payload. Each setter goes through
 * SetPropertyValue so the session sees the change, and each string's Size attribute sets its
 * stored length. NotifichePushValidator is bound through the Validator attribute but declares no
 * rules, so FluentValidation accepts any instance.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.ConfigModel
{
    public class NotifichePushValidator : AbstractValidator<NotifichePush>
    {
        /// <summary>
        /// There are no RuleFor calls, so every NotifichePush validates as valid; rules added in
        /// this constructor apply wherever the Validator attribute is honoured.
        /// </summary>
        public NotifichePushValidator() { }
    }

    [Validator(typeof (NotifichePushValidator))]
    public class NotifichePush : TrackedEntity<Guid>
    {
        private string              _messaggio;
        private DateTime            _datainvio;
        private string              _elencosegmenti;
        private string              _elencoplayer;
        private string              _tipo;
        private string              _condominioid;
        private string              _condominiodes;
        private string              _idIntervento;
        private string              _idComunicazione;
        private string              _idInstallazione;
        private string              _dataMessage;

        /// <summary>
        /// Builds an instance with no Session, so it works as a plain object; loading and saving go
        /// through the Session overload.
        /// </summary>
        public NotifichePush() { }

        /// <summary>
        /// Binds the object to the given XPO Session, which loads and saves it.
        /// </summary>
        public NotifichePush(Session session)
            : base(session)
        {
        }

        #region Properties

        [Size(4000)]
        [DisplayName("Messaggio")]
        public string Messaggio
        {
            get { return _messaggio; }
            // The name passed must equal the property name, because SetPropertyValue uses it to
            // report the change; the same holds for every setter below.
            set { SetPropertyValue("Messaggio", ref _messaggio, value); }
        }

        [DisplayName("Data Invio")]
        public DateTime DataInvio
        {
            // DateTime is not nullable, so a notification that is never given a send time holds
            // DateTime.MinValue.
            get { return _datainvio; }
            set { SetPropertyValue("DataInvio", ref _datainvio, value); }
        }

        [Size(1200)]
        [DisplayName("Elenco Segmenti")]
        public string ElencoSegmenti
        {
            get { return _elencosegmenti; }
            set { SetPropertyValue("ElencoSegmenti", ref _elencosegmenti, value); }
        }

        [Size(1200)]
        [DisplayName("Elenco Player")]
        public string ElencoPlayer
        {
            get { return _elencoplayer; }
            set { SetPropertyValue("ElencoPlayer", ref _elencoplayer, value); }
        }

        [Size(10)]
        [DisplayName("Tipo Notifica")]
        public string Tipo
        {
            // Tipo is capped at 10 characters in storage, so only short codes fit.
            get { return _tipo; }
            set { SetPropertyValue("Tipo", ref _tipo, value); }
        }

        [Size(300)]
        [DisplayName("CondominioDes")]
        public string CondominioDes
        {
            get { return _condominiodes; }
            set { SetPropertyValue("CondominioDes", ref _condominiodes, value); }
        }

        [Size(100)]
        [DisplayName("CondominioId")]
        public string CondominioId
        {
            get { return _condominioid; }
            set { SetPropertyValue("CondominioId", ref _condominioid, value); }
        }

        [Size(100)]
        [DisplayName("IdIntervento")]
        public string IdIntervento
        {
            get { return _idIntervento; }
            set { SetPropertyValue("IdIntervento", ref _idIntervento, value); }
        }

        [Size(100)]
        [DisplayName("IdComunicazione")]
        public string IdComunicazione
        {
            get { return _idComunicazione; }
            set { SetPropertyValue("IdComunicazione", ref _idComunicazione, value); }
        }

        [Size(100)]
        [DisplayName("IdInstallazione")]
        public string IdInstallazione
        {
            get { return _idInstallazione; }
            set { SetPropertyValue("IdInstallazione", ref _idInstallazione, value); }
        }

        [Size(500)]
        [DisplayName("DataMessage")]
        public string DataMessage
        {
            get { return _dataMessage; }
            set { SetPropertyValue("DataMessage", ref _dataMessage, value); }
        }
        #endregion

    }
}
