/*
 * Kinds of authentication token, web application or web API; values start at 1, so zero names no
 * member.
 */
namespace TormeRa.Common.Enums.FattWeb
{
    public enum AuthTokenType
    {
        WebApp = 1,
        WebApi = 2,
    }
}
