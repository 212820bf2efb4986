/*
 * Contract for reporting progress, with step messages and leveled reports that carry a
 * LivelloSegnalazione and a category. BeginExecution and EndExecution bracket the work. Each
 * reporting call has a plain-message form and a composite-format form taking params arguments.
 */
using TormeRa.Common.Segnalazioni;

namespace TormeRa.Common.Interfaces
{
    public interface IProgressManager
    {
        void AddSegnalazione(LivelloSegnalazione livello, string categoria, string message);
        void AddSegnalazione(LivelloSegnalazione livello, string categoria, string format, params object[] args);
        void Step(string message);
        void Step(string format, params object[] args);

        void BeginExecution();
        void EndExecution();
        void MostraSegnalazioni();
    }
}
