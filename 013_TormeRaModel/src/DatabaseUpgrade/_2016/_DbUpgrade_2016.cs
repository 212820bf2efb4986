/*
 * Gives Condominio, Gestione and AutomatismoSuddivisioneSpesa objects sequential integer IntId
 * values through XPO. The first step numbers every object of each type from 1. The second step
 * numbers only objects whose IntId is still 0, starting after the largest stored IntId, and it
 * also resets Fatturato on Sollecito. The last step sets StatoRecogniform to 0 where it is NULL.
 */
using System.Linq;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Spese.AutomatismiSuddivisione;
using DevExpress.Xpo.DB;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2016
{
	public class DbUpgrade201610186 : IDbUpgrade
	{
		public double Versione { get { return 20161018; } }
	    public void Execute(UnitOfWork uow)
	    {


		    // No ordering is requested, so numbers follow whatever order the query returns.
		    var condomini = uow.Query<Condominio>().Select(i => i).ToList();

		    // The counter restarts at 1 for each type, so three condomini and two gestioni get 1,
		    // 2, 3 and 1, 2.
		    int number = 1;

	        foreach (Condominio condominio in condomini)
	        {
				
                condominio.IntId = number++;
	        }



            var gestioni = uow.Query<Gestione>().Select(i => i).ToList();

		    number = 1;

		    foreach (Gestione gestione in gestioni)
		    {

		        gestione.IntId = number++;
		    }

            var automatismi = uow.Query<AutomatismoSuddivisioneSpesa>().Select(i => i).ToList();

            number = 1;

            foreach (AutomatismoSuddivisioneSpesa automatismo in automatismi)
            {

                automatismo.IntId = number++;
            }

        }


    }

    public class DbUpgrade20161019_1 : IDbUpgrade
    {
        public double Versione { get { return 20161019.1; } }
        public void Execute(UnitOfWork uow)
        {
            // Every Sollecito row is reset to 0.
            uow.ExecuteNonQuery("UPDATE Sollecito SET Fatturato = 0");

            // Only objects with IntId 0 are renumbered; those already numbered keep their values.
            var condomini = uow.Query<Condominio>().Where(i=> i.IntId == 0).ToList();
            // Max is taken from the store before any change in this unit of work; with no rows at
            // all numbering starts at 1, as with a table that only holds zeros.
            int number = uow.Query<Condominio>().Any() ? uow.Query<Condominio>().Max(x => x.IntId) + 1 : 1;
            foreach (var condominio in condomini)
            {

                condominio.IntId = number++;
            }




            var gestioni = uow.Query<Gestione>().Where(i => i.IntId == 0).ToList();
            // If the stored gestioni hold IntId 1 to 5 plus two rows with 0, the maximum is 5 and
            // the two new values are 6 and 7.
            number = uow.Query<Gestione>().Any() ? uow.Query<Gestione>().Max(x => x.IntId) + 1 : 1;




            foreach (Gestione gestione in gestioni)
            {

                gestione.IntId = number++;
            }

            var automatismi = uow.Query<AutomatismoSuddivisioneSpesa>().Where(i => i.IntId == 0).ToList();
            // Same numbering as above: continue after the current maximum, or start at 1 when
            // there are no rows.
            number = uow.Query<AutomatismoSuddivisioneSpesa>().Any() ? uow.Query<AutomatismoSuddivisioneSpesa>().Max(x => x.IntId) + 1 : 1;

            foreach (AutomatismoSuddivisioneSpesa automatismo in automatismi)
            {

                automatismo.IntId = number++;
            }

        }


    }

    public class DbUpgrade20161212 : IDbUpgrade
    {
        public double Versione { get { return 20161212; } }
        public void Execute(UnitOfWork uow)
        {

            // Only NULL rows change; any state already set is kept.
            uow.ExecuteNonQuery("UPDATE DocumentoFattura SET StatoRecogniform = 0 WHERE StatoRecogniform IS NULL");

        }


    }
}
