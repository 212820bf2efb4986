/*
 * Ways to authenticate with Zoom, server-to-server or JWT, with implicit values 0 and 1.
 */
namespace TormeRa.Common.Zoom.Enums
{
    public enum ZoomAuthenticationTypes
    {
        SERVER_TO_SERVER,
        JWT,
    }
}
