/*
 * Shapes of generic, status-only, error and user-logo responses.
 */
using System.Linq;

namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public class MdResponse
    {
        public string status { get; set; }
        public MdParam param { get; set; }
        public MdAction action { get; set; }
        public MdError[] errors { get; set; }

        /// <summary>
        /// Prefers the errors, joining each "msg - details" with a newline, as in "A - x\nB - y".
        /// With no errors it falls back to param.warnings, and then to status when param or its
        /// warnings is null.
        /// </summary>
        public string GetErrorMessage() => errors != null && errors.Any() ? errors.Select(x => x.FullMessage).Aggregate((cur, next) => cur + "\n" + next) : param?.warnings ?? status;
    }
    #region status

    internal class MdStatusResponse
    {
        public string status { get; set; }
    }

    public class MdError
    {
        public string code { get; set; }
        public string msg { get; set; }
        public string details { get; set; }

        public string FullMessage => $"{msg} - {details}";
    }
    #endregion

    #region logo
    public class MdUserResponse
    {
        public MdUser[] dest { get; set; }
    }

    public class MdUser
    {
        public MdLogo[] logos { get; set; }
    }

    public class MdLogo
    {
        public int id { get; set; }
        public string isdefault { get; set; }
        public string title { get; set; }
    }
    #endregion
}
