using TormeRa.Common.Interfaces;
using DevExpress.Xpo;
using System;
using TormeRa.Common.Extensions;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// Many-to-many link between Gruppo and Utente; nothing prevents duplicate pairs.
    /// </summary>
    public class GruppoUtente : TormeRa.Common.Entity<System.Guid>
 {

    private TormeRa.ConfigModel.Gruppo _gruppo;
    [DevExpress.Xpo.Association(@"Gruppo-GruppoUtente")]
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

    private TormeRa.ConfigModel.Utente _utente;
    [DevExpress.Xpo.Association(@"Utente-GruppoUtente")]
    public TormeRa.ConfigModel.Utente Utente
    {
        get
        {
            return _utente;
        }
        set
        {
            SetPropertyValue(@"Utente", ref _utente, value);
        }
    }




        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public GruppoUtente() : base() 
     {
     }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="session"> Session used for one unit of work with the database. </param>
        public GruppoUtente(DevExpress.Xpo.Session session):base(session) 
     {
     }
    }



}
