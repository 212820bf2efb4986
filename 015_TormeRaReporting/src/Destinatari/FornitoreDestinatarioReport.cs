/*
 * Adapts a Fornitore so that reporting and mailing code can handle it as an IDestinatarioReport
 * recipient. Most members read straight through to the wrapped Fornitore, and the delivery flags
 * come from its ModalitaComunicazioni bit flags. The checks on condominio, corpo and
 * raggruppamento always answer false, and the supplier has no additional recipients. MoveToUow
 * swaps the wrapped instance for the copy held by another UnitOfWork, so later reads and writes
 * use that session's object.
 */
using TormeRa.Common.Enums;
using TormeRa.Forms.Edit;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Utils;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TormeRa.Reporting.Destinatari
{
    public class FornitoreDestinatarioReport : IDestinatarioReport
    {
        public FornitoreDestinatarioReport(Fornitore item)
        {
            Destinatario = item;
        }

        public string TipoDestinatario
        {
            get { return "FORNITORE"; }
        }

        public Fornitore Destinatario { get; private set; }

        public Guid Id { get { return Destinatario.Id; } }

        public string Denominazione { get { return Destinatario.Denominazione; } }
        public string DenominazionePostale { get { return Destinatario.DenominazionePostale; } }
        public string Presso { get { return Destinatario.Presso; } }
        public Indirizzo IndirizzoPostale { get { return Destinatario.IndirizzoPerCorrispondenza; } }

        /// <summary>
        /// If the supplier already belongs to this unit of work, it is kept. Otherwise it is
        /// reloaded by Id from uow and replaces Destinatario for every later member.
        /// </summary>
        public void MoveToUow(UnitOfWork uow)
        {
            if (Destinatario.Session == uow) return;
            Destinatario = uow.GetObjectByKey<Fornitore>(Destinatario.Id);
        }
        public bool HasEmail
        {
            get { return Destinatario.GetIndirizziEmail().Any(); }
        }
        /// <summary>
        /// HasFlag tests a single bit, so several of these flags can be true together: a value
        /// combining Posta and Email makes both Posta and Email true.
        /// </summary>
        public bool Posta
        {
            get { return Destinatario.ModalitaComunicazioni.HasFlag(ModalitaComunicazioni.Posta); }
        }

        public bool Email
        {
            get { return Destinatario.ModalitaComunicazioni.HasFlag(ModalitaComunicazioni.Email); }
        }

        public bool Manuale
        {
            get { return Destinatario.ModalitaComunicazioni.HasFlag(ModalitaComunicazioni.ConsegnaManuale); }
        }

        public bool NessunaCorrispondenza
        {
            get { return Destinatario.ModalitaComunicazioni.HasFlag(ModalitaComunicazioni.NessunaCorrispondenza); }
        }


        /// <summary>
        /// Set by the caller and not derived from the Fornitore.
        /// </summary>
        public bool IsDestinatarioAggiuntivo { get; set; }
        public StatoEmail StatoEmail { get { return Destinatario.StatoEmail; } }

        public List<IndirizzoEmail> GetIndirizziEmail(bool sollecitoAutomatico = false)
        {
            // Sollecito automatico non utilizzato in questo tipo di destinatario
            return Destinatario.GetIndirizziEmail();
        }

        public List<string> GetMobilePhones(bool sollecitoAutomatico = false)
        {
            // Sollecito automatico non utilizzato in questo tipo di destinatario
            return Destinatario.GetMobilePhones();
        }

        public List<string> GetFaxList()
        {
            return Destinatario.GetFaxList();
        }

        public List<IndirizzoEmail> GetIndirizziEmail(List<TipoContatto> tipiEmail)
        {
            return Destinatario.GetIndirizziEmail(tipiEmail);
        }

        public List<ContattoGenerico> GetContatti(List<TipoContatto> tipiEmail = null)
        {
            return Destinatario.GetContatti(tipiEmail);
        }


        public string GetMobilePhone()
        {
            return Destinatario.GetMobilePhone();
        }

        public string GetFiscalCode() { return Destinatario.CodiceFiscale; }

        public Indirizzo IndirizzoPerCorrispondenza { get { return Destinatario.IndirizzoPerCorrispondenza; } }

        public string TipoRiferimentoPostalizzazione { get { return "FORNITORE"; } }

        /// <summary>
        /// The Guid in its default text form, which is paired with the "FORNITORE" type above.
        /// </summary>
        public string RiferimentoPostalizzazione { get { return $"{Id}"; } }

        public ModalitaComunicazioni ModalitaComunicazioni { get { return Destinatario.ModalitaComunicazioni; } }

        /// <summary>
        /// Stores the instance currently wrapped, so it is from whichever session MoveToUow last
        /// set.
        /// </summary>
        public void CompilaRiferimentiPostalizzazione(InfoArchiviazione datiArchiviazione)
        {
            datiArchiviazione.Fornitore = Destinatario;
        }

        /// <summary>
        /// Opens the supplier's edit form as a modal dialog and reports true only when the user
        /// closes it with OK.
        /// </summary>
        public bool ApriSchedaAnagrafica()
        {
            var aedlg = new FornitoreEditDialog(Destinatario);
            return aedlg.ShowDialog() == DialogResult.OK;
        }

        /// <summary>
        /// A new empty list is built on every read, so items added to it are lost.
        /// </summary>
        public List<IDestinatarioReport> DestiantariAggiuntivi { get { return new List<IDestinatarioReport>(); } }

        /// <summary>
        /// Unlike MoveToUow, this leaves Destinatario unchanged and returns the copy of the
        /// supplier loaded from uow.
        /// </summary>
        public IIndirizzoEtichetta GetIndirizzoEtichetta(UnitOfWork uow)
        {
            return uow.GetObjectByKey<Fornitore>(Destinatario.Id);
        }

        public IDestinatarioComunicazione DestinatarioComunicazione => Destinatario;

        /// <summary>
        /// A supplier is not tied to a condominio, so filters on residence, corpo or raggruppamento
        /// never include it.
        /// </summary>
        public bool ResidenteIn(Condominio condominio)
        {
            return false;
        }

        public bool InCorpo(string codiceCorpo)
        {
            return false;
        }

        public bool InRaggruppamentoCorpo(string codiceRaggruppamento)
        {
            return false;
        }

        public List<IndirizzoEmail> GetIndirizziEmailForAvvisi()
        {
            // Only contacts flagged for Scadenze are kept.
            var contatti = Destinatario.Contatti.Where(x => x.Scadenze).Cast<IContatto>().ToList();
            if (contatti.Any(x => x.Tipologia == TipoContatto.EmailPec || x.Tipologia == TipoContatto.Email))
            {
                // EmailPec becomes Pec and Email becomes Normale. For example, Scadenze contacts
                // {Email a, Telefono b, EmailPec c} give [a Normale, c Pec].
                return contatti.Where(x => x.Tipologia == TipoContatto.EmailPec || x.Tipologia == TipoContatto.Email).Select(x => new IndirizzoEmail(x.Riferimento, x.Tipologia == TipoContatto.EmailPec ? TipoIndirizzoEmail.Pec : TipoIndirizzoEmail.Normale)).ToList();
            }
            // Reached when no Scadenze contact is an e-mail, including when there are no contacts
            // at all.
            return new List<IndirizzoEmail>();
        }
    }
}
