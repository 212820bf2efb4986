using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Utils;
using TormeRa.Common.Enums;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Condomini;
using TormeRa.Forms.Edit;

namespace TormeRa.Reporting.Destinatari
{
    public class SoggettoDestinatarioReport: IDestinatarioReport
    {
        private Boolean? _residente;
        private Dictionary<String, Boolean> _corpiCheck = new Dictionary<string, bool>();
        private Dictionary<String, Boolean> _raggruppamentiCheck = new Dictionary<string, bool>();
        #region Costruttori

        public SoggettoDestinatarioReport(Soggetto item)
        {
            Destinatario = item;
        }

        #endregion

        #region Proprietà Iterfaccia

        public String TipoDestinatario
        {
            get { return "SOGGETTO";  }
        }

        public Soggetto Destinatario { get; private set; }

        /// <summary>
        /// Restituisce l'ID del destinatario
        /// </summary>
        public Guid Id
        {
            get { return Destinatario.Id; }
        }

        /// <summary>
        /// Restituisce la denominazione del destinatario
        /// </summary>
        public String Denominazione
        {
            get { return Destinatario.Denominazione; }
        }

        /// <summary>
        /// Restituisce la denominazione postale del destinatario
        /// </summary>
        public String DenominazionePostale
        {
            get { return Destinatario.DenominazionePostale; }
        }

        /// <summary>
        /// Restituisce il presso del destinatario
        /// </summary>
        public String Presso
        {
            get { return Destinatario.Presso; }
        }

        /// <summary>
        /// Sposta il destinatario nella unit of work indicata
        /// </summary>
        public void MoveToUow(UnitOfWork uow)
        {
            // Reference comparison of sessions; when the object already lives in the target unit
            // of work it is kept as is.
            if ((object)Destinatario.Session == (object)uow)
                return;

            // Reloads the same Soggetto by key so later reads go through the new unit of work; the
            // cached residence and block results are not cleared.
            Destinatario = uow.GetObjectByKey<Soggetto>(Destinatario.Id);
        }

        /// <summary>
        /// Restituisce il flag di residenza di un destinatario in relazione ad una condominio
        /// </summary>
        public bool ResidenteIn(Condominio condominio)
        {
            // The result is cached on first call and ignores the condominio argument afterwards,
            // so one instance answers for the first building it is asked about.
            if (!_residente.HasValue)
            {
                try
                {
                    var dataFiltro = DateTime.Today;
                    // First pass looks only at ordinary management periods covering today; groups
                    // by period end so that several intestatari rows in the same period count as
                    // resident if any of them is.
                    var casistiche1 = Destinatario.Intestatari.Where(
                            i =>
                        i.Gestione.Condominio.Id == condominio.Id && i.Gestione.Inizio <= dataFiltro &&
                        i.Gestione.Fine >= dataFiltro &&
                        i.Gestione.Tipo == TipoGestione.Ordinaria).GroupBy(i => i.Gestione.Fine)
                        .Select(iG => new { Data = iG.Key, Residente = iG.Any(x => x.Residente) })
                        .ToList();
                    // When several active periods match, the one with the latest end date decides,
                    // e.g. periods ending 31/12 and 30/06 pick the 31/12 group.
                    if (casistiche1.Any())
                        _residente = casistiche1.OrderBy(x => x.Data).Last().Residente;
                    else
                    {
                        // Fallback with no management type filter, used only when no ordinary
                        // period covers today.
                        var casistiche2 = Destinatario.Intestatari.Where(
                            i =>
                            i.Gestione.Condominio.Id == condominio.Id && i.Gestione.Inizio <= dataFiltro &&
                            i.Gestione.Fine >= dataFiltro).GroupBy(i => i.Gestione.Fine)
                            .Select(iG => new { Data = iG.Key, Residente = iG.Any(x => x.Residente) })
                            .ToList();
                        if (casistiche2.Any())
                            _residente = casistiche2.OrderBy(x => x.Data).Last().Residente;
                        else
                        {
                            // No period covering today for this building means not resident.
                            _residente = false;
                        }

                    }
                }
                catch
                {
                    // Any exception while walking the related objects, such as a missing Gestione
                    // or Condominio, is treated as not resident and cached as such.
                    _residente = false;
                }
            }
             
            return _residente.GetValueOrDefault(false); 
        }

        /// <summary>
        /// Restituisce se il destinatario è in un particolare corpo del condominio
        /// </summary>
        /// <param name="codiceCorpo">Codice del Corpo del Condominio</param>
        public bool InCorpo(string codiceCorpo)
        {
            // Results are cached per block code for the life of this instance; a null code would
            // make the dictionary throw.
            if (_corpiCheck.ContainsKey(codiceCorpo))
                return _corpiCheck[codiceCorpo];

            // Units without a block, or rows without a unit, never match.
            var result = Destinatario.Intestatari.Any(x => x.UnitaImmobiliare != null && x.UnitaImmobiliare.Corpo != null && x.UnitaImmobiliare.Corpo.Codice == codiceCorpo);
            _corpiCheck.Add(codiceCorpo,result);
            return result;
        }

        /// <summary>
        /// Restituisce se il destinatario è in un particolare raggruppamento di corpi del condominio
        /// </summary>
        /// <param name="codiceRaggruppamento">Codice del Raggruppamento Corpo del Condominio</param>
        public bool InRaggruppamentoCorpo(string codiceRaggruppamento)
        {
            if (_raggruppamentiCheck.ContainsKey(codiceRaggruppamento))
                return _raggruppamentiCheck[codiceRaggruppamento];

            // Matches on the block's group code rather than the block code itself.
            var result = Destinatario.Intestatari.Any(x => x.UnitaImmobiliare != null && x.UnitaImmobiliare.Corpo != null && x.UnitaImmobiliare.Corpo.Gruppo == codiceRaggruppamento);
            _raggruppamentiCheck.Add(codiceRaggruppamento, result);
            return result;
        }

		/// <summary>
		/// Restituisce se il destinatario dispone di una o più mail
		/// </summary>
		public bool HasEmail
		{
			get { return Destinatario.GetIndirizziEmail().Any(); }
		}
		/// <summary>
		/// Determina se il ricevente dovrà ricevere la posta fisicamente
		/// </summary>
		public Boolean Posta
		{
			// ModalitaComunicazioni is a flags value, so several channels can be true at once;
			// each property tests only its own bit.
			get { return (Destinatario.ModalitaComunicazioni & ModalitaComunicazioni.Posta) == ModalitaComunicazioni.Posta; }
		}
		/// <summary>
		/// Determina se il ricevente dovrà ricevere la posta per email
		/// </summary>
		public Boolean Email
		{
			get { return (Destinatario.ModalitaComunicazioni & ModalitaComunicazioni.Email) == ModalitaComunicazioni.Email; }
		}
		/// <summary>
		/// Determina se il ricevente dovrà ricevere la posta manualmente
		/// </summary>
		public Boolean Manuale
		{
			get { return (Destinatario.ModalitaComunicazioni & ModalitaComunicazioni.ConsegnaManuale) == ModalitaComunicazioni.ConsegnaManuale; }
		}

		/// <summary>
		/// Determina se il ricevente non dovrà ricevere alcuna corrispondenza tramite Raldavik
		/// </summary>
		public Boolean NessunaCorrispondenza
		{
			get { return (Destinatario.ModalitaComunicazioni & ModalitaComunicazioni.NessunaCorrispondenza) == ModalitaComunicazioni.NessunaCorrispondenza; }
		}

		/// <summary>
		/// Flag che indica se il destinatario corrente è un destinatario aggiuntivo
		/// </summary>
		public Boolean IsDestinatarioAggiuntivo { get; set; }

		/// <summary>
		/// Restituisce lo stato email del destinatario
		/// </summary>
		public StatoEmail StatoEmail
		{
			get { return Destinatario.StatoEmail; }
		}

		/// <summary>
		/// Restituisce un elenco di indirizzi email, ordinati in modo da inserire per prima la ppec rispetto alla pec
		/// </summary>
		public List<IndirizzoEmail> GetIndirizziEmail(Boolean sollecitoAutomatico = false)
		{
			return Destinatario.GetIndirizziEmail(sollecitoAutomatico);
		}

		/// <summary>
		/// Restituisce tutti i numeri di telefono mobile. 
		/// Provvede anche a recuperare quelli delle persone di riferimento dell'azienda
		/// </summary>
		public List<String> GetMobilePhones(Boolean sollecitoAutomatico = false)
		{
			// The sollecitoAutomatico argument is accepted for the interface but not passed on.
			return Destinatario.GetMobilePhones();
		}

		/// <summary>
		/// Restituisce tutti i numeri di Fax. 
		/// Provvede anche a recuperare quelli delle persone di riferimento dell'azienda
		/// </summary>
		public List<String> GetFaxList()
		{
			return Destinatario.GetFaxList();
		}

		/// <summary>
		/// Restituisce un elenco di indirizzi email, ordinati in modo da inserire per prima la ppec rispetto alla pec.
		/// Tiene conto del filtro sui tipi indirizzo.
		/// </summary>
		public List<IndirizzoEmail> GetIndirizziEmail(List<TipoContatto> tipiEmail)
		{
			return Destinatario.GetIndirizziEmail(tipiEmail);
		}

		/// <summary>
		/// Restituisce tutti i Contatti del soggetto associato all'oggetto destinatario. Può servire a capire
		/// chi è il possessore di un specifico numero di telefono oppure di una determinata email.
		/// </summary>
		public List<ContattoGenerico> GetContatti(List<TipoContatto> tipiEmail = null)
		{
			return Destinatario.GetContatti(tipiEmail);
		}

		/// <summary>
		/// Restituisce il numero di telefono mobile principale
		/// </summary>
		public String GetMobilePhone()
		{
			return Destinatario.GetMobilePhone();
		}

		public string GetFiscalCode()
		{
			return Destinatario.CodiceFiscale;
		}


        /// <summary>
        /// Restituisce l'indirizzo per la corrispondenza del destinatario
        /// </summary>
        public Indirizzo IndirizzoPerCorrispondenza
        {
            get { return Destinatario.IndirizzoPerCorrispondenza; }
        }

        /// <summary>
        /// Restituisce la modalità comunicazioni per la corrispondenza del destinatario
        /// </summary>
        public ModalitaComunicazioni ModalitaComunicazioni
		{
			get { return Destinatario.ModalitaComunicazioni; }
		}

		public string TipoRiferimentoPostalizzazione => "SOGGETTO";

        /// <summary>
        /// Uses the Guid of the Soggetto as the postal reference, paired with the "SOGGETTO" type
        /// above.
        /// </summary>
        public string RiferimentoPostalizzazione => $"{Id}";

        public void CompilaRiferimentiPostalizzazione(InfoArchiviazione datiArchiviazione)
        {
            datiArchiviazione.Soggetto = Destinatario;
        }

        public bool ApriSchedaAnagrafica()
        {
            // Opens a modal edit form; returns true only when the dialog is confirmed with OK.
            return new SoggettoEditDialog(Destinatario).ShowDialog() == System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Restituisce i destinatari aggiuntivi collegati al destinatario corrente salvato nella proprietà Destinatario
        /// </summary>
        public List<IDestinatarioReport> DestiantariAggiuntivi
        {
            get
            {
                // A new wrapper is built on each read, each marked as additional recipient and
                // with its own empty caches.
                return Destinatario.DestinatariAggiuntivi.Select(x => new SoggettoDestinatarioReport(x.Destinazione) { IsDestinatarioAggiuntivo = true }).Cast<IDestinatarioReport>().ToList();
            }
        }
        public IIndirizzoEtichetta GetIndirizzoEtichetta(UnitOfWork uow)
        {
            // Loads the Soggetto from the given unit of work rather than returning the current
            // Destinatario instance.
            return uow.GetObjectByKey<Soggetto>(Destinatario.Id);
        }

        public List<IndirizzoEmail> GetIndirizziEmailForAvvisi()
        {
            // Only contacts flagged for deadlines are considered.
            var contatti = Destinatario.Contatti.Where(x => x.Scadenze).Cast<IContatto>().ToList();
            if (contatti.Any(x => x.Tipologia == TipoContatto.Email || x.Tipologia == TipoContatto.EmailPec))
            {
                // PEC contacts map to the Pec address type, plain e-mail to Site; other contact
                // types are dropped.
                return contatti.Where(x => x.Tipologia == TipoContatto.Email || x.Tipologia == TipoContatto.EmailPec).Select(x => new IndirizzoEmail(x.Riferimento, x.Tipologia == TipoContatto.EmailPec ? TipoIndirizzoEmail.Pec : TipoIndirizzoEmail.Normale)).ToList();
            }
            // Returns an empty list rather than null when no deadline contact has an e-mail.
            return new List<IndirizzoEmail>();
        }

        #endregion

        public IDestinatarioComunicazione DestinatarioComunicazione { get => Destinatario; }
    }
}
