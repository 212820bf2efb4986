/*
 * Data needed to print a postal label: a title, the name as written for post and the address for
 * correspondence; IDestinatarioComunicazione extends it.
 */
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model {
    public interface IIndirizzoEtichetta {
        string Titolo { get; }
        string DenominazionePostale { get; }
        Indirizzo IndirizzoPerCorrispondenza { get; }
    }
}
