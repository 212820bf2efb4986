/*
 * Data holder for the action part of an MdResponse. Every value, whatever it represents, is kept
 * as a string, so callers must parse any number or date they need.
 */
namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public class MdAction
    {
        public string codiceinvio { get; set; }
        public string sendcode { get; set; }
        public string sent { get; set; }
        public string send_error { get; set; }
        public string dest_error { get; set; }
        public string insert { get; set; }
        public string update { get; set; }
        public string creation { get; set; }
        public string delivery { get; set; }
        public string memo { get; set; }
        public string recipient { get; set; }
        public string viewed { get; set; }
        public string traffic { get; set; }
        public string enable { get; set; }
        public string status { get; set; }
        public string warnings { get; set; }
    }
}
