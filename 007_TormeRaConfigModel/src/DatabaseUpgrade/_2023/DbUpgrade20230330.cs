/*
 * Schema step at version 20230328 with an empty body; it only raises the stored version to that
 * number.
 */
using TormeRa.Common.Utils;
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.DatabaseUpgrade._2023
{
	public class DbUpgrade20230330 : IDbUpgrade
    {
        public double Versione
        {
            get { return 20230328; }
		}

        public void Execute(UnitOfWork uow)
        {
			
		}
	}
}
