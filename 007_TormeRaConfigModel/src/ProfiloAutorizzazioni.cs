/*
 * Persisted authorization profile: a described set of claims, plus back-references to the users
 * and the user and group installation authorizations that use it. Claims is aggregated, so each
 * ProfiloAutorizzazioniClaim belongs to one profile. InizializzaAutorizzazione adds a claim at
 * level Nessuno only when the profile has none with that id, so calling it again for the same
 * claim does nothing. The validator requires a non-empty Descrizione.
 */
using TormeRa.Common.Interfaces;
using DevExpress.Xpo;
using System;
using System.Linq;
using System.ComponentModel;
using TormeRa.Common.Extensions;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;

namespace TormeRa.ConfigModel
{
    public class ProfiloAutorizzazioniValidator : FluentValidation.AbstractValidator<ProfiloAutorizzazioni>
    {

        public ProfiloAutorizzazioniValidator()
        {

            RuleFor(x => x.Descrizione).NotEmpty();
        }


    }



    [FluentValidation.Attributes.ValidatorAttribute(typeof(ProfiloAutorizzazioniValidator))]
    public class ProfiloAutorizzazioni : TormeRa.Common.Entity<System.Guid>
 {








    private  string _descrizione;
    [DevExpress.Xpo.Size(200)]
    [System.ComponentModel.DisplayName(@"Descrizione")]
    public  string Descrizione
    {
        get
        {
            return _descrizione;
        }
        set
        {
            SetPropertyValue(@"Descrizione", ref _descrizione, value);
        }
    }

    /// <summary>
    /// Aggregated, so the claims are saved and deleted together with the profile.
    /// </summary>
    [DevExpress.Xpo.Aggregated]
    [DevExpress.Xpo.Association(@"ProfiloAutorizzazioni-ProfiloAutorizzazioniClaim")]
    public DevExpress.Xpo.XPCollection<TormeRa.ConfigModel.ProfiloAutorizzazioniClaim> Claims
    {
        get
        {
            return GetCollection<TormeRa.ConfigModel.ProfiloAutorizzazioniClaim>(@"Claims");
        }
    }

    /// <summary>
    /// This collection and the two below are not aggregated, so the users and authorizations that
    /// refer to the profile are not deleted with it.
    /// </summary>
    [DevExpress.Xpo.Association(@"ProfiloAutorizzazioni-Utente")]
    public DevExpress.Xpo.XPCollection<TormeRa.ConfigModel.Utente> Utenti
    {
        get
        {
            return GetCollection<TormeRa.ConfigModel.Utente>(@"Utenti");
        }
    }

    [DevExpress.Xpo.Association(@"ProfiloAutorizzazioni-AutorizzazioneUtenteInstallazione")]
    public DevExpress.Xpo.XPCollection<TormeRa.ConfigModel.AutorizzazioneUtenteInstallazione> InstallazioniUtenti
    {
        get
        {
            return GetCollection<TormeRa.ConfigModel.AutorizzazioneUtenteInstallazione>(@"InstallazioniUtenti");
        }
    }

    [DevExpress.Xpo.Association(@"ProfiloAutorizzazioni-AutorizzazioneGruppoInstallazione")]
    public DevExpress.Xpo.XPCollection<TormeRa.ConfigModel.AutorizzazioneGruppoInstallazione> InstallazioniGruppi
    {
        get
        {
            return GetCollection<TormeRa.ConfigModel.AutorizzazioneGruppoInstallazione>(@"InstallazioniGruppi");
        }
    }




        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public ProfiloAutorizzazioni() : base() 
     {
     }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="session"> Session used for one unit of work with the database. </param>
        public ProfiloAutorizzazioni(DevExpress.Xpo.Session session):base(session) 
     {
     }

        #region Extensions by helpers
        /// <summary>
        /// Inizializza un autorizzazione come negata
        /// </summary>
        public void InizializzaAutorizzazione(String claimId )
        {
            // Matching uses exact, case-sensitive string equality on ClaimId. It runs over the
            // in-memory collection, so claims added earlier in the same session are found even
            // before they are saved.
            var ex = Claims.FirstOrDefault(a => a.ClaimId == claimId);
            // If a claim already exists, its current Livello is left as it is, so this call never
            // lowers an existing level.
            if (ex == null)
            { 
                // Created in the profile's own Session, so it is committed in the same unit of
                // work as the profile.
                var nuovoClaim = new ProfiloAutorizzazioniClaim(Session)
                {
                    ClaimId = claimId
                    ,Livello = ClaimLevel.Nessuno
                };
                // Profilo is set explicitly because ProfiloAutorizzazioniClaimValidator requires
                // it to be non-null.
                nuovoClaim.Profilo = this;
                Claims.Add(nuovoClaim);

            }
        }
        #endregion

    }



}
