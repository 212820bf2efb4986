// Stand-in for DevExpress.Data's DXErrorProvider interfaces (IDXDataErrorInfo, ErrorInfo, ErrorType):
// the error information an object gives to editors. Written from how this code calls it.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }

    public class ErrorInfo
    {
        public ErrorInfo() { ErrorText = string.Empty; ErrorType = ErrorType.None; }
        public ErrorInfo(string errorText, ErrorType errorType) { ErrorText = errorText; ErrorType = errorType; }
        public string ErrorText { get; set; }
        public ErrorType ErrorType { get; set; }
    }

    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);
        void GetError(ErrorInfo info);
    }
}
