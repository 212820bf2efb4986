/*
 * Migrations for 2014, each an IDbUpgrade with a Versione number and an Execute step that works on
 * the UnitOfWork it is given. Some steps load every object of a type through XPO and set
 * properties on them, so the changes are tracked by the unit of work rather than written by the
 * method itself. Other steps send SQL straight to the database through ExecuteNonQuery, altering
 * columns or copying data between them.
 */
using System.Linq;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Mav;
using DevExpress.Xpo;
using TormeRa.Model.Gestioni;

namespace TormeRa.Model.DatabaseUpgrade._2014
{
    public class DbUpgrade20140521 : IDbUpgrade
    {
        public double Versione { get { return 20140521; } }

        public void Execute(UnitOfWork uow)
        {
            // Select(x => x) is an identity projection; ToList loads every InvioMav so each one
            // can be flagged, including rows that are already true.
            uow.Query<InvioMav>().Select(x => x).ToList().ForEach(x =>
            {
                x.SpesaRegistrata = true;
            });
        }
    }

    public class DbUpgrade20140523 : IDbUpgrade
    {
        public double Versione { get { return 20140523; } }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("ALTER TABLE Preventivo ALTER COLUMN Descrizione nvarchar(400)");
            // The copy into ElaborazioneData must run before the drop below, otherwise the dates
            // are lost; both columns must exist when this step runs.
            uow.ExecuteNonQuery("UPDATE Consuntivo SET ElaborazioneData = DataElaborazione");
            uow.ExecuteNonQuery("ALTER TABLE Consuntivo DROP COLUMN DataElaborazione");
        }
    }

    public class DbUpgrade20140527 : IDbUpgrade
    {
        public double Versione { get { return 20140527; } }

        public void Execute(UnitOfWork uow)
        {
            // Every row gets BundleObjectType 0 and takes its id and description from the two
            // condominio columns, which are dropped only after this copy.
            uow.ExecuteNonQuery("UPDATE ProcessoStampa SET BundleObjectId = IdCondominio, BundleObjectType = 0, DescrizioneProcessoStampa = DenominazioneCondominio");
            uow.ExecuteNonQuery("ALTER TABLE ProcessoStampa DROP COLUMN IdCondominio");
            uow.ExecuteNonQuery("ALTER TABLE ProcessoStampa DROP COLUMN DenominazioneCondominio");
        }
    }

    public class DbUpgrade20140605 : IDbUpgrade
    {
        public double Versione { get { return 20140605; } }

        public void Execute(UnitOfWork uow)
        {

            uow.Query<Gestioni.Letture.Lettura>().Select(l => l).ToList()
                .ForEach(x =>
                         {
                             // Each Lettura takes the period of its own Gestione, so every Lettura
                             // must have a Gestione; a null one throws here and stops the loop.
                             x.Inizio = x.Gestione.Inizio;
                             x.Fine = x.Gestione.Fine;
                         });
        }
    }

    public class DbUpgrade20140612 : IDbUpgrade
    {
        public double Versione { get { return 20140612; } }

        public void Execute(UnitOfWork uow)
        {

            // Only NULL rows are set, so existing true or false values are kept.
            uow.ExecuteNonQuery("UPDATE Fattura SET RegimeMinimi = 0 WHERE RegimeMinimi IS NULL");
        }
    }

    public class DbUpgrade20141209 : IDbUpgrade
    {
        public double Versione { get { return 20141209; } }

        public void Execute(UnitOfWork uow)
        {

            var settoriAttivita = uow.Query<SettoreAttivita>().Select(s => s).ToList();

			foreach (SettoreAttivita settore in settoriAttivita) {
				// A blank DescrizioneEsterna, or one equal to Titolo, adds nothing; for example
				// Titolo "A" with DescrizioneEsterna "B" gives one new record with
				// CategoriaEsterna "B", while "A" and "A" give none.
				if (!string.IsNullOrWhiteSpace(settore.DescrizioneEsterna) &&
				    settore.Titolo != settore.DescrizioneEsterna) {
					// Built with uow, so the new record belongs to the same unit of work as the
					// sector it points to.
					var categoriaEsterna = new SettoreAttivitaCategoriaEsterna(uow);
					categoriaEsterna.CategoriaEsterna = settore.DescrizioneEsterna;
					categoriaEsterna.SettoreAttivita = settore;
				}
			}
        }
    }

}
