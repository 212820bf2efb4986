/*
 * Collects one-off database upgrade steps. Each is an IDbUpgrade whose Versione property gives a
 * numeric key and whose Execute method changes data or schema through the supplied XPO UnitOfWork.
 * Some steps load persistent objects with Query or GetObjectByKey and edit their properties, which
 * the UnitOfWork tracks until it is committed. Others send SQL with ExecuteNonQuery, which runs
 * directly against the database. Several steps fill a new column from an old one before dropping
 * the old one, so the order of statements inside a step matters. Only DbUpgrade20141025 has
 * statements whose failure is logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TormeRa.Common.Utils;
using TormeRa.Common.Enums;
using TormeRa.Core.Logging;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Mav;
using TormeRa.Model.Scadenzario;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

#region DbUpgrade20141201
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Gives every UnitaImmobiliare without a Condominio the one reached through its first
    /// Intestatario's Gestione or, with no intestatari, through its Corpo; units with neither are
    /// deleted.
    /// </summary>
    public class DbUpgrade20141201 : IDbUpgrade
    {
        public double Versione => 20141201;
        public void Execute(UnitOfWork uow)
        {
            // ToList fixes the set of units before the loop, so deleting or reassigning objects
            // does not interfere with the query being enumerated.
            var unita =
                uow.Query<UnitaImmobiliare>().Where(u => u.Condominio == null).ToList();

            foreach (var c in unita)
            {
                if (c.Intestatari.Count == 0)
                {
                    if (c.Corpo == null)
                    {
                        uow.Delete(c);
                    }
                    else
                    {
                        c.Condominio = c.Corpo.Condominio;
                    }
                }
                else
                {
                    // Only the first Intestatario is consulted: a unit whose intestatari belong to
                    // different gestioni takes the Condominio of Intestatari[0].
                    c.Condominio = c.Intestatari[0].Gestione.Condominio;
                }
            }
        }
    }
}
#endregion
#region DbUpgrade20141124
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Corrects a misspelled word in every notification schema's action description, then strips
    /// whitespace from the references of email and PEC contacts.
    /// </summary>
    public class DbUpgrade20141124 : IDbUpgrade
    {
        public double Versione => 20141124;
        public void Execute(UnitOfWork uow)
        {
            foreach (var n in uow.Query<SchemaNotificheInterventi>().ToList())
            {
                n.DescrizioneAzione = n.DescrizioneAzione.Replace("itnervento", "intervento");
            }

            //elimino eventuali spazi nel riferimento
            var contatti =
                uow.Query<Contatto>().Where(c => c.Tipologia == TipoContatto.Email || c.Tipologia == TipoContatto.EmailPec).ToList();

            foreach (var c in contatti)
            {
                if (!string.IsNullOrWhiteSpace(c.Riferimento))
                {
                    // \s matches spaces, tabs and line breaks anywhere in the string, so " a b\tc
                    // " becomes "abc"; null or blank references are skipped by the check above.
                    c.Riferimento = Regex.Replace(c.Riferimento, @"\s", string.Empty);
                }
            }
        }
    }
}
#endregion
#region DbUpgrade20141025
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Copies the owning studio's name into the ExStudio column of six lookup tables, then removes
    /// their Studio links, drops DatiMinisteroFinanze and its references, enables web intervention
    /// handling for all studios and removes a type registration from XPObjectType.
    /// </summary>
    public class DbUpgrade20141025 : IDbUpgrade
    {
        /// <summary>
        /// Used only by IgnoreQueryError to record statements that failed.
        /// </summary>
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        public double Versione => 20141025;
        /// <summary>
        /// Runs one SQL statement. If it throws, the method logs the statement text and exception
        /// at info level and returns normally, so the upgrade continues, for example when the
        /// index, constraint or column it drops does not exist.
        /// </summary>
        private void IgnoreQueryError(UnitOfWork uow, string sqlQuery)
        {
            try
            {
                uow.ExecuteNonQuery(sqlQuery);
            }
            catch (Exception ex)
            {
                Log.InfoException(sqlQuery, ex, new object[] { });
            }
        }

        public void Execute(UnitOfWork uow)
        {
            /* significa studio autonomo, occorre copiare nel campo denormalizzato ExStudio la denominazione */
            IgnoreQueryError(uow, "UPDATE Fornitore SET ExStudio = s.Denominazione FROM Fornitore x INNER JOIN StudioAmministratori s ON x.Studio = s.Id");
            IgnoreQueryError(uow, "UPDATE CondizionePagamento SET ExStudio = s.Denominazione FROM CondizionePagamento x INNER JOIN StudioAmministratori s ON x.Studio = s.Id");
            IgnoreQueryError(uow, "UPDATE SettoreAttivita SET ExStudio = s.Denominazione FROM SettoreAttivita x INNER JOIN StudioAmministratori s ON x.Studio = s.Id");
            IgnoreQueryError(uow, "UPDATE ClassificazioneUnita SET ExStudio = s.Denominazione FROM ClassificazioneUnita x INNER JOIN StudioAmministratori s ON x.Studio = s.Id");
            IgnoreQueryError(uow, "UPDATE CategoriaIntervento SET ExStudio = s.Denominazione FROM CategoriaIntervento x INNER JOIN StudioAmministratori s ON x.Studio = s.Id");
            IgnoreQueryError(uow, "UPDATE CategoriaScadenza SET ExStudio = s.Denominazione FROM CategoriaScadenza x INNER JOIN StudioAmministratori s ON x.Studio = s.Id");

            // Each table is cleaned in the order index, foreign key, column, because SQL Server
            // will not drop a column that an index or constraint still references. The ExStudio
            // updates above must run first because they read the Studio column.
            IgnoreQueryError(uow, "DROP INDEX iStudio_Fornitore ON Fornitore");
            IgnoreQueryError(uow, "ALTER TABLE Fornitore DROP CONSTRAINT FK_Fornitore_Studio");
            IgnoreQueryError(uow, "ALTER TABLE Fornitore DROP COLUMN Studio");
            // Fornitore also loses its ObjectType index, constraint and column, in the same order.
            IgnoreQueryError(uow, "DROP INDEX iObjectType_Fornitore ON Fornitore");
            IgnoreQueryError(uow, "ALTER TABLE Fornitore DROP CONSTRAINT FK_Fornitore_ObjectType");
            IgnoreQueryError(uow, "ALTER TABLE Fornitore DROP COLUMN ObjectType");

            IgnoreQueryError(uow, "DROP INDEX iStudio_CondizionePagamento ON CondizionePagamento");
            IgnoreQueryError(uow, "ALTER TABLE CondizionePagamento DROP CONSTRAINT FK_CondizionePagamento_Studio");
            IgnoreQueryError(uow, "ALTER TABLE CondizionePagamento DROP COLUMN Studio");

            IgnoreQueryError(uow, "DROP INDEX iStudio_SettoreAttivita ON SettoreAttivita");
            IgnoreQueryError(uow, "ALTER TABLE SettoreAttivita DROP CONSTRAINT FK_SettoreAttivita_Studio");
            IgnoreQueryError(uow, "ALTER TABLE SettoreAttivita DROP COLUMN Studio");

            IgnoreQueryError(uow, "DROP INDEX iStudio_CategoriaIntervento ON CategoriaIntervento");
            IgnoreQueryError(uow, "ALTER TABLE CategoriaIntervento DROP CONSTRAINT FK_CategoriaIntervento_Studio");
            IgnoreQueryError(uow, "ALTER TABLE CategoriaIntervento DROP COLUMN Studio");

            IgnoreQueryError(uow, "DROP INDEX iStudio_CategoriaScadenza ON CategoriaScadenza");
            IgnoreQueryError(uow, "ALTER TABLE CategoriaScadenza DROP CONSTRAINT FK_CategoriaScadenza_Studio");
            IgnoreQueryError(uow, "ALTER TABLE CategoriaScadenza DROP COLUMN Studio");

            /*rimozione Dati ministero finanze*/
            IgnoreQueryError(uow, "DROP INDEX [iDatiMinisteroFinanze_StudioAmministratori] ON StudioAmministratori");
            IgnoreQueryError(uow, "ALTER TABLE StudioAmministratori DROP CONSTRAINT FK_StudioAmministratori_DatiMinisteroFinanze");
            IgnoreQueryError(uow, "ALTER TABLE StudioAmministratori DROP COLUMN DatiMinisteroFinanze");

            IgnoreQueryError(uow, "DROP INDEX [iDatiMinisteroFinanze_Condominio] ON Condominio");
            IgnoreQueryError(uow, "ALTER TABLE Condominio DROP CONSTRAINT FK_Condominio_DatiMinisteroFinanze");
            IgnoreQueryError(uow, "ALTER TABLE Condominio DROP COLUMN DatiMinisteroFinanze");
            // The table is dropped only after both foreign keys pointing to it have been removed.
            IgnoreQueryError(uow, "DROP TABLE DatiMinisteroFinanze");

            // These last two statements are not wrapped in IgnoreQueryError, so a failure here
            // propagates out of Execute.
            uow.ExecuteNonQuery("UPDATE StudioAmministratori SET AbilitaGestioneInterventiWeb = 1");
            uow.ExecuteNonQuery("DELETE FROM [XPObjectType] WHERE [TypeName] = 'TormeRa.Model.Anagrafiche.FornitoreStudio'");
        }
    }
}
#endregion
#region DbUpgrade20140902
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Delegates entirely to SchemaNotificheInterventi.InizializzaSchemiNotifiche with the same
    /// UnitOfWork.
    /// </summary>
    public class DbUpgrade20140902 : IDbUpgrade
    {
        public double Versione => 20140902;
        public void Execute(UnitOfWork uow)
        {
            SchemaNotificheInterventi.InizializzaSchemiNotifiche(uow);
        }
    }
}
#endregion
#region DbUpgrade20140828
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Turns a zero RaggruppamentoMav into NULL; nonzero values are left as they are.
    /// </summary>
    public class DbUpgrade20140828 : IDbUpgrade
    {
        public double Versione => 20140828;
        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE IntestatarioUnitaImmobiliare SET RaggruppamentoMav = null WHERE RaggruppamentoMav = 0");
        }
    }
}
#endregion
#region DbUpgrade20141018
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Moves the Pubblico flag of comments and attachments into Visibilita, mapping 1 to 2 and 0 to
    /// 0, then drops Pubblico. Rows where Pubblico is NULL keep their Visibilita. Each pair of
    /// updates must precede the DROP COLUMN that removes its source.
    /// </summary>
    public class DbUpgrade20141018 : IDbUpgrade
    {
        public double Versione => 20141018;
        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE InterventoCommento SET Visibilita = 2 WHERE Pubblico = 1");//Entrambi
            uow.ExecuteNonQuery("UPDATE InterventoCommento SET Visibilita = 0 WHERE Pubblico = 0");//Solo Interni
            uow.ExecuteNonQuery("ALTER TABLE InterventoCommento DROP COLUMN Pubblico");

            uow.ExecuteNonQuery("UPDATE AllegatoIntervento SET Visibilita = 2 WHERE Pubblico = 1");//Entrambi
            uow.ExecuteNonQuery("UPDATE AllegatoIntervento SET Visibilita = 0 WHERE Pubblico = 0");//Solo Interni
            uow.ExecuteNonQuery("ALTER TABLE AllegatoIntervento DROP COLUMN Pubblico");
        }
    }
}
#endregion
#region DbUpgrade20141013
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Gives each Convocazione of every Assemblea a random five-digit CodiceConvocazione that is
    /// unique within that assembly.
    /// </summary>
    public class DbUpgrade20141013 : IDbUpgrade
    {
        public double Versione => 20141013;
        public void Execute(UnitOfWork uow)
        {
            foreach (var a in uow.Query<Assemblea>().ToList())
            {
                // Reset for each assembly, so codes are only kept distinct among the convocazioni
                // of one assembly.
                var codici = new List<string>();

                foreach (var c in a.Convocazioni)
                {
                    var x = 0;
                    // The code is a string drawn from the ten digits, so leading zeros such as
                    // "00412" are kept.
                    var pin = StringUtils.GetRandomString("1234567890", 5);
                    // Redraws while the code collides, with at most ten extra draws; x counts the
                    // retries and stops at 10.
                    for (; codici.Contains(pin) && x < 10; pin = StringUtils.GetRandomString("1234567890", 5), x++) { }
                    // If the tenth redraw still collides, the convocazione keeps its old code
                    // rather than receiving a duplicate. A code that is free on the last draw is
                    // assigned even when x reached 10.
                    if (!(x == 10 && codici.Contains(pin)))
                    {
                        c.CodiceConvocazione = pin;
                        codici.Add(pin);
                    }
                }
            }
        }
    }
}
#endregion
#region DbUpgrade20140110
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Fills a missing DataRegistrazione on invoices with the Updated timestamp; rows that already
    /// have a date are untouched.
    /// </summary>
    public class DbUpgrade20140110 : IDbUpgrade
    {
        public double Versione => 20140110;
        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE Fattura SET DataRegistrazione = Updated WHERE DataRegistrazione IS NULL");
        }
    }
}
#endregion
#region DbUpgrade20140514
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Loads every Contatto and sets UtilizzaPerComunicazioni to true as a tracked object change,
    /// not as SQL.
    /// </summary>
    public class DbUpgrade20140514 : IDbUpgrade
    {
        public double Versione => 20140514;
        public void Execute(UnitOfWork uow)
        {
            uow.Query<Contatto>().Select(c => c).ToList().ForEach(x => { x.UtilizzaPerComunicazioni = true; });
        }
    }
}
#endregion
#region DbUpgrade20140513
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Widens InterventoRegistroAttivita.Descrizione to nvarchar(max).
    /// </summary>
    public class DbUpgrade20140513 : IDbUpgrade
    {
        public double Versione => 20140513;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("ALTER TABLE InterventoRegistroAttivita ALTER COLUMN Descrizione nvarchar(max)");
        }
    }
}
#endregion
#region DbUpgrade20140429
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Marks every existing Sollecito as InvioConfermato, with no filter.
    /// </summary>
    public class DbUpgrade20140429 : IDbUpgrade
    {
        public double Versione => 20140429;
        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE Sollecito SET InvioConfermato = 1");
        }
    }
}
#endregion
#region DbUpgrade20140423
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Changes Fondo.Descrizione to a nullable nvarchar(400).
    /// </summary>
    public class DbUpgrade20140423 : IDbUpgrade
    {
        public double Versione => 20140423;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("ALTER TABLE Fondo ALTER COLUMN Descrizione nvarchar(400) null");
        }
    }
}
#endregion
#region DbUpgrade20140422
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Converts the MavRimuoviSimboloEuro flag into ModalitaCaratteriCbi = 1 before dropping the
    /// flag column; condominiums without the flag keep their current ModalitaCaratteriCbi.
    /// </summary>
    public class DbUpgrade20140422 : IDbUpgrade
    {
        public double Versione => 20140422;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE Condominio SET ModalitaCaratteriCbi = 1 WHERE MavRimuoviSimboloEuro = 1");
            uow.ExecuteNonQuery("ALTER TABLE Condominio DROP COLUMN MavRimuoviSimboloEuro");
        }
    }
}
#endregion
#region DbUpgrade20140417
namespace TormeRa.Model.DatabaseUpgrade._2014 
{
    /// <summary>
    /// Changes CapComune.Cap to a nullable nvarchar(10).
    /// </summary>
    public class DbUpgrade20140417 : IDbUpgrade
    {
        public double Versione => 20140417;
        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("ALTER TABLE CapComune ALTER COLUMN Cap nvarchar(10) null");
        }
    }
}
#endregion
#region DbUpgrade20140415
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Hashes operator passwords, then turns Indirizzo.Comune and Amministratore.ComuneNascita from
    /// foreign keys into free-text municipality names. For addresses, the former code is kept in
    /// the new CodiceComune column.
    /// </summary>
    public class DbUpgrade20140415 : IDbUpgrade
    {
        public double Versione => 20140415;
        public void Execute(UnitOfWork uow)
        {
            // Only operators with a non-empty Password get a PasswordHash; the Password value
            // itself is not cleared here.
            foreach (var op in uow.Query<Operatore>().Where(o => o.Password != null && o.Password != String.Empty))
            {
                op.PasswordHash = PasswordUtils.CreateHash(op.Password);
            }

            //elimino la foreign key sulla tabella comuni
            uow.ExecuteNonQuery("ALTER TABLE Indirizzo ALTER COLUMN Cap nvarchar(10) null");
            // The constraints are dropped first, because afterwards these columns hold names that
            // no longer match keys in Comune.
            uow.ExecuteNonQuery("ALTER TABLE Indirizzo DROP CONSTRAINT FK_Indirizzo_Comune");
            uow.ExecuteNonQuery("ALTER TABLE Amministratore DROP CONSTRAINT FK_Amministratore_ComuneNascita");

            uow.ExecuteNonQuery("ALTER TABLE Indirizzo ADD CodiceComune nvarchar(6) null");
            uow.ExecuteNonQuery("ALTER TABLE Indirizzo ALTER COLUMN Comune nvarchar(200) null");
            uow.ExecuteNonQuery("ALTER TABLE Amministratore ALTER COLUMN ComuneNascita nvarchar(200) null");

            // Copies the code before the next statement overwrites Comune; swapping the two
            // statements would lose the code.
            uow.ExecuteNonQuery("update Indirizzo set CodiceComune = Comune");

            // Because of the LEFT JOIN, a code with no matching CodiceIstat gets a NULL
            // Denominazione. An unmatched code 'X' therefore leaves Comune NULL and CodiceComune
            // 'X'. Amministratore has no column that keeps its code.
            uow.ExecuteNonQuery("update Indirizzo set Comune = c.Denominazione " +
                                                      "FROM Indirizzo i " +
                                                      "left join Comune c on i.Comune = c.CodiceIstat");

            uow.ExecuteNonQuery("update Amministratore set ComuneNascita = c.Denominazione " +
                                                         "FROM Amministratore a " +
                                                         "left join Comune c on a.ComuneNascita = c.CodiceIstat");
        }
    }
}
#endregion
#region DbUpgrade20140414
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Hashes the WebPassword of each Soggetto and each Fornitore that has a non-empty one into
    /// WebPasswordHash; the two loops are independent.
    /// </summary>
    public class DbUpgrade20140414 : IDbUpgrade
    {
        public double Versione => 20140414;
        public void Execute(UnitOfWork uow)
        {
            foreach (var s in uow.Query<Soggetto>().Where(s => s.WebPassword != null && s.WebPassword != String.Empty))
            {
                s.WebPasswordHash = PasswordUtils.CreateHash(s.WebPassword);
            }

            foreach (var f in uow.Query<Fornitore>().Where(f => f.WebPassword != null && f.WebPassword != String.Empty))
            {
                f.WebPasswordHash = PasswordUtils.CreateHash(f.WebPassword);
            }
        }
    }
}
#endregion
#region DbUpgrade20140331
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Splits each intervention's CodiceIntervento into SerieIntervento and NumeroIntervento, then
    /// drops the CodiceIntervento column.
    /// </summary>
    public class DbUpgrade20140331 : IDbUpgrade
    {
        public double Versione => 20140331;
        public void Execute(UnitOfWork uow)
        {
            // Reads Id and code with SQL; each row's persistent object is then fetched by key and
            // edited.
            var interventi = uow.ExecuteQuery("SELECT Id, CodiceIntervento FROM Intervento");

            foreach (SelectStatementResultRow row in interventi.ResultSet[0].Rows)
            {
                var id = Guid.Parse(row.Values[0].ToString());
                // A NULL code becomes an empty string, which splits into a single part and is
                // skipped.
                var codiceIntervento = row.Values[1]?.ToString() ?? string.Empty;
                var intervento = uow.GetObjectByKey<Intervento>(id);
                // Only codes with exactly two parts are used: "A-12" gives serie "A" and numero
                // 12, while "A-1-2" or "A12" leave the intervention unchanged.
                var splited = codiceIntervento.Split('-');

                if (splited.Length == 2 && intervento != null)
                {
                    intervento.SerieIntervento = splited[0];
                    intervento.NumeroIntervento = int.Parse(splited[1]);
                }
            }

            // Runs after the loop has read every code; the property changes stay tracked in the
            // UnitOfWork.
            uow.ExecuteNonQuery("ALTER TABLE Intervento DROP COLUMN CodiceIntervento");
        }
    }
}
#endregion
#region DbUpgrade20140321
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Sets DataRendicontazione to DataContabile on every CBI movement.
    /// </summary>
    public class DbUpgrade20140321 : IDbUpgrade
    {
        public double Versione => 20140321;
        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE MovimentoCbi SET DataRendicontazione = DataContabile");
        }
    }
}
#endregion
#region DbUpgrade20140317
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Numbers supplier priority within each pair of condominium and activity sector.
    /// </summary>
    public class DbUpgrade20140317 : IDbUpgrade
    {
        /// <summary>
        /// As a double, 20140317.1 sorts just after 20140317.
        /// </summary>
        public double Versione => 20140317.1;
        public void Execute(UnitOfWork uow)
        {
            // Grouping happens in memory after ToList; the anonymous key compares Condominio and
            // SettoreAttivita member by member.
            var prioritaSettore = uow.Query<SettoreAttivitaFornitoreCondominio>()
                .Select(s => s)
                .ToList()
                .GroupBy(s => new { s.FornitoreCondominio.Condominio, s.SettoreAttivita })
                .Select(sG => sG)
                .ToList();

            foreach (var settore in prioritaSettore)
            {
                // The counter restarts at 1 for each group and follows supplier Denominazione
                // order: names B, A, C get A=1, B=2, C=3.
                var priorita = 1;

                foreach (var set in settore.OrderBy(x => x.FornitoreCondominio.Fornitore.Denominazione))
                {
                    set.Priorita = priorita++;
                }
            }
        }
    }
}
#endregion
#region DbUpgrade20140224
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Sets TipoMavPredefinito to Bancario on every StudioAmministratori.
    /// </summary>
    public class DbUpgrade20140224 : IDbUpgrade
    {
        public double Versione => 20140224;

        public void Execute(UnitOfWork uow)
        {
            uow.Query<StudioAmministratori>().Select(s => s).ToList().ForEach(s => { s.TipoMavPredefinito = TipoMav.Bancario; });
        }
    }
}
#endregion
#region DbUpgrade20140201
namespace TormeRa.Model.DatabaseUpgrade._2014
{
    /// <summary>
    /// Redefines Intervento.CodiceIntervento as a nullable nvarchar(10).
    /// </summary>
    public class DbUpgrade20140201 : IDbUpgrade
    {
        public double Versione => 20140201;
        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("ALTER TABLE Intervento ALTER COLUMN CodiceIntervento NVARCHAR(10) NULL");
        }
    }
}
#endregion
#region DbUpgrade20131212
namespace TormeRa.Model.DatabaseUpgrade._2013
{
    /// <summary>
    /// Copies each DocumentoArchivio Id into IdDoc.
    /// </summary>
    public class DbUpgrade20131212 : IDbUpgrade
    {
        public double Versione => 20131212.1;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE DocumentoArchivio SET IdDoc = Id");
        }
    }
}
#endregion
#region DbUpgrade20131022
namespace TormeRa.Model.DatabaseUpgrade._2013
{
    /// <summary>
    /// Replaces a NULL Stato on ModelloDocumento with 0.
    /// </summary>
    public class DbUpgrade20131022 : IDbUpgrade
    {
        public double Versione => 20131022;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE ModelloDocumento SET Stato = 0 WHERE Stato IS NULL");
        }
    }
}
#endregion
#region DbUpgrade20131016
namespace TormeRa.Model.DatabaseUpgrade._2013
{
    /// <summary>
    /// Rewrites reading bands: lowers every positive Min by one, rebuilds EtichettaFascia from Min
    /// and Max, resets two flags on LetturaVoce, and converts both bounds to money.
    /// </summary>
    public class DbUpgrade20131016 : IDbUpgrade
    {
        public double Versione => 20131016;

        public void Execute(UnitOfWork uow)
        {
            // Rows with Min of 0 or less keep it; a band from 11 to 20 becomes 10 to 20.
            uow.ExecuteNonQuery("UPDATE LetturaFasciaVoce SET Min = Min - 1 WHERE Min > 0");
            // Runs after the decrement, so the label is built from the lowered Min.
            uow.ExecuteNonQuery("UPDATE LetturaFasciaVoce SET EtichettaFascia = CAST(Min as VARCHAR) + '-' + CAST(Max as VARCHAR)");
            uow.ExecuteNonQuery("UPDATE LetturaVoce SET ModalitaFasce = 0, FiltroResidenti = 0");
            // The type changes come last, so the updates above work on the original column types.
            uow.ExecuteNonQuery("ALTER TABLE LetturaFasciaVoce ALTER COLUMN Min money");
            uow.ExecuteNonQuery("ALTER TABLE LetturaFasciaVoce ALTER COLUMN Max money");
        }
    }
}
#endregion
