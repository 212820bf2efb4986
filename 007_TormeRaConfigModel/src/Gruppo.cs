/*
 * Defines a user group and its validator, which requires a non-empty Descrizione. The group owns
 * three aggregated collections of link records that tie it to users, installations and studios.
 * The association name on each collection must match the reference property on GruppoUtente,
 * AutorizzazioneGruppoInstallazione or AutorizzazioneGruppoStudio, or XPO cannot pair the two
 * ends.
 */
using DevExpress.Xpo;
using TormeRa.Common.Interfaces;
using FluentValidation;
using System;
using TormeRa.ConfigModel.Configurations;
using TormeRa.Common.Extensions;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;

namespace TormeRa.ConfigModel
{
    public class GruppoValidator : AbstractValidator<Gruppo>
    {

        public GruppoValidator()
        {

            // NotEmpty rejects null, empty and whitespace-only text, so a group without a real
            // description fails validation.
            RuleFor(x => x.Descrizione).NotEmpty();
        }


    }


    [FluentValidation.Attributes.ValidatorAttribute(typeof(GruppoValidator))]
    public class Gruppo : TormeRa.Common.Entity<System.Guid>, ILookupItem
 {








    private  string _descrizione;
    [DevExpress.Xpo.Size(200)]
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
    /// Aggregated makes the link records part of the group, so XPO deletes them together with it.
    /// Each entry is a GruppoUtente row, not the Utente itself.
    /// </summary>
    [DevExpress.Xpo.Aggregated]
    [DevExpress.Xpo.Association(@"Gruppo-GruppoUtente")]
    [DeleteOnRemove]
    public DevExpress.Xpo.XPCollection<TormeRa.ConfigModel.GruppoUtente> UtentiAssociati
    {
        get
        {
            return GetCollection<TormeRa.ConfigModel.GruppoUtente>(@"UtentiAssociati");
        }
    }

    [DevExpress.Xpo.Aggregated]
    [DevExpress.Xpo.Association(@"Gruppo-AutorizzazioneGruppoInstallazione")]
    [DeleteOnRemove]
    public DevExpress.Xpo.XPCollection<TormeRa.ConfigModel.AutorizzazioneGruppoInstallazione> InstallazioniAbilitate
    {
        get
        {
            return GetCollection<TormeRa.ConfigModel.AutorizzazioneGruppoInstallazione>(@"InstallazioniAbilitate");
        }
    }

    [DevExpress.Xpo.Aggregated]
    [DevExpress.Xpo.Association(@"Gruppo-AutorizzazioneGruppoStudio")]
    [DeleteOnRemove]
    public DevExpress.Xpo.XPCollection<TormeRa.ConfigModel.AutorizzazioneGruppoStudio> StudiAbiltiati
    {
        // The string given to GetCollection must repeat the property name exactly as it is
        // spelled, or XPO cannot find the member.
        get
        {
            return GetCollection<TormeRa.ConfigModel.AutorizzazioneGruppoStudio>(@"StudiAbiltiati");
        }
    }



    /// <summary>
    /// The lookup text is Descrizione, which the Size attribute above caps at 200 characters.
    /// </summary>
    public String DescrizioneLookup
    {
      get
      {
        return Descrizione;
      }
    }

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    public Gruppo() : 
     base() 
     {
     }

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    /// <param name="session"> Session used for one unit of work with the database. </param>
    public Gruppo(DevExpress.Xpo.Session session):base(session) 
     {
     }
  }



}
