/*
 * Builds a SQL text selecting one DocumentoArchivio Id, doubling single quotes in the id; a null
 * id leaves the literal empty.
 */
namespace TormeRa.Model.Documenti.DTO
{
    public static class DocumentoArchivioViewUtils
    {
        public static string SelectQuery(string id)
        {
            return @"SELECT documentoArchivio.Id
                      FROM [dbo].[DocumentoArchivio] documentoArchivio
                      WHERE documentoArchivio.Id = '" + id?.Replace("'", "''") + @"'";

        }
    }
}
