using System;
using System.Collections.Generic;
using TormeRa.Common.Enums;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Utils;
using DevExpress.Xpo;

namespace TormeRa.Reporting.Destinatari
{
    /// <summary>
    /// A report recipient together with its contact channels, postal references and the registry
    /// record it comes from.
    /// </summary>
    public interface IDestinatarioReport
    {
        /// <summary>
        /// Identifies the kind of recipient, which tells recipients apart when they share the same
        /// Id.
        /// </summary>
        string TipoDestinatario { get; }
        Guid Id { get; }
        string Denominazione { get; }
        string DenominazionePostale { get; }
        string Presso { get; }
        /// <summary>
        /// Moves the recipient's persistent objects into the given unit of work, so later reads and
        /// saves run in that session.
        /// </summary>
        void MoveToUow(UnitOfWork uow);
        
        /// <summary>
        /// True if the recipient has an email address
        /// </summary>
        bool HasEmail { get; }

        /// <summary>
        /// Posta, Email, Manuale and NessunaCorrispondenza are delivery channel flags, read
        /// together with ModalitaComunicazioni.
        /// </summary>
        bool Posta { get; }
        bool Email { get; }
        bool Manuale { get; }
        bool NessunaCorrispondenza { get; }
        StatoEmail StatoEmail { get; }
        /// <summary>
        /// The flag lets automatic reminders use their own set of addresses instead of the ordinary
        /// one.
        /// </summary>
        List<IndirizzoEmail> GetIndirizziEmail( bool sollecitoAutomatico = false );
        List<IndirizzoEmail> GetIndirizziEmailForAvvisi();
        /// <summary>
        /// When no contact types are passed, the choice of contacts is left to the implementation.
        /// </summary>
        List<ContattoGenerico> GetContatti(List<TipoContatto> tipiEmail = null);
        List<IndirizzoEmail> GetIndirizziEmail( List<TipoContatto> tipiEmail );

        /// <summary>
        /// Return a list of phone numbers of mobile devices
        /// </summary>
        List<string> GetMobilePhones( bool sollecitoAutomatico = false );
        
        /// <summary>
        /// Get the list of fax recipients for this destinatario
        /// </summary>
        List<string> GetFaxList();

        /// <summary>
        /// Get the phone number of a mobile device
        /// </summary>
        string GetMobilePhone();

        /// <summary>
        /// The address used for postal dispatch, which may differ from the recipient's registry
        /// address.
        /// </summary>
        Indirizzo IndirizzoPerCorrispondenza { get; }
        /// <summary>
        /// Type and value of the reference written into the postal archiving data by
        /// CompilaRiferimentiPostalizzazione.
        /// </summary>
        string TipoRiferimentoPostalizzazione { get; }
        string RiferimentoPostalizzazione { get; }
        ModalitaComunicazioni ModalitaComunicazioni { get; }

        /// <summary>
        /// Prepara le informazioni per la postalizzazione da uutilizzare nella tipoligia di archiviazione relativa
        /// </summary>
        /// <param name="datiArchiviazione">Le informazioni da compilare</param>
        void CompilaRiferimentiPostalizzazione(InfoArchiviazione datiArchiviazione);

        /// <summary>
        /// Apre la scheda anagrafica da cui proviene il destinatario
        /// </summary>
        /// <returns>True se è stato possibile aprire la scheda anagrafica, False se per qualche motivo non è stata aperta</returns>
        bool ApriSchedaAnagrafica();

        /// <summary>
        /// Ottieni l'indirizzo in formato etichette
        /// </summary>
        /// <param name="uow">La sessione di lavoro valida</param>
        IIndirizzoEtichetta GetIndirizzoEtichetta(UnitOfWork uow);
        /// <summary>
        /// Further recipients that receive the same document; generators include them when
        /// GeneraDestinatariAggiuntivi is set.
        /// </summary>
        List<IDestinatarioReport> DestiantariAggiuntivi { get; }
        IDestinatarioComunicazione DestinatarioComunicazione { get; }
        /// <summary>
        /// Filters used to pick recipients by condominium, building block or group of blocks.
        /// </summary>
        bool ResidenteIn( Model.Condomini.Condominio condominio );
        bool InCorpo( string codiceCorpo );
        bool InRaggruppamentoCorpo( string codiceRaggruppamento );
        string GetFiscalCode();
    }
}
