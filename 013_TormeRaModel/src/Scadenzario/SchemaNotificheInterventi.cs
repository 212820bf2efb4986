/*
 * Defines the persistent notification scheme for intervention actions: one record per
 * TipoAzioneIntervento, holding a flag and a text field for each recipient role.
 * InizializzaSchemiNotifiche leaves at most one record per action and makes sure each of ten
 * listed actions has one, deleting duplicated actions and creating absent ones with default flags
 * inside the given UnitOfWork. Nothing in the method commits, so the caller's CommitChanges is
 * what saves both the deletions and the new records. Property setters use SetPropertyValue, so XPO
 * tracks every change.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Studi;
using DevExpress.Data.Filtering;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Scadenzario
{
    [Validator(typeof(SchemaNotificheInterventiValidator))]
    public class SchemaNotificheInterventi : TrackedEntity<Guid>
    {
        #region Utils

        /// <summary>
        /// Running it again on a table already set up changes nothing, since no group has
        /// duplicates and every listed action is present.
        /// </summary>
        public static void InizializzaSchemiNotifiche(UnitOfWork uow)
        {
            var schemi = uow.Query<SchemaNotificheInterventi>().ToList();
            // Groups the loaded schemes by TipoAzione, and a group with two or more members marks
            // that action as duplicated. For example, two Chiusura records form one group with a
            // count of 2.
            var schemiDoppi = schemi.GroupBy(x => x.TipoAzione).Select(xG=> new { Key = xG.Key, Schemi = xG.ToList() }).ToList();
            if (schemiDoppi.Any(x => x.Schemi.Count > 1))
            {
                // cancello eventuali doppioni
                foreach (var schema in schemiDoppi.Where(x => x.Schemi.Count > 1).SelectMany(x => x.Schemi))
                {
                    // Every member of a duplicated group is deleted, not just the extras. Each is
                    // also removed from the in-memory list, so the checks below see the action as
                    // absent and recreate it with default flags and no texts.
                    schemi.Remove(schema);
                    // Delete only marks the object in the unit of work, and the row disappears
                    // when the unit of work is committed.
                    uow.Delete(schema);
                }
            }

            // Each check below creates a scheme only when no remaining record has that action. The
            // prefixes 01 to 10 in DescrizioneAzione make an alphabetical sort follow this order.
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.Inserimento))
            {
                // The local variable is never read: constructing the object with uow registers it
                // in the unit of work, so it is inserted on commit. Only the listed flags are
                // true, and every Testo field stays null.
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.Inserimento,
                    DescrizioneAzione = "01. Inserimento nuovo intervento",
                    SegnalanteNotifica = true,
                    ReferenteNotifica = true,
                    ManagerNotifica = true,
                };
            }

            // Together with Inserimento, rejecting and opening are the only defaults that turn on
            // SegnalanteNotifica. Referente and Manager are on in all ten defaults.
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.Rifiuta))
            {
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.Rifiuta,
                    DescrizioneAzione = "02. Rifiuta intervento",
                    SegnalanteNotifica = true,
                    ReferenteNotifica = true,
                    FornitoreNotifica = true,
                    GestoreNotifica = true,
                    ManagerNotifica = true,
                };
            }
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.Apertura))
            {
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.Apertura,
                    DescrizioneAzione = "03. Apri intervento",
                    SegnalanteNotifica = true,
                    ReferenteNotifica = true,
                    FornitoreNotifica = true,
                    GestoreNotifica = true,
                    ManagerNotifica = true,
                };
            }
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.AggiungiCommento))
            {
                // From here on Segnalante is off by default, and Referente, Fornitore, Gestore and
                // Manager form the base set of recipients.
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.AggiungiCommento,
                    DescrizioneAzione = "04. Aggiungi commento",
                    ReferenteNotifica = true,
                    FornitoreNotifica = true,
                    GestoreNotifica = true,
                    ManagerNotifica = true,
                };
            }
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.CambiaReferente))
            {
                // Each Cambia action adds the matching Precedente flag, which no other default
                // sets: PrecedenteReferente here, then PrecedenteFornitore and PrecedenteGestore
                // in the next two.
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.CambiaReferente,
                    DescrizioneAzione = "05. Cambia referente",
                    ReferenteNotifica = true,
                    PrecedenteReferenteNotifica = true,
                    FornitoreNotifica = true,
                    GestoreNotifica = true,
                    ManagerNotifica = true,
                };
            }
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.CambiaFornitore))
            {
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.CambiaFornitore,
                    DescrizioneAzione = "06. Cambia fornitore",
                    ReferenteNotifica = true,
                    FornitoreNotifica = true,
                    PrecedenteFornitoreNotifica = true,
                    GestoreNotifica = true,
                    ManagerNotifica = true,
                };
            }
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.CambiaOperatore))
            {
                // Changing the operator turns on PrecedenteGestoreNotifica, since the class has no
                // separate flag for an operator.
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.CambiaOperatore,
                    DescrizioneAzione = "07. Cambia operatore",
                    ReferenteNotifica = true,
                    FornitoreNotifica = true,
                    GestoreNotifica = true,
                    PrecedenteGestoreNotifica = true,
                    ManagerNotifica = true,
                };
            }
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.Chiusura))
            {
                // Chiusura, Modifica and AggiungiAllegato use exactly the base set of four
                // recipients.
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.Chiusura,
                    DescrizioneAzione = "08. Chiusura intervento",
                    ReferenteNotifica = true,
                    FornitoreNotifica = true,
                    GestoreNotifica = true,
                    ManagerNotifica = true,
                };
            }
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.Modifica))
            {
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.Modifica,
                    DescrizioneAzione = "09. Modifica intervento",
                    ReferenteNotifica = true,
                    FornitoreNotifica = true,
                    GestoreNotifica = true,
                    ManagerNotifica = true,
                };
            }
            if (schemi.All(x => x.TipoAzione != TipoAzioneIntervento.AggiungiAllegato))
            {
                var schema = new SchemaNotificheInterventi(uow)
                {
                    TipoAzione = TipoAzioneIntervento.AggiungiAllegato,
                    DescrizioneAzione = "10. Aggiunta allegato",
                    ReferenteNotifica = true,
                    FornitoreNotifica = true,
                    GestoreNotifica = true,
                    ManagerNotifica = true,
                };
            }
        }

        #endregion

        #region Constructors

        public SchemaNotificheInterventi() : base() { }

        public SchemaNotificheInterventi(Session session)
            : base(session) { }

        #endregion

        #region Fields

        /// <summary>
        /// Serves as the key of a scheme: InizializzaSchemiNotifiche treats records with equal
        /// values as duplicates. This property declares no unique index, so uniqueness depends on
        /// that method.
        /// </summary>
        private TipoAzioneIntervento _tipoAzione;

        [DisplayName("TipoAzione")]
        public TipoAzioneIntervento TipoAzione { get => _tipoAzione; set => SetPropertyValue(nameof(TipoAzione), ref _tipoAzione, value); }

        private string _descrizioneAzione;

        /// <summary>
        /// Limited to 400 characters, and the default descriptions are well under that limit.
        /// </summary>
        [Size(400)]
        [DisplayName("DescrizioneAzione")]
        public string DescrizioneAzione { get => _descrizioneAzione; set => SetPropertyValue(nameof(DescrizioneAzione), ref _descrizioneAzione, value); }

        /// <summary>
        /// Fields come in independent pairs of a recipient flag and its Testo, so a Testo can be
        /// filled while its flag is false.
        /// </summary>
        private bool _segnalanteNotifica;

        [DisplayName("SegnalanteNotifica")]
        public bool SegnalanteNotifica { get => _segnalanteNotifica; set => SetPropertyValue(nameof(SegnalanteNotifica), ref _segnalanteNotifica, value); }

        private string _segnalanteTesto;

        /// <summary>
        /// SizeAttribute.Unlimited maps the text to an unbounded column instead of XPO's default
        /// string length of 100.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("SegnalanteTesto")]
        public string SegnalanteTesto { get => _segnalanteTesto; set => SetPropertyValue(nameof(SegnalanteTesto), ref _segnalanteTesto, value); }

        private bool _referenteNotifica;

        [DisplayName("ReferenteNotifica")]
        public bool ReferenteNotifica { get => _referenteNotifica; set => SetPropertyValue(nameof(ReferenteNotifica), ref _referenteNotifica, value); }

        private string _referenteTesto;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("ReferenteTesto")]
        public string ReferenteTesto { get => _referenteTesto; set => SetPropertyValue(nameof(ReferenteTesto), ref _referenteTesto, value); }

        private bool _gestoreNotifica;

        [DisplayName("GestoreNotifica")]
        public bool GestoreNotifica { get => _gestoreNotifica; set => SetPropertyValue(nameof(GestoreNotifica), ref _gestoreNotifica, value); }

        private string _gestoreTesto;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("GestoreTesto")]
        public string GestoreTesto { get => _gestoreTesto; set => SetPropertyValue(nameof(GestoreTesto), ref _gestoreTesto, value); }

        private bool _fornitoreNotifica;

        [DisplayName("FornitoreNotifica")]
        public bool FornitoreNotifica { get => _fornitoreNotifica; set => SetPropertyValue(nameof(FornitoreNotifica), ref _fornitoreNotifica, value); }

        private string _fornitoreTesto;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("FornitoreTesto")]
        public string FornitoreTesto { get => _fornitoreTesto; set => SetPropertyValue(nameof(FornitoreTesto), ref _fornitoreTesto, value); }

        /// <summary>
        /// The three Precedente pairs are set true by default only for CambiaReferente,
        /// CambiaFornitore and CambiaOperatore respectively.
        /// </summary>
        private bool _precedenteReferenteNotifica;

        [DisplayName("PrecedenteReferenteNotifica")]
        public bool PrecedenteReferenteNotifica { get => _precedenteReferenteNotifica; set => SetPropertyValue(nameof(PrecedenteReferenteNotifica), ref _precedenteReferenteNotifica, value); }

        private string _precedenteReferenteTesto;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("PrecedenteReferenteTesto")]
        public string PrecedenteReferenteTesto { get => _precedenteReferenteTesto; set => SetPropertyValue(nameof(PrecedenteReferenteTesto), ref _precedenteReferenteTesto, value); }

        private bool _precedenteGestoreNotifica;

        [DisplayName("PrecedenteGestoreNotifica")]
        public bool PrecedenteGestoreNotifica { get => _precedenteGestoreNotifica; set => SetPropertyValue(nameof(PrecedenteGestoreNotifica), ref _precedenteGestoreNotifica, value); }

        private string _precedenteGestoreTesto;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("PrecedenteGestoreTesto")]
        public string PrecedenteGestoreTesto { get => _precedenteGestoreTesto; set => SetPropertyValue(nameof(PrecedenteGestoreTesto), ref _precedenteGestoreTesto, value); }

        private bool _precedenteFornitoreNotifica;

        [DisplayName("PrecedenteFornitoreNotifica")]
        public bool PrecedenteFornitoreNotifica { get => _precedenteFornitoreNotifica; set => SetPropertyValue(nameof(PrecedenteFornitoreNotifica), ref _precedenteFornitoreNotifica, value); }

        private string _precedenteFornitoreTesto;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("PrecedenteFornitoreTesto")]
        public string PrecedenteFornitoreTesto { get => _precedenteFornitoreTesto; set => SetPropertyValue(nameof(PrecedenteFornitoreTesto), ref _precedenteFornitoreTesto, value); }

        /// <summary>
        /// Besides Referente, Manager is the only role that every default scheme notifies.
        /// </summary>
        private bool _managerNotifica;

        [DisplayName("ManagerNotifica")]
        public bool ManagerNotifica { get => _managerNotifica; set => SetPropertyValue(nameof(ManagerNotifica), ref _managerNotifica, value); }

        private string _managerTesto;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("ManagerTesto")]
        public string ManagerTesto { get => _managerTesto; set => SetPropertyValue(nameof(ManagerTesto), ref _managerTesto, value); }

        /// <summary>
        /// No default scheme sets this flag, so it stays false until someone changes it.
        /// </summary>
        private bool _emailAggiuntiveNotifica;

        [DisplayName("EmailAggiuntiveNotifica")]
        public bool EmailAggiuntiveNotifica { get => _emailAggiuntiveNotifica; set => SetPropertyValue(nameof(EmailAggiuntiveNotifica), ref _emailAggiuntiveNotifica, value); }

        private string _emailAggiuntiveTesto;

        [Size(SizeAttribute.Unlimited)]
        [DisplayName("EmailAggiuntiveTesto")]
        public string EmailAggiuntiveTesto { get => _emailAggiuntiveTesto; set => SetPropertyValue(nameof(EmailAggiuntiveTesto), ref _emailAggiuntiveTesto, value); }

        #endregion
    }
}
