/*
 * Stores one activity entry for reminder configurations as an XPO entity. Each entry has a date, a
 * description of unlimited length, and the configuration it refers to, kept as plain text rather
 * than as an association. Its validator declares no rules, so any entry passes.
 */
using System;
using TormeRa.Common;
using FluentValidation.Attributes;
using FluentValidation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Solleciti
{
    public class ConfigurazioneSollecitoRegistroAttivitaValidator : AbstractValidator<ConfigurazioneSollecitoRegistroAttivita>
    {
        public ConfigurazioneSollecitoRegistroAttivitaValidator()
        {
        }
    }

    [Validator(typeof(ConfigurazioneSollecitoRegistroAttivitaValidator))]
    public class ConfigurazioneSollecitoRegistroAttivita : TrackedEntity<Guid>
    {
        public ConfigurazioneSollecitoRegistroAttivita()
            : base()
        {
        }

        public ConfigurazioneSollecitoRegistroAttivita(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Kept as a string rather than as a reference to ConfigurazioneSollecito, so XPO keeps no
        /// association between an entry and a configuration object.
        /// </summary>
        private string _configurazioneSollecito;
        public string ConfigurazioneSollecito
        {
            get
            {
                return _configurazioneSollecito;
            }
            set
            {
                SetPropertyValue("ConfigurazioneSollecito", ref _configurazioneSollecito, value);
            }
        }

        /// <summary>
        /// No time-stripping converter is applied here, so the time of day is stored along with the
        /// date.
        /// </summary>
        private DateTime _data;
        [System.ComponentModel.DisplayName("Data")]
        public DateTime Data
        {
            get
            {
                return _data;
            }
            set
            {
                SetPropertyValue("Data", ref _data, value);
            }
        }

        private string _descrizione;
        /// <summary>
        /// SizeAttribute.Unlimited maps the description to an unbounded text column instead of
        /// XPO's default string length.
        /// </summary>
        [System.ComponentModel.DisplayName("Descrizione"), Size(SizeAttribute.Unlimited)]
        public string Descrizione
        {
            get
            {
                return _descrizione;
            }
            set
            {
                SetPropertyValue("Descrizione", ref _descrizione, value);
            }
        }
    }
}
