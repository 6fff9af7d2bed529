/*
 * Accumulates wall-clock durations per named key across the process. Start looks up or creates the
 * key's entry in a shared concurrent dictionary and returns a new timer bound to that entry.
 * Calling Stop on the timer measures UTC time since its construction, adds it to the entry's
 * locked running total and removes the timer from the entry's open set. Results reports every
 * key's total in key order, and Reset drops all keys.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Timing
{
    public static class TimingAnalyzer
    {
        /// <summary>
        /// One entry per key, shared by all threads until Reset clears it.
        /// </summary>
        static ConcurrentDictionary<string, TimingAnalyzerEntry> dictionary = new ConcurrentDictionary<string, TimingAnalyzerEntry>();

        /// <summary>
        /// A timer started before Reset still adds to its old entry when stopped, but that entry no
        /// longer appears in Results.
        /// </summary>
        public static void Reset()
        {
            dictionary.Clear();
        }

        public static TimingAnalyzerTimer Start(string key)
        {
            TimingAnalyzerEntry timingAnalyzerEntry = GetEntry(key);

            return timingAnalyzerEntry.Start();
        }

        /// <summary>
        /// Returns the existing entry for key or creates and stores a new one, so repeated Start
        /// calls with one key add into the same total.
        /// </summary>
        static TimingAnalyzerEntry GetEntry(string key)
        {
            TimingAnalyzerEntry entry = null;

            if (dictionary.ContainsKey(key))
            {
                entry = dictionary[key];
            }

            if (entry == null)
            {
                entry = new TimingAnalyzerEntry();

                dictionary.TryAdd(key, entry);
            }

            return entry;
        }

        /// <summary>
        /// One line per key, sorted by key, in the form "key - total ms"; with entries a=12 and b=5
        /// it gives "a - 12 ms" then "b - 5 ms", and with no keys it gives "".
        /// </summary>
        public static string Results()
        {
            string ret = "";

            List<string> keys = dictionary.Keys.ToList();

            keys.Sort();

            foreach (string key in keys)
            {
                TimingAnalyzerEntry entry = dictionary[key];

                // The newline goes only between lines, so the result has no trailing newline.
                if (ret != "")
                {
                    ret += Environment.NewLine;
                }

                ret += key + " - " + entry.TotalMilliseconds.ToString() + " ms";
            }

            return ret;
        }
    }

    /// <summary>
    /// Holds one key's total elapsed time and the timers started but not yet stopped.
    /// </summary>
    public class TimingAnalyzerEntry
    {
        /// <summary>
        /// Guards totalMilliseconds, because += on a double is not atomic across threads.
        /// </summary>
        object _lock = new object();

        ConcurrentDictionary<Guid, TimingAnalyzerTimer> timers = new ConcurrentDictionary<Guid, TimingAnalyzerTimer>();

        double totalMilliseconds = 0;
        public double TotalMilliseconds
        {
            get
            {
                lock (_lock)
                {
                    return this.totalMilliseconds;
                }
            }
        }

        internal void AddTotalMilliseconds(double milliseconds)
        {
            lock (_lock)
            {
                this.totalMilliseconds += milliseconds;
            }
        }

        public TimingAnalyzerTimer Start()
        {
            TimingAnalyzerTimer timer = new TimingAnalyzerTimer(this);

            lock (_lock)
            {
                timers.TryAdd(timer.TimerID, timer);
            }

            return timer;
        }

        /// <summary>
        /// Called from Stop: adds the timer's duration to the total, then drops it from the open
        /// set.
        /// </summary>
        internal void TimingComplete(TimingAnalyzerTimer timingAnalyzerTimer)
        {
            AddTotalMilliseconds(timingAnalyzerTimer.TotalMilliseconds);

            TimingAnalyzerTimer t = null;

            timers.TryRemove(timingAnalyzerTimer.TimerID, out t);
        }
    }

    public class TimingAnalyzerTimer
    {
        DateTime StartTime { get; set; }
        TimingAnalyzerEntry Parent { get; set; }
        public double TotalMilliseconds { get; set; }
        public Guid TimerID { get; set; }

        public TimingAnalyzerTimer(TimingAnalyzerEntry Parent)
        {
            this.StartTime = DateTime.UtcNow;
            this.Parent = Parent;
            this.TotalMilliseconds = 0;
            this.TimerID = Guid.NewGuid();
        }

        /// <summary>
        /// Elapsed time is UtcNow minus StartTime; stopping 250 ms after Start adds 250 to the
        /// parent total, and a timer that is never stopped adds nothing.
        /// </summary>
        public void Stop()
        {
            // A timer built with a null parent does nothing on Stop and keeps TotalMilliseconds at
            // 0.
            if (Parent != null)
            {
                DateTime EndTime = DateTime.UtcNow;

                TimeSpan t = EndTime - StartTime;

                TotalMilliseconds = t.TotalMilliseconds;

                Parent.TimingComplete(this);
            }
        }
    }
}
