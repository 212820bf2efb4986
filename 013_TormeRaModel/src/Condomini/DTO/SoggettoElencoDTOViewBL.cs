/*
 * Turns a subject list row into a view model and derives display values from its copied fields:
 * address lines, a contact summary, an active flag and notification and email status enums. The
 * constructor copies every field from SoggettoElencoQueryView. The computed properties then read
 * only those fields, plus Contatti and SoggettiOrigine, which the constructor leaves unset for
 * callers to fill. ContattiGriglia parses text packed with the separators defined in
 * SoggettoElencoViewUtils.
 */
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TormeRa.Common.Extensions;

namespace TormeRa.Model.Condomini.DTO
{
    public class SoggettoElencoDTOViewBL : SoggettoElencoView
    {
        public SoggettoElencoDTOViewBL()
        {

        }

        public SoggettoElencoDTOViewBL(SoggettoElencoQueryView item)
        {
            Id = item.Id;
            Denominazione = item.Denominazione;
            Titolo = item.Titolo;
            Presso = item.Presso;
            Tipo = item.Tipo;
            ContrattoAttivo = item.ContrattoAttivo;
            EsoneroRitenuta = item.EsoneroRitenuta;
            CodiceFiscale = item.CodiceFiscale;
            PartitaIva = item.PartitaIva;
            Nome = item.Nome;
            Cognome = item.Cognome;
            DataNascita = item.DataNascita;
            CodiceDestinatarioSDI = item.CodiceDestinatarioSDI;
            Pec = item.Pec;
            Username = item.Username;

            Nazione = item.Nazione;
            IndirizzoVia = item.IndirizzoVia;
            IndirizzoCap = item.IndirizzoCap;
            IndirizzoComune = item.IndirizzoComune;
            IndirizzoCivico = item.IndirizzoCivico;
            IndirizzoNazione = item.IndirizzoNazione;
            IndirizzoSiglaProvincia = item.IndirizzoSiglaProvincia;
            IndirizzoInterno = item.IndirizzoInterno;
            IndirizzoLocalita = item.IndirizzoLocalita;
            
            IndirizzoCorrispondenzaVia = item.IndirizzoCorrispondenzaVia;
            IndirizzoCorrispondenzaCap = item.IndirizzoCorrispondenzaCap;
            IndirizzoCorrispondenzaComune = item.IndirizzoCorrispondenzaComune;
            IndirizzoCorrispondenzaCivico = item.IndirizzoCorrispondenzaCivico;
            IndirizzoCorrispondenzaNazione = item.IndirizzoCorrispondenzaNazione;
            IndirizzoCorrispondenzaSiglaProvincia = item.IndirizzoCorrispondenzaSiglaProvincia;
            IndirizzoCorrispondenzaInterno = item.IndirizzoCorrispondenzaInterno;
            IndirizzoCorrispondenzaLocalita = item.IndirizzoCorrispondenzaLocalita;
            UsaIndirizzoCorrispondenza = item.UsaIndirizzoCorrispondenza;

            WebLastAccessTime = item.WebLastAccessTime;
            WebAccessCount = item.WebAccessCount;
            LastMyRaldaVikLogin = item.LastMyRaldaVikLogin;
            MyRaldaVikPushEnabled = item.MyRaldaVikPushEnabled;
            MyRaldaVikLoginNumber = item.MyRaldaVikLoginNumber;
            SollecitoAutomatico = item.SollecitoAutomatico;
            ContattiGrigliaStuffed = item.ContattiGrigliaStuffed;
            // Casts the stored numeric value to the enum, keeping null when the source has no
            // value.
            ModalitaComunicazioni = item.ModalitaComunicazioni.HasValue ? (ModalitaComunicazioni)item.ModalitaComunicazioni.Value : (ModalitaComunicazioni?)null;
            WebEnabled = item.WebEnabled;
            WebUsername = item.WebUsername;
            Note = item.Note;

            NumeroContattiEmailStatoAvvisi = item.NumeroContattiEmailStatoAvvisi;
            NumeroContattiPecStatoAvvisi = item.NumeroContattiPecStatoAvvisi;
            NumeroContattiSmsStatoAvvisi = item.NumeroContattiSmsStatoAvvisi;
            NumeroContattiEmail = item.NumeroContattiEmail;
            NumeroContattiPec = item.NumeroContattiPec;
            NumeroContattiSolleciti = item.NumeroContattiSolleciti;

            ColConsigliere = item.ColConsigliere;
            StudioDenominazione = item.StudioDenominazione;
            FiltroSoggettiAttiviAdOggi = item.FiltroSoggettiAttiviAdOggi;
            FiltroSoggettiAttiviAdOggiNotifica = item.FiltroSoggettiAttiviAdOggiNotifica;
            FiltroSoggettiOrigineAttiviAdOggi = item.FiltroSoggettiOrigineAttiviAdOggi;
        }

        /// <summary>
        /// Null parts concatenate as empty text. For example, Via "Via Roma", Civico "5", no
        /// Interno or Localita, Cap "20100", Comune "Milano" and SiglaProvincia "MI" give "Via
        /// Roma, 5 , 20100 Milano (MI)". The ", " separator after the street part is always added.
        /// </summary>
        public string IndirizzoDescrizione
        {
            get
            {
                string stringaBase = ", ";
                string returnValue = IndirizzoVia;

                if (!string.IsNullOrWhiteSpace(IndirizzoCivico))
                {
                    returnValue = returnValue + ", " + IndirizzoCivico + " ";
                }
                if (!string.IsNullOrWhiteSpace(IndirizzoInterno))
                {
                    returnValue = returnValue + " (int. " + IndirizzoInterno + ") ";
                }
                returnValue += stringaBase;
                // Localita is shown only when it differs from Comune, ignoring case, so "milano"
                // against "Milano" is not repeated.
                if (!string.IsNullOrEmpty(IndirizzoLocalita) && string.Compare(IndirizzoLocalita, IndirizzoComune, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    returnValue = returnValue + IndirizzoLocalita + stringaBase;
                }

                returnValue = returnValue + IndirizzoCap + " " + IndirizzoComune + " (" + IndirizzoSiglaProvincia + ")";

                if (!string.IsNullOrEmpty(IndirizzoNazione))
                {
                    returnValue = returnValue + stringaBase + IndirizzoNazione;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Builds the correspondence address with the same layout as IndirizzoDescrizione. It falls
        /// back to the main address when the correspondence address is not in use or has no letters
        /// in it.
        /// </summary>
        public string IndirizzoCorrispondenzaDescrizioneCalcolato
        {
            get
            {
                string returnValue = "";
                if (UsaIndirizzoCorrispondenza)
                {
                    string stringaBase = ", ";
                    returnValue = IndirizzoCorrispondenzaVia;
                    if (!string.IsNullOrWhiteSpace(IndirizzoCorrispondenzaCivico))
                    {
                        returnValue = returnValue + ", " + IndirizzoCorrispondenzaCivico + " ";
                    }
                    if (!string.IsNullOrWhiteSpace(IndirizzoCorrispondenzaInterno))
                    {
                        returnValue = returnValue + " (int. " + IndirizzoCorrispondenzaInterno + ") ";
                    }
                    returnValue += stringaBase;
                    if (!string.IsNullOrEmpty(IndirizzoCorrispondenzaLocalita) && string.Compare(IndirizzoCorrispondenzaLocalita, IndirizzoCorrispondenzaComune, StringComparison.InvariantCultureIgnoreCase) != 0)
                    {
                        returnValue = returnValue + IndirizzoCorrispondenzaLocalita + stringaBase;
                    }

                    returnValue = returnValue + IndirizzoCorrispondenzaCap + " " + IndirizzoCorrispondenzaComune + " (" + IndirizzoCorrispondenzaSiglaProvincia + ")";

                    if (!string.IsNullOrEmpty(IndirizzoCorrispondenzaNazione))
                    {
                        returnValue = returnValue + stringaBase + IndirizzoCorrispondenzaNazione;
                    }
                }

                // If every correspondence field is blank, the build leaves only punctuation such
                // as ",  ()". If UsaIndirizzoCorrispondenza is false, the text stays empty. Either
                // way no letter matches, and the main address is returned instead.
                if (!Regex.IsMatch(returnValue, "[a-zA-Z]"))
                {
                    return IndirizzoDescrizione;
                }
                return returnValue;
            }
        }

        /// <summary>
        /// ContattiGrigliaStuffed is split into entries by contactsTypeSeparator. Each entry is
        /// split again by contactsRowSeparator into a type name and a reference. The contacts are
        /// then sorted by type and shown one per line as "short description: reference".
        /// </summary>
        public string ContattiGriglia
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ContattiGrigliaStuffed))
                {
                    return string.Empty;
                }

                var arrayContatti = ContattiGrigliaStuffed.Split(new string[] { SoggettoElencoViewUtils.contactsTypeSeparator }, StringSplitOptions.RemoveEmptyEntries)
                        .Where(x => !string.IsNullOrWhiteSpace(x));

                var listaContatti = new List<ContattoElencoModel>();

                foreach (string contatto in arrayContatti)
                {
                    var contattoArray = contatto.Split(new string[] { SoggettoElencoViewUtils.contactsRowSeparator }, StringSplitOptions.RemoveEmptyEntries);
                    var item = new ContattoElencoModel();
                    if (contattoArray.Any())
                    {
                        TipoContatto tipologia;
                        // If the first part does not parse as a TipoContatto, Tipologia keeps its
                        // default value. If there is no second part, Riferimento stays unset and
                        // the line ends after the colon.
                        if (Enum.TryParse(contattoArray[0], out tipologia))
                        {
                            item.Tipologia = tipologia;
                        }

                        if(contattoArray.Length > 1)
                        {
                            item.Riferimento = contattoArray[1];
                        }
                    }
                    
                    listaContatti.Add(item);
                }

                // Text made only of separators or blank entries leaves the list empty, which joins
                // to an empty string.
                return string.Join(Environment.NewLine, listaContatti.OrderBy(x => x.Tipologia).Select(c => $"{c.Tipologia.GetDescrizioneBreve()}: {c.Riferimento}"));
            }
        }

        /// <summary>
        /// The constructor does not fill this list; ContattiPerComunicazioni treats null as having
        /// no contacts.
        /// </summary>
        public List<ContattoSoggetto> Contatti { get; set; }

        public List<SoggettoCollegato> SoggettiOrigine { get; set; }

        /// <summary>
        /// A virtual subject that is not active today takes the active flag of its origin subjects.
        /// Every other subject uses its own flag.
        /// </summary>
        public bool IsSoggettoAttivo()
        {
            if(!FiltroSoggettiAttiviAdOggi && Tipo == TipoSoggetto.Virtuale)
            {
                return FiltroSoggettiOrigineAttiviAdOggi;
            }

            return FiltroSoggettiAttiviAdOggi;
        }

        public bool NoteCompilate { get { return !string.IsNullOrWhiteSpace(Note); } }
        public bool CodiceFiscaleCompilato { get { return !string.IsNullOrEmpty(CodiceFiscale); } }
        public bool PartitaIvaCompilata { get { return !string.IsNullOrEmpty(PartitaIva); } }

        /// <summary>
        /// Turns the consigliere count into a flag: 0 gives false, and 1 or more gives true.
        /// </summary>
        public bool colConsigliere { get { return ColConsigliere > 0; } }

        public bool SollecitiAbilitati { get { return NumeroContattiSolleciti > 0; } }

        public List<IContatto> ContattiPerComunicazioni
        {
            get
            {
                // Keeps the contacts marked for communications. When the subject has
                // SollecitoAutomatico set, only contacts that are also marked SollecitoAutomatico
                // are kept. A new list is returned on each read, and it is empty when Contatti is
                // null or nothing matches.
                if (Contatti != null && Contatti.Any(x => x.UtilizzaPerComunicazioni && (!SollecitoAutomatico || (SollecitoAutomatico && x.SollecitoAutomatico))))
                {
                    return Contatti.Where(x => x.UtilizzaPerComunicazioni && (!SollecitoAutomatico || (SollecitoAutomatico && x.SollecitoAutomatico))).Cast<IContatto>().ToList();
                }
                return new List<IContatto>();
            }
        }

        /// <summary>
        /// Combinations are checked from widest to narrowest, so the first match wins. For example,
        /// email 2, PEC 0 and SMS 1 fail the three-way and email-plus-PEC tests and return
        /// EmailESms.
        /// </summary>
        public StatoAvvisi StatoAvvisi
        {
            get
            {
                if (NumeroContattiEmailStatoAvvisi == 0 && NumeroContattiPecStatoAvvisi == 0 && NumeroContattiSmsStatoAvvisi == 0)
                {
                    return StatoAvvisi.Nessuno;
                }
                else if (NumeroContattiEmailStatoAvvisi > 0 && NumeroContattiPecStatoAvvisi > 0 && NumeroContattiSmsStatoAvvisi > 0)
                {
                    return StatoAvvisi.EmailEPecESms;
                }
                else if (NumeroContattiEmailStatoAvvisi > 0 && NumeroContattiPecStatoAvvisi > 0)
                {
                    return StatoAvvisi.EmailEPec;
                }
                else if (NumeroContattiEmailStatoAvvisi > 0 && NumeroContattiSmsStatoAvvisi > 0)
                {
                    return StatoAvvisi.EmailESms;
                }
                else if (NumeroContattiPecStatoAvvisi > 0 && NumeroContattiSmsStatoAvvisi > 0)
                {
                    return StatoAvvisi.PecESms;
                }
                else if (NumeroContattiPecStatoAvvisi > 0)
                {
                    return StatoAvvisi.Pec;
                }
                else if (NumeroContattiEmailStatoAvvisi > 0)
                {
                    return StatoAvvisi.Email;
                }
                else if (NumeroContattiSmsStatoAvvisi > 0)
                {
                    return StatoAvvisi.Sms;
                }

                return StatoAvvisi.Nessuno;
            }
        }


        /// <summary>
        /// Both counts are checked before either alone. For example, email 0 and PEC 3 return Pec,
        /// while email 1 and PEC 3 return EmailEPec.
        /// </summary>
        public StatoEmail StatoEmail
        {
            get
            {
                if (NumeroContattiEmail == 0 && NumeroContattiPec == 0)
                {
                    return StatoEmail.Nessuno;
                }
                else if (NumeroContattiEmail > 0 && NumeroContattiPec > 0)
                {
                    return StatoEmail.EmailEPec;
                }
                else if (NumeroContattiPec > 0)
                {
                    return StatoEmail.Pec;
                }
                else if (NumeroContattiEmail > 0)
                {
                    return StatoEmail.Email;
                }

                return StatoEmail.Nessuno;
            }
        }
    }
}
