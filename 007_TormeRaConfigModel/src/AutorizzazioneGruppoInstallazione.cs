/*
 * Links one Gruppo to one Installazione as a persisted XPO record, with an AllStudi flag and an
 * optional ProfiloAutorizzazioni. Each reference property is one end of a named XPO association.
 * Its name must match the collection on the other side: Gruppo.InstallazioniAbilitate,
 * Installazione.GruppiAbilitati and ProfiloAutorizzazioni.InstallazioniGruppi. This lets XPO show
 * the change on that side when the reference is set.
 */
using TormeRa.Common.Interfaces;
using DevExpress.Xpo;
using System;
using TormeRa.Common.Extensions;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;

namespace TormeRa.ConfigModel
{
    public class AutorizzazioneGruppoInstallazione : TormeRa.Common.Entity<System.Guid>
 {

    private Gruppo _gruppo;
    /// <summary>
    /// Setting or clearing this reference adds or removes the record in the group's
    /// InstallazioniAbilitate, because both ends share this association name.
    /// </summary>
    [DevExpress.Xpo.Association(@"Gruppo-AutorizzazioneGruppoInstallazione")]
    public Gruppo Gruppo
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

    private Installazione _installazione;
    [DevExpress.Xpo.Association(@"Installazione-AutorizzazioneGruppoInstallazione")]
    public Installazione Installazione
    {
        get
        {
            return _installazione;
        }
        set
        {
            SetPropertyValue(@"Installazione", ref _installazione, value);
        }
    }

    /// <summary>
    /// A plain persisted flag; nothing in this class reads it.
    /// </summary>
    private bool _allStudi;
    [DevExpress.Xpo.DisplayName(@"AllStudi")]
    public bool AllStudi
    {
        get
        {
            return _allStudi;
        }
        set
        {
            SetPropertyValue(@"AllStudi", ref _allStudi, value);
        }
    }

    /// <summary>
    /// The property name differs from the type name, so the string given to SetPropertyValue must
    /// stay "ProfiloAutorizzazioneGruppo" to match the property.
    /// </summary>
    private TormeRa.ConfigModel.ProfiloAutorizzazioni _profiloAutorizzazioneGruppo;
    [DevExpress.Xpo.Association(@"ProfiloAutorizzazioni-AutorizzazioneGruppoInstallazione")]
    public TormeRa.ConfigModel.ProfiloAutorizzazioni ProfiloAutorizzazioneGruppo
    {
        get
        {
            return _profiloAutorizzazioneGruppo;
        }
        set
        {
            SetPropertyValue(@"ProfiloAutorizzazioneGruppo", ref _profiloAutorizzazioneGruppo, value);
        }
    }






        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public AutorizzazioneGruppoInstallazione() : base() 
     {
     }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="session"> Session used for one unit of work with the database. </param>
        public AutorizzazioneGruppoInstallazione(DevExpress.Xpo.Session session):base(session) 
     {
     }
    }



}
