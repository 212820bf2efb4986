/*
 * Contract for a progress window: opening and closing it, bracketing work with BeginExecution and
 * EndExecution, emitting steps, and changing indentation with Indent and Outdent.
 */
namespace TormeRa.Common.Interfaces
{
    public interface IProgressReporter
    {
        void ShowProgressWindow();
        void Step(string message);
        void Step(string format, params object[] args);
        void BeginExecution();
        void EndExecution();
        void CloseProgressWindow();
        void Indent();
        void Outdent();
    }
}
