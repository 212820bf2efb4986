/*
 * Plain data holder for one performance sample: the user, session and machine, an Italian-time
 * timestamp, a stack trace, memory in KB and as a percentage, and CPU use for the process and in
 * total.
 */
using TormeRa.Model.Logs;
using System;

namespace TormeRa.Model.Logs
{
    public class LogPerformanceDto
    {
        public string Username { get; set; }
        public string StackTrace { get; set; }
        public DateTime OraRegistrazioneItaliana { get; set; }
        public string SessionName { get; set; }
        public string ComputerName { get; set; }
        public long RamSizeKB { get; set; }
        public long RamSizePercentage { get; set; }
        public float CPUProcess { get; set; }
        public float CPUTotal { get; set; }
    }
}
