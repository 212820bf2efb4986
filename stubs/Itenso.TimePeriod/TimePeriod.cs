// Stand-in for Itenso.TimePeriod (time-period library): a time range, a collection of them,
// combining overlapping ranges and finding the gaps between ranges inside limits.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Itenso.TimePeriod
{
    /// <summary>
    /// This stub has only Start, End and Duration. The library's ITimePeriod also has members such
    /// as HasStart, HasEnd, IsMoment and IsReadOnly.
    /// </summary>
    public interface ITimePeriod
    {
        DateTime Start { get; }
        DateTime End { get; }
        TimeSpan Duration { get; }
    }

    public interface ITimePeriodCollection : IList<ITimePeriod>
    {
    }

    /// <summary>
    /// This stub's TimeRange is fixed once it is built. The library's TimeRange is also mutable,
    /// with settable Start and End.
    /// </summary>
    public class TimeRange : ITimePeriod
    {
        public TimeRange(DateTime start, DateTime end)
        {
            // Like the library, the earlier moment is always the start.
            Start = start <= end ? start : end;
            End = start <= end ? end : start;
        }

        public DateTime Start { get; }
        public DateTime End { get; }
        public TimeSpan Duration => End - Start;
    }

    public class TimePeriodCollection : List<ITimePeriod>, ITimePeriodCollection
    {
        public TimePeriodCollection() { }
        public TimePeriodCollection(IEnumerable<ITimePeriod> periods) : base(periods) { }
    }

    /// <summary>Merges overlapping or touching periods into one.</summary>
    public class TimePeriodCombiner<T> where T : ITimePeriod
    {
        public ITimePeriodCollection CombinePeriods(IEnumerable<ITimePeriod> periods)
        {
            var result = new TimePeriodCollection();
            DateTime? start = null, end = null;
            foreach (var p in periods.OrderBy(x => x.Start))
            {
                if (start == null) { start = p.Start; end = p.End; continue; }
                if (p.Start <= end.Value)
                {
                    if (p.End > end.Value) end = p.End;
                    continue;
                }
                result.Add(new TimeRange(start.Value, end.Value));
                start = p.Start; end = p.End;
            }
            if (start != null) result.Add(new TimeRange(start.Value, end.Value));
            return result;
        }
    }

    /// <summary>Finds the stretches inside the limits that no period covers.</summary>
    public class TimeGapCalculator<T> where T : ITimePeriod
    {
        public ITimePeriodCollection GetGaps(IEnumerable<ITimePeriod> periods, ITimePeriod limits = null)
        {
            var combined = new TimePeriodCombiner<T>().CombinePeriods(periods);
            var gaps = new TimePeriodCollection();
            if (limits == null)
            {
                for (int i = 1; i < combined.Count; i++)
                    gaps.Add(new TimeRange(combined[i - 1].End, combined[i].Start));
                return gaps;
            }
            DateTime cursor = limits.Start;
            foreach (var p in combined)
            {
                if (p.End <= cursor) continue;
                if (p.Start >= limits.End) break;
                if (p.Start > cursor) gaps.Add(new TimeRange(cursor, p.Start));
                cursor = p.End;
            }
            if (cursor < limits.End) gaps.Add(new TimeRange(cursor, limits.End));
            return gaps;
        }
    }
}
