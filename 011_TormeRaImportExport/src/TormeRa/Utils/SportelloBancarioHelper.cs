using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using TormeRa.ConfigModel;

namespace TormeRa.Utils
{
    /// <summary>A bank (and, when a CAB was given, one of its branches) from the configuration database.</summary>
    public class SportelloBancario
    {
        public string Abi { get; set; }
        public string Cab { get; set; }
        public string Istituto { get; set; }
        public string Filiale { get; set; }
    }

    public static class SportelloBancarioHelper
    {
        /// <summary>
        /// The banks with the given ABI (cab null or empty) or their branches with the given CAB,
        /// read from the configuration database (through session, or a new SuiteApp config unit of
        /// work when session is null). No ABI, no result.
        /// </summary>
        public static List<SportelloBancario> SearchSportelloBancario(Session session, string abi, string cab = null)
        {
            if (string.IsNullOrWhiteSpace(abi))
                return new List<SportelloBancario>();
            var uow = session ?? SuiteApp.CreateConfigUow();
            try
            {
                if (string.IsNullOrWhiteSpace(cab))
                    return uow.Query<Banca>().Where(b => b.Abi == abi).ToList()
                        .Select(b => new SportelloBancario { Abi = b.Abi, Istituto = b.Istituto }).ToList();
                return uow.Query<Sportello>().Where(s => s.Cab == cab && s.Banca != null && s.Banca.Abi == abi).ToList()
                    .Select(s => new SportelloBancario { Abi = abi, Cab = s.Cab, Istituto = s.Banca.Istituto, Filiale = s.Filiale }).ToList();
            }
            finally
            {
                if (session == null) uow.Dispose();
            }
        }
    }
}
