/*
 * Upgrade step 20130226 that sets each AnnoDetrazione's payment window to cover its whole calendar
 * year.
 */
using TormeRa.Model.DetrazioniFiscali;
using DevExpress.Xpo;
using System;
using System.Linq;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130226 : IDbUpgrade
    {
        public double Versione => 20130226;

        public void Execute(UnitOfWork uow)
        {
            foreach (var anno in uow.Query<AnnoDetrazione>().ToList())
            {
                // For Anno 2012 this gives 1 January 2012 through 31 December 2012.
                anno.PagamentiInizio = new DateTime(anno.Anno, 1, 1);
                anno.PagamentiFine = new DateTime(anno.Anno, 12, 31);
            }
        }
    }
}
