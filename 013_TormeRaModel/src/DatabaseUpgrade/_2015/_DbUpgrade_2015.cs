/*
 * Migrations for 2015, each an IDbUpgrade whose Versione number labels the step and whose Execute
 * acts on the given UnitOfWork. Most steps send SQL through ExecuteNonQuery to widen columns,
 * reset values, or copy one column into another before dropping the old one. The others load every
 * object of a type, or a filtered subset, through XPO and set a property on each, so those changes
 * stay in the unit of work. One step reads the SQL Server catalog to find every table with a
 * Created column and fills its audit fields.
 */
using System;
using System.Drawing;
using System.Linq;
using TormeRa.Model.Condomini;
using TormeRa.Model.Movimenti;
using DevExpress.Xpo.DB;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Documenti;
using TormeRa.Model.Modelli;
using TormeRa.Model.Scadenzario;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2015
{
	public class DbUpgrade20150217_1 : IDbUpgrade
    {
		public double Versione { get { return 20150217.1; } }

		public void Execute(UnitOfWork uow) {
            
		    // Queries the SQL Server catalog views for the name of every table that has a column
		    // named Created.
		    var getCampiCreated = @"SELECT t.name AS TableName FROM sys.columns c JOIN sys.tables t ON c.object_id = t.object_id WHERE c.name = 'Created'";
		    var resultSet = uow.ExecuteQuery(getCampiCreated);


            // ResultSet[0] is the first result set of the query; the first value of each row is
            // the table name.
            foreach (SelectStatementResultRow row in resultSet.ResultSet[0].Rows)
            {
                object[] values = row.Values;
                object tableName = values[0];

		        // The name goes inside brackets with any ] doubled, so a table called A]B becomes
		        // [A]]B]. Only rows with Created NULL change, and each table must also have
		        // CreatedBy, Updated and UpdatedBy columns.
		        var commandText = string.Format("UPDATE [{0}] SET Created = Updated, CreatedBy = UpdatedBy WHERE Created IS NULL", Convert.ToString(tableName).Replace("]", "]]"));
                


                var result = uow.ExecuteNonQuery(commandText);

            }

		}
		

	}

    public class DbUpgrade20150306 : IDbUpgrade
    {
        public double Versione { get { return 20150306; } }

        public void Execute(UnitOfWork uow)
        {
            // Copies DataSourceType into TipoModello on every row, with no filter.
            var result = uow.ExecuteNonQuery("UPDATE ModelloDocumento SET TipoModello = DataSourceType");

        }
    }

    public class DbUpgrade20150204 : IDbUpgrade
    {
        public double Versione { get { return 20150204; } }

        public void Execute(UnitOfWork uow)
        {

            var listaScadenziari = uow.Query<Operatore>().ToList();

            listaScadenziari.ForEach(x =>
            {
                // Replaces any previous value with the operator's own username plus a semicolon,
                // so "abc" becomes "abc;".
                x.UtentiAssociati = x.Username+";";
            });
        }
    }

    public class DbUpgrade20150128 : IDbUpgrade
    {
        public double Versione { get { return 20150128; } }

        public void Execute(UnitOfWork uow)
        {
            var certificazioniUniche = uow.Query<CertificazioneUnica>().ToList();

            // Marks every CertificazioneUnica for deletion in the unit of work.
            uow.Delete(certificazioniUniche);
        }
    }

    public class DbUpgrade20150123 : IDbUpgrade
    {
        public double Versione { get { return 20150132; } }

        public void Execute(UnitOfWork uow)
        {
            var condomini = uow.Query<Condominio>().ToList();

            condomini.ForEach(x =>
            {
                // Every condominio, whatever its current value, is set to Contribuente.
                x.TitolarePagamentoF24 = TitolarePagamentoF24.Contribuente;
            });
        }
    }

    public class DbUpgrade20150217 : IDbUpgrade
    {
        public double Versione { get { return 20150217; } }

        public void Execute(UnitOfWork uow)
        {

            // Widens Incaricato to 250 characters and allows NULL.
            uow.ExecuteNonQuery("ALTER TABLE Condominio ALTER COLUMN Incaricato nvarchar(250) NULL");
        }
    }

    public class DbUpgrade20150311 : IDbUpgrade
    {
        public double Versione { get { return 20150311; } }

        public void Execute(UnitOfWork uow)
        {

			
			// Widens EffettuatoDa to 400 characters and allows NULL.
			uow.ExecuteNonQuery("ALTER TABLE Versamento ALTER COLUMN EffettuatoDa nvarchar(400) null");
        }
    }

    public class DbUpgrade20150402 : IDbUpgrade
    {
        public double Versione { get { return 20150402; } }

        public void Execute(UnitOfWork uow)
        {
			
            // Resets ModalitaGenerazione to 0 on every row.
            uow.ExecuteNonQuery("UPDATE ModelloDocumento SET ModalitaGenerazione = 0");
        }
    }

    public class DbUpgrade20150409 : IDbUpgrade
    {
        public double Versione { get { return 20150409; } }

        public void Execute(UnitOfWork uow)
        {

            // The C# escapes give an exact stored match of ASSEMBLEE\VERBALE\NOTASINTETICA; only
            // these models are moved to the CONSUNTIVO path.
            var listaModelli = uow.Query<ModelloDocumento>().Where(x => x.TipoModello == "ASSEMBLEE\\VERBALE\\NOTASINTETICA").ToList();

            listaModelli.ForEach(x =>
            {
                x.TipoModello = "CONSUNTIVO\\NOTASINTETICA";
            });
        }
    }

    public class DbUpgrade20150511 : IDbUpgrade
    {
        public double Versione { get { return 20150511.1; } }

        public void Execute(UnitOfWork uow)
        {

            // Both tables get -1 on every row.
            uow.ExecuteNonQuery("UPDATE Rata SET NumeroRataPreventivo = -1");
            uow.ExecuteNonQuery("UPDATE RataSubentro SET NumeroRataPreventivo = -1");
        }
    }


    public class DbUpgrade20150428 : IDbUpgrade
    {
        public double Versione { get { return 20150428; } }

        public void Execute(UnitOfWork uow)
        {

            uow.Query<RiconciliazioneVersamentoCbi>().ToList().ForEach(x =>
            {
                // Reconciled versamenti are always Entrata and reconciled pagamenti always Uscita.
                x.Segno = SegnoMovimento.Entrata;
            });

            uow.Query<RiconciliazionePagamentoCbi>().ToList().ForEach(x =>
            {
                x.Segno = SegnoMovimento.Uscita;
            });

            uow.Query<RiconciliazioneMovimentoCbi>().ToList().ForEach(x =>
            {
                // A linked Movimento gives its own Segno, cast to SegnoMovimento; with no
                // Movimento the sign falls back to Entrata.
                x.Segno = x.Movimento != null ? (SegnoMovimento) x.Movimento.Segno : SegnoMovimento.Entrata;
            });
        }
    }


    public class DbUpgrade20150618 : IDbUpgrade
    {
		/// <summary>
		/// 2.01506180e+7 is the same double as 20150618.
		/// </summary>
		public double Versione { get { return 2.01506180e+7; }}
		public void Execute(UnitOfWork uow) {
			
			
             uow.Query<CategoriaDocumenti>().ToList()
				.ForEach(x => {
					// Every document category gets white as its colour.
					x.Colore = Color.White;		
			});
		}


    }


    public class DbUpgrade20150908 : IDbUpgrade
    {
        public double Versione { get { return 2.01509080e+7; } }

        public void Execute(UnitOfWork uow)
        {

            // Sets DescrizioneBreve to NVARCHAR(25) in all three tables.
            uow.ExecuteNonQuery("ALTER TABLE ParametriRata ALTER COLUMN DescrizioneBreve NVARCHAR(25)");
            uow.ExecuteNonQuery("ALTER TABLE Rata ALTER COLUMN DescrizioneBreve NVARCHAR(25)");
            uow.ExecuteNonQuery("ALTER TABLE GruppoRate ALTER COLUMN DescrizioneBreve NVARCHAR(25)");
        }
    }

    public class DbUpgrade20150826 : IDbUpgrade
    {
        public double Versione { get { return 20150826; } }

        public void Execute(UnitOfWork uow)
        {
            // WebTheme is copied into WebSkinColor before the drop below, and every row gets the
            // 'default' template.
            uow.ExecuteNonQuery("UPDATE StudioAmministratori SET WebSkinColor = WebTheme, WebTemplate = 'default'");
            uow.ExecuteNonQuery("ALTER TABLE StudioAmministratori DROP COLUMN WebTheme");
        }
    }

    public class DbUpgrade20150717 : IDbUpgrade
    {
        public double Versione { get { return 20150717; } }

        public void Execute(UnitOfWork uow)
        {
            var condomini = uow.Query<Condominio>().ToList();

            condomini.ForEach(x =>
            {
                // Overwrites the code on every condominio with the same fixed string.
                x.CodiceAttivitaAteco = "970000";
            });
        }
    }

    public class DbUpgrade20150926 : IDbUpgrade
    {
        public double Versione { get { return 20150926; } }

        public void Execute(UnitOfWork uow)
        {
            // The order matters: first every row is set to 0, then the confirmed ones to 1, and
            // only then is InvioConfermato dropped. A row with InvioConfermato 1 ends with Stato
            // 1; a row with 0 or NULL ends with 0.
            uow.ExecuteNonQuery("UPDATE Sollecito SET Stato = 0");
            uow.ExecuteNonQuery("UPDATE Sollecito SET Stato = 1 WHERE InvioConfermato = 1");
            uow.ExecuteNonQuery("ALTER TABLE Sollecito DROP COLUMN InvioConfermato");
        }
    }

    public class DbUpgrade20151013 : IDbUpgrade
    {
        public double Versione { get { return 20151013; } }

        public void Execute(UnitOfWork uow)
        {
            // Both description columns become NVARCHAR(25) and allow NULL.
            uow.ExecuteNonQuery("ALTER TABLE RataSubentro ALTER COLUMN DescrizioneBreve NVARCHAR(25) NULL");
            uow.ExecuteNonQuery("ALTER TABLE RataSubentro ALTER COLUMN DescrizioneBreveOriginale NVARCHAR(25) NULL");

        }
    }

    public class DbUpgrade20151030 : IDbUpgrade
    {
        public double Versione { get { return 20151030; } }

        public void Execute(UnitOfWork uow)
        {

            // Resets Sesso to 0 on every Soggetto.
            uow.ExecuteNonQuery("UPDATE Soggetto SET Sesso = 0");
        }
    }


}
