namespace TormeRa.Reporting.ReportContainers
{
    /// <summary>Position and title of one document (by ReportId) in the recipients' lists.</summary>
    public class OrdinamentoDocumento
    {
        public Guid ReportId { get; set; }
        public string Titolo { get; set; }
        public int Sort { get; set; }
    }
}
