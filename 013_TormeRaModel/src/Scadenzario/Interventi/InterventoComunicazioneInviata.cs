/*
 * Persists a record of a communication sent for an Intervento: date, state, recipient type and
 * name, email and PEC address strings, subject and body. Its validator registers no rules.
 * TestoSenzaHtml derives a plain-text view of the body on each read and does not store it. It
 * strips tags only when the body contains a closing body tag; otherwise it returns Testo
 * unchanged.
 */
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using DevExpress.Xpo.Metadata;
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Attributes;
using FluentValidation.Attributes;
using FluentValidation;
using System.Text.RegularExpressions;
using System.Web;

namespace TormeRa.Model.Scadenzario.Interventi
{
    public class InterventoComunicazioneInviataValidator : AbstractValidator<InterventoComunicazioneInviata>
    {
        public InterventoComunicazioneInviataValidator()
        {
        }
    }

    [Validator(typeof(InterventoComunicazioneInviataValidator))]
    public class InterventoComunicazioneInviata : TrackedEntity<Guid>
    {
        Intervento _intervento;
        [Association("Intervento-InterventoComunicazioneInviata")]
        [DevExpress.Xpo.DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }

        DateTime _data;
        [System.ComponentModel.DisplayName("Data")]
        public DateTime Data
        {
            get { return _data; }
            set { SetPropertyValue(nameof(Data), ref _data, value); }
        }

        StatoComunicazione _stato;
        [System.ComponentModel.DisplayName("Stato")]
        public StatoComunicazione Stato
        {
            get { return _stato; }
            set { SetPropertyValue(nameof(Stato), ref _stato, value); }
        }

        TipoFiguraIntervento _tipo;
        [System.ComponentModel.DisplayName("Tipo")]
        public TipoFiguraIntervento Tipo
        {
            get { return _tipo; }
            set { SetPropertyValue(nameof(Tipo), ref _tipo, value); }
        }

        string _destinatario;
        [System.ComponentModel.DisplayName("Destinatario")]
        [Size(400)]
        public string Destinatario
        {
            get { return _destinatario; }
            set { SetPropertyValue(nameof(Destinatario), ref _destinatario, value); }
        }

        string _email;
        [System.ComponentModel.DisplayName("Email")]
        [Size(800)]
        public string Email
        {
            get { return _email; }
            set { SetPropertyValue(nameof(Email), ref _email, value); }
        }

        string _pec;
        [System.ComponentModel.DisplayName("Pec")]
        [Size(400)]
        public string Pec
        {
            get { return _pec; }
            set { SetPropertyValue(nameof(Pec), ref _pec, value); }
        }

        string _oggetto;
        [System.ComponentModel.DisplayName("Oggetto")]
        [Size(400)]
        public string Oggetto
        {
            get { return _oggetto; }
            set { SetPropertyValue(nameof(Oggetto), ref _oggetto, value); }
        }

        string _testo;
        [System.ComponentModel.DisplayName("Testo")]
        [Size(SizeAttribute.Unlimited)]
        public string Testo
        {
            get { return _testo; }
            set { SetPropertyValue(nameof(Testo), ref _testo, value); }
        }

        /// <summary>
        /// Recomputed on every read with a new Regex; nothing is cached between calls.
        /// </summary>
        public string TestoSenzaHtml
        {
            get
            {
                // The Contains check is case-sensitive, so a body closed with "</BODY>" comes back
                // as-is, tags included. Null or blank Testo is returned unchanged.
                if (!string.IsNullOrWhiteSpace(Testo) && Testo.Contains("</body>"))
                {
                    var regex = new Regex("<[^>]+>", RegexOptions.IgnoreCase);
                    // Content begins just past the '>' that closes the opening body tag; without
                    // that tag it begins at the start of the text.
                    int tag = Testo.IndexOf("<body");
                    int start = tag < 0 ? 0 : Testo.IndexOf('>', tag) + 1;
                    // Example: "<html><body><p>a</p></body></html>" gives tag 6, start 12 and
                    // "</body>" at 20, so count 8 and the slice "<p>a</p>". If "</body>" comes
                    // before start, Max turns the negative length into 0 and the result is empty.
                    int count = Math.Max(0, Testo.IndexOf("</body>") - start);
                    // Each tag becomes one space, so "<p>a</p>" gives " a ". Entities are decoded
                    // afterwards, which keeps a decoded "&lt;" from being taken for a tag.
                    return HttpUtility.HtmlDecode(regex.Replace(Testo.Substring(start, count), " "));

                }
                else
                    return Testo;
            }
        }

        public InterventoComunicazioneInviata()
        { }

        public InterventoComunicazioneInviata(Session session) : base(session)
        { }


    }
}
