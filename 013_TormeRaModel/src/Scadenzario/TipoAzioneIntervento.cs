/*
 * Kinds of action logged on an intervention, each with an upper-case Description label. Values are
 * explicit and do not follow declaration order. Every number from 0 to 27 is used exactly once, so
 * a new action must take 28 or higher to avoid clashing with a stored value.
 */
using System.ComponentModel;

namespace TormeRa.Model.Scadenzario {
    public enum TipoAzioneIntervento {
        [Description("INSERIMENTO INTERVENTO")]
        Inserimento=0,
        [Description("INTERVENTO RIFIUTATO")]
        Rifiuta =1,
        [Description("APERTURA INTERVENTO")]
        Apertura =2,
        /// <summary>
        /// Opening from the portal is declared next to Apertura but numbered 27, the highest value,
        /// after Accetta (26).
        /// </summary>
        [Description("APERTURA INTERVENTO DA PORTALE")]
        AperturaPortale =27,
        [Description("AGGIUNTA COMMENTO")]
        AggiungiCommento =3,
        [Description("CAMBIO REFERENTE INTERVENTO")]
        CambiaReferente =4,
        [Description("CAMBIO FORNITORE INTERVENTO")]
        CambiaFornitore =5,
        [Description("CAMBIO OPERATORE INTERVENTO")]
        CambiaOperatore =6,
        [Description("CHIUSURA INTERVENTO")]
        Chiusura =7,
        [Description("MODIFICA RICHIESTA INTERVENTO")]
        Modifica =8,
        [Description("AGGIUNTA ALLEGATO/I")]
        AggiungiAllegato =9,
        [Description("NUOVA RICHIESTA INTERVENTO")]
        NuovoIntervento =10,
        [Description("COMUNICAZIONE PERSONALE OPERATORE")]
        ComunicazionePersonaleOperatore =11,
        [Description("COMUNICAZIONE PERSONALE REFERENTE")]
        ComunicazionePersonaleReferente =12,
        [Description("COMUNICAZIONE PERSONALE FORNITORE")]
        ComunicazionePersonaleFornitore =13,
        [Description("MODIFICA COMMENTO")]
        ModificaCommento = 14,
        [Description("MODIFICA RICHIESTA E AGGIUNTA ALLEGATO/I")]
        ModificaEAggiuntaAllegato = 15,
        /// <summary>
        /// Value 16 logs a state change and closes the first block; values 17 to 19 follow for
        /// reminders and complaints.
        /// </summary>
        [Description("CAMBIO STATO INTERVENTO")]
        CambiaStatoIntervento = 16,


        [Description("AGGIUNTA SOLLECITO")]
        AggiungiSollecito = 17,
        [Description("AGGIUNTA RECLAMO")]
        AggiungiReclamo = 18,
        [Description("AGGIUNTO ALLEGATO RECLAMO")]
        AggiungiAllegatoReclamo = 19,
        /// <summary>
        /// Values 20 to 22 log a change of reporter, split by whether the new reporter is a
        /// subject, a supplier or an operator.
        /// </summary>
        [Description("CAMBIO SEGNALANTE SOGGETTO INTERVENTO")]
        CambiaSegnalanteSoggetto = 20,
        [Description("CAMBIO SEGNALANTE FORNITORE INTERVENTO")]
        CambiaSegnalanteFornitore = 21,
        [Description("CAMBIO SEGNALANTE OPERATORE INTERVENTO")]
        CambiaSegnalanteOperatore = 22,
        /// <summary>
        /// Values 23 to 25 are personal messages to the reporter, mirroring 11 to 13, which go to
        /// the operator, referent and supplier roles.
        /// </summary>
        [Description("COMUNICAZIONE PERSONALE SEGNALANTE OPERATORE")]
        ComunicazionePersonaleOperatoreSegnalante = 23,
        [Description("COMUNICAZIONE PERSONALE SEGNALANTE REFERENTE")]
        ComunicazionePersonaleSoggettoSegnalante = 24,
        [Description("COMUNICAZIONE PERSONALE SEGNALANTE FORNITORE")]
        ComunicazionePersonaleFornitoreSegnalante = 25,

        /// <summary>
        /// Acceptance takes 26, after the reporter messages, which makes it last in the code but
        /// not the highest value.
        /// </summary>
        [Description("INTERVENTO ACCETTATO")]
        Accetta = 26,
    }
}
