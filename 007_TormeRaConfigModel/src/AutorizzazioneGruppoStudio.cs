using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using System;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.ConfigModel.Configurations;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// Link row between a Gruppo and a StudioConfig.
    /// </summary>
    public class AutorizzazioneGruppoStudio : TormeRa.Common.Entity<System.Guid>
 {

    private TormeRa.ConfigModel.Gruppo _gruppo;
    /// <summary>
    /// Must match the association name on Gruppo.StudiAbiltiati.
    /// </summary>
    [DevExpress.Xpo.Association(@"Gruppo-AutorizzazioneGruppoStudio")]
    public TormeRa.ConfigModel.Gruppo Gruppo
    {
        get
        {
            return _gruppo;
        }
        set
        {
            SetPropertyValue(@"Gruppo", ref _gruppo, value);
        }
    }

    private StudioConfig _studio;
    /// <summary>
    /// The other end is expected on StudioConfig under the same association name
    /// "StudioConfig-AutorizzazioneGruppoStudio".
    /// </summary>
    [DevExpress.Xpo.Association(@"StudioConfig-AutorizzazioneGruppoStudio")]
    public StudioConfig Studio
    {
        get
        {
            return _studio;
        }
        set
        {
            SetPropertyValue(@"Studio", ref _studio, value);
        }
    }




        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public AutorizzazioneGruppoStudio() : base() 
     {
     }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="session"> Session used for one unit of work with the database. </param>
        public AutorizzazioneGruppoStudio(DevExpress.Xpo.Session session):base(session) 
     {
     }
    }



}
