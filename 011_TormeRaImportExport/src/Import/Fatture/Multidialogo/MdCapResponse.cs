/*
 * Response shape carrying a list of errors, each with a code, message, details, and the cap and
 * custom_id values it concerns.
 */
namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public class MdCapResponse
    {

        public MdCapError[] errors { get; set; }
    }

    public class MdCapError
    {
        public string code { get; set; }
        public string msg { get; set; }
        public string details { get; set; }
        public string cap { get; set; }
        public string custom_id { get; set; }


    }
}
