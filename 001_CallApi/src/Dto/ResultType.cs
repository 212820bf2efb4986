/*
 * Result severity levels, with None as the zero default and Error as the highest value, 3.
 */
namespace CallApi.Dto
{
    public enum ResultType
    {
        None = 0,
        Info = 1,
        Warning = 2,
        Error = 3
    }
}
