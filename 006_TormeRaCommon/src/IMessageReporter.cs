/*
 * Declares a one-method contract for passing a text message to a receiver. The method returns
 * nothing, so the caller gets no result back.
 */
namespace TormeRa.Common
{
  public interface IMessageReporter
  {
    void Message( string message );
   }
}
