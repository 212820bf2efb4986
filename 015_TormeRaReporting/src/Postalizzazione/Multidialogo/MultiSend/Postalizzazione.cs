/*
 * Plain data classes describe a multisend postal request and its outcome, and the only logic is
 * building a display name. A Postalizzazione carries the notification email, a note, the billing
 * and sender records and a list of sends in ELENCO_INVII, while MultiSendCode, Success and
 * ResultMessage hold the result. Each send is a PostalizzazioneInvio subclass for post, email or
 * fax, or a PostalizzazioneSMS, and each carries its own DESTINATARI. A recipient extends the
 * shared registry record with channel flags, key/value codes, documents and per-channel address
 * lists.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.ImportExport.Import.Fatture.Multidialogo;

namespace TormeRa.Reporting.Postalizzazione.Multidialogo.MultiSend
{
    public class CheckCapResult
    {
        public PostalizzazioneDestinatario DESTINATARIO { get; set; }
    }

    public class MdMultiSendResponse
    {
        public string multisendcode { get; set; }
        public string status { get; set; }
    }

    public class Postalizzazione
    {
        public string EmailNotifiche { get; set; }
        public string Note { get; set; }
        public PostalizzazioneAnagrafica AnagraficaFatturazione { get; set; }
        /// <summary>
        /// The sender record starts as an empty instance, but AnagraficaFatturazione has no
        /// initializer and stays null until it is assigned.
        /// </summary>
        public PostalizzazioneAnagrafica AnagraficaMittente { get; set; } = new PostalizzazioneAnagrafica();
        /// <summary>
        /// The list has no setter and is created with the object, so callers add sends to it rather
        /// than replace it, and it is never null.
        /// </summary>
        public List<PostalizzazioneInvio> ELENCO_INVII { get; } = new List<PostalizzazioneInvio>();
        public string MultiSendCode { get; set; }
        public Boolean Success { get; set; }
        public string ResultMessage { get; set; }
    }

    public class PostalizzazioneAnagrafica
    {
        public string Cognome { get; set; }
        public string Nome { get; set; }
        public string RagioneSociale { get; set; }
        public string Presso { get; set; }
        /// <summary>
        /// The address starts as an empty instance, so a new record can have its fields set
        /// directly without first creating one.
        /// </summary>
        public PostalizzazioneIndirizzo Indirizzo { get; set; } = new PostalizzazioneIndirizzo();
        /// <summary>
        /// If RagioneSociale gives nothing after SafeTrim, the name falls back to surname and name
        /// joined by a space. C# concatenation treats a null Cognome or Nome as empty text, so
        /// Cognome "Rossi" with a null Nome gives "Rossi " before SafeTrim.
        /// </summary>
        public String GetDenominazione() => StringUtils.FirstNotNullNotEmpty(RagioneSociale.SafeTrim(), (Cognome + " " + Nome).SafeTrim());
        public string CodiceFiscale { get; set; }
        public string PartitaIva { get; set; }
        public string Iban { get; set; }
    }

    /// <summary>
    /// Each Invia flag matches a list below, such as InviaEmail with IndirizziEmail, and every list
    /// starts empty rather than null.
    /// </summary>
    public class PostalizzazioneDestinatario : PostalizzazioneAnagrafica
    {
        public List<PostalizzazioneRiferimento> CODICI_POSTALIZZAZIONE { get; set; } = new List<PostalizzazioneRiferimento>();
        public MdDeliveryType ModalitaConsegna { get; set; }
        public Boolean InviaPosta { get; set; }
        public Boolean InviaEmail { get; set; }
        public Boolean InviaPec { get; set; }
        public Boolean InviaPecMaster { get; set; }
        public Boolean InviaFax { get; set; }
        public Boolean InviaSMS { get; set; }
        public List<PostalizzazioneDocumento> DOCUMENTI { get; set; } = new List<PostalizzazioneDocumento>();
        public List<string> IndirizziEmail { get; set; } = new List<string>();
        public List<string> IndirizziPec { get; set; } = new List<string>();
        public List<string> NumeriFax { get; set; } = new List<string>();
        public List<string> NumeriSMS { get; set; } = new List<string>();
    }

    public class PostalizzazioneDocumento
    {
        public string NomeFile { get; set; }
        public string PercorsoFile { get; set; }
    }

    public class PostalizzazioneSMS : PostalizzazioneInvio
    {
        public string SMSFrom { get; set; }
        public string SMSCorpo { get; set; }
    }

    public class PostalizzazioneEmail : PostalizzazioneInvio
    {
        public string EmailFrom { get; set; }
        public string PecFrom { get; set; }
        public string EmailOggetto { get; set; }
        public string EmailCorpo { get; set; }
    }

    public class PostalizzazioneFax : PostalizzazioneInvio { }

    public class PostalizzazioneIndirizzo
    {
        public string Via { get; set; }
        public string Civico { get; set; }
        public string Interno { get; set; }
        public string Localita { get; set; }
        public string Comune { get; set; }
        public string Cap { get; set; }
        public string Pr { get; set; }
        public string Nazione { get; set; }
    }

    /// <summary>
    /// The base for all send kinds holds the recipient list, so the same recipient type is used for
    /// post, email, fax and SMS.
    /// </summary>
    public class PostalizzazioneInvio
    {
        public List<PostalizzazioneDestinatario> DESTINATARI { get; set; } = new List<PostalizzazioneDestinatario>();
    }

    public class PostalizzazionePosta : PostalizzazioneInvio
    {
        /// <summary>
        /// Printing defaults to MdPageMode.Fronte. The other settings take the language defaults:
        /// false, 0, null, or the enum's zero value for Colore.
        /// </summary>
        public MdPageMode Stampa { get; set; } = MdPageMode.Fronte;
        public int IdLogoBusta { get; set; }
        public Boolean OttimizzaAffrancatura { get; set; }
        public Boolean ServizioAccelera { get; set; }
        public Boolean Pinzatura { get; set; }
        public MdColorMode Colore { get; set; }
        public String MBoxDenominazione { get; set; }
        public String MBoxIndirizzo { get; set; }
        public String MBoxCap { get; set; }
        public String MBoxCitta { get; set; }
        public String MBoxProvincia { get; set; }
        public String MBoxTipoBusta { get; set; }
        public Boolean MBoxFoglioRiepilogativo { get; set; }
        public String MBoxOggettoFoglioRiepilogativo { get; set; }
        public Boolean PinzaturaGlobale { get; set; }
    }

    /// <summary>
    /// A single key/value pair; a recipient holds a list of these in CODICI_POSTALIZZAZIONE.
    /// </summary>
    public class PostalizzazioneRiferimento
    {
        public string Chiave { get; set; }
        public string Valore { get; set; }
    }
}
