/*
 * Reads the enabled technical configuration rows of one category. The instance method queries
 * through a given unit of work and returns an empty list when it gets null. The static overload
 * opens a configuration unit of work from SuiteApp, runs the same query, and disposes the unit of
 * work.
 */
using TormeRa.Common.Enums;
using TormeRa.ConfigModel;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Services
{
    public class TechnicalConfigurationsService
    {
        public TechnicalConfigurationsService()
        {

        }

        public List<TechnicalConfigurations> GetConfigs(CategoryTC category, DevExpress.Xpo.UnitOfWork uowConfig)
        {
            if (uowConfig == null)
                return new List<TechnicalConfigurations>();

            // ToList runs the query at once, so the static overload has its rows before its unit
            // of work is disposed.
            return new DevExpress.Xpo.XPQuery<TechnicalConfigurations>(uowConfig)
                                    .Where(tc => tc.Categoria == category &&
                                                 tc.Disabilitato == false)
                                    .ToList();
        }
        public static List<TechnicalConfigurations> GetConfigs(CategoryTC category)
        {
            TechnicalConfigurationsService srv = new TechnicalConfigurationsService();
            using (DevExpress.Xpo.UnitOfWork uow = SuiteApp.CreateConfigUow())
            {
                return srv.GetConfigs(category, uow);
            }

        }
    }
}
