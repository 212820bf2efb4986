/*
 * Removes column FatturaForzaImponibileSuCorrispettivo from dbo.Fornitore when it is present. It
 * first drops any default constraint bound to that column, because SQL Server will not drop a
 * column that a default still references. Any error is caught and discarded.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2024
{
    public class DbUpgrade20240539 : IDbUpgrade
    {
        public double Versione { get { return 20240539; } }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                // The constraint name is read from sys.default_constraints, joined on the column's
                // default_object_id, and wrapped in QUOTENAME. The EXISTS test makes a rerun on a
                // database without the column do nothing.
                uow.ExecuteNonQuery("DECLARE @TableName NVARCHAR(MAX) = N'dbo.Fornitore';" +
"DECLARE @ColumnName NVARCHAR(MAX) = N'FatturaForzaImponibileSuCorrispettivo';" +
"IF EXISTS(SELECT 1 FROM sys.columns WHERE Name = @ColumnName AND Object_ID = Object_ID(@TableName))" +
"BEGIN" +
"    DECLARE @DropConstraint NVARCHAR(MAX);" +
"    SELECT @DropConstraint = 'ALTER TABLE ' + QUOTENAME(OBJECT_SCHEMA_NAME(c.object_id)) + '.' + QUOTENAME(OBJECT_NAME(c.object_id)) + " +
"                           ' DROP CONSTRAINT ' + QUOTENAME(dc.name)" +
"    FROM        sys.columns c" +
"    INNER JOIN  sys.default_constraints dc ON c.default_object_id = dc.object_id" +
"    WHERE    c.object_id = OBJECT_ID(@TableName)" +
"    AND c.name = @ColumnName;" +
"    EXEC sp_executesql @DropConstraint;" +
"    DECLARE @DropColumn NVARCHAR(MAX) = N'ALTER TABLE ' + @TableName + ' DROP COLUMN ' + @ColumnName;" +
"    EXEC sp_executesql @DropColumn;" +
"END");
            }
            catch (System.Exception)
            {

            }
        }


    }
}
