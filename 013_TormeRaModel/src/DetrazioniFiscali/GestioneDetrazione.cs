/*
 * Persistent XPO entity joining a PraticaDetrazioneFiscale to a Gestione and recording the
 * UtilizzoVersamentiDetrazione choice for that pair. Both references are many sides of
 * associations, so setting them adds this record to the matching collections on the pratica and
 * the gestione.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Documenti;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using Conto = TormeRa.Model.Gestioni.PianoDeiConti.Conto;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;
using Gestione = TormeRa.Model.Gestioni.Gestione;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// The linked validator has no rules, so it never rejects an instance.
    /// </summary>
    [Validator(typeof(GestioneDetrazioneValidator))]
    public class GestioneDetrazione : TrackedEntity<Guid>
    {
        public GestioneDetrazione()
            : base()
        {
        }

        public GestioneDetrazione(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Setting this places the record in the pratica's side of the association.
        /// </summary>
        private PraticaDetrazioneFiscale _pratica;

        [Association("PraticaDetrazioneFiscale-GestioneDetrazione"), DisplayName(@"Pratica")]
        public PraticaDetrazioneFiscale Pratica
        {
            get { return _pratica; }
            set { SetPropertyValue("Pratica", ref _pratica, value); }
        }

        /// <summary>
        /// The Gestione alias points to TormeRa.Model.Gestioni.Gestione; setting it places this
        /// record in that gestione's association.
        /// </summary>
        private Gestione _gestione;

        [Association("Gestione-GestioneDetrazione"), DisplayName(@"Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue("Gestione", ref _gestione, value); }
        }

        /// <summary>
        /// Non-nullable enum, so an unset value is stored as the enum's default.
        /// </summary>
        private UtilizzoVersamentiDetrazione _utilizzoVersamenti;
        [System.ComponentModel.DisplayName("UtilizzoVersamenti")]
        public UtilizzoVersamentiDetrazione UtilizzoVersamenti
        {
            get { return _utilizzoVersamenti; }
            set { SetPropertyValue("UtilizzoVersamenti", ref _utilizzoVersamenti, value); }
        }
    }
    
    public class GestioneDetrazioneValidator : AbstractValidator<GestioneDetrazione>
    {
    }

   
}
