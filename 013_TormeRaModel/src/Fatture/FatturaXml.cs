/*
 * XPO entity that stores the XML text of an invoice as separate header and body strings with a
 * version label, and keeps a two-way link with its Fattura in step; its validators declare no
 * rules.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Core;
using TormeRa.Common.Extensions;
using TormeRa.Model.Studi;
using DevExpress.Xpo.Metadata;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Fatture
{
    [Validator(typeof(FatturaXmlValidator))]
    public class FatturaXml : ConvertedEntity<Guid>
    {
        public FatturaXml() { }

        public FatturaXml(Session session)
            : base(session)
        { }

        /// <summary>
        /// Unlimited size maps to an unbounded text column, so no length limit applies to the
        /// header or to the body.
        /// </summary>
        string _contentHeader;
        [DisplayName("Contenuto testata")]
        [Size(SizeAttribute.Unlimited)]
        public string ContentHeader
        {
            get => _contentHeader;
            set => SetPropertyValue(nameof(ContentHeader), ref _contentHeader, value);
        }


        string _contentBody;
        [DisplayName("Contenuto corpo")]
        [Size(SizeAttribute.Unlimited)]
        public string ContentBody
        {
            get => _contentBody;
            set => SetPropertyValue(nameof(ContentBody), ref _contentBody, value);
        }




        /// <summary>
        /// Column limited to 20 characters.
        /// </summary>
        string _version;
        [DisplayName("Versione")]
        [Size(20)]
        public string Version
        {
            get => _version;
            set => SetPropertyValue(nameof(Version), ref _version, value);
        }



        Fattura _fattura;
        [DisplayName("Fattura")]
        public Fattura Fattura
        {
            get => _fattura;
            // Writes the field directly instead of using SetPropertyValue, then clears the old
            // invoice's back-reference if it still points here, points the new invoice at this
            // object, and raises OnChanged. The early return on an equal reference also turns any
            // assignment made back into this setter by the other side into a no-op.
            set
            {
                if (ReferenceEquals(_fattura, value)) return;

                Fattura oldFattura = _fattura;
                _fattura = value;

                // While XPO loads the object from the database, only the field is set:
                // back-references are not touched and no change is raised.
                if (IsLoading) return;

                if (oldFattura?.XmlContent == this)
                    oldFattura.XmlContent = null;

                if (_fattura != null)
                    _fattura.XmlContent = this;

                OnChanged(nameof(Fattura));
            }
        }



    }



    /// <summary>
    /// Declares no rules, so any FatturaXml validates.
    /// </summary>
    public class FatturaXmlValidator : AbstractValidator<FatturaXml>
    {
        public FatturaXmlValidator()
        {

        }
    }


    public class CertificazioneRitenuteValidator : AbstractValidator<CertificazioneRitenute>
    {
        public CertificazioneRitenuteValidator()
        {

        }
    }

}
