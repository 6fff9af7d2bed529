/*
 * Groups timing and date helpers. An instance stopwatch is started by Tic and read by Toc or
 * TocTS. Static methods compare the local clock with a given moment, set the time of day on a
 * date, and compare two DateTimes by their parts. Tic must be called before Toc or TocTS on the
 * same instance, because they use the stopwatch Tic creates.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace RenraTec.Helper
{
    public class Time
    {
        Stopwatch stopWatch;

        public void Tic()
        {
            // Each Tic replaces the stopwatch, so timing restarts from zero.
            stopWatch = new Stopwatch();
            stopWatch.Start();
        }

        /// <summary>
        /// Both branches return the total elapsed milliseconds, so 1.5 seconds gives 1500; calling
        /// this before Tic fails because stopWatch is still null.
        /// </summary>
        public double Toc()
        {
            stopWatch.Stop();
            TimeSpan ts = stopWatch.Elapsed;
            if (ts.Seconds >= 1)
            {
                var hr = ts.TotalMilliseconds;
                string elapsedTime = String.Format("{0:00}:{1:00}:{2:00}.{3:00}",
                ts.Hours, ts.Minutes, ts.Seconds,
                ts.Milliseconds);

                return hr;
            }
            else
            {
                return ts.TotalMilliseconds;
            }
        }

        public TimeSpan TocTS()
        {
            stopWatch.Stop();
            return stopWatch.Elapsed;
        }

        /// <summary>
        /// The format is chosen by ts.Seconds, which is the 0–59 seconds part and not the total. So
        /// 1 h 2 min 3.045 s gives "01:02:03.45", while 2 min 0.250 s gives "250 milliseconds".
        /// Days are not shown.
        /// </summary>
        public string HumanReadableTime(TimeSpan ts)
        {
            if (ts.Seconds >= 1)
            {
                string hr = String.Format("{0:00}:{1:00}:{2:00}.{3:00}", ts.Hours, ts.Minutes, ts.Seconds, ts.Milliseconds);
                return hr;
            }
            else
            {
                return ts.Milliseconds+" milliseconds";
            }
        }

        public static void Delay(int numSeconds)
        {
            // Blocks the calling thread for numSeconds seconds.
            Task.Delay(numSeconds * 1000).Wait();
        }

        public static Boolean pastThisTime(int year, int month, int day)
        {
            return pastThisTime(year, month, day, 0, 0, 0);
        }

        /// <summary>
        /// True only when the local clock is strictly after the given moment, so an equal time
        /// gives false; an impossible date such as month 13 makes the DateTime constructor throw.
        /// </summary>
        public static Boolean pastThisTime(int year, int month, int day, int hour, int min, int sec)
        {
            DateTime now = DateTime.Now;
            DateTime past = new DateTime(year, month, day, hour, min, sec);

            int result = DateTime.Compare(now, past);

            if (result < 0)
            {
                return false;
            }   
            else if (result == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
            
        }
        public static Boolean beforeThisTime(int year, int month, int day)
        {
            return beforeThisTime(year, month, day, 0, 0, 0);
        }

        
        /// <summary>
        /// Keeps only the date part of day and then adds the given parts, so hour 25 rolls into the
        /// next day; the result's Kind is Unspecified.
        /// </summary>
        public static DateTime overwriteHMS(DateTime day, int hour, int min, int sec)
        {

            DateTime HMSOverwritenDateTimeRemoved = new DateTime(day.Year, day.Month, day.Day);

            HMSOverwritenDateTimeRemoved = HMSOverwritenDateTimeRemoved.AddHours((double)hour);
            HMSOverwritenDateTimeRemoved = HMSOverwritenDateTimeRemoved.AddMinutes((double)min);
            HMSOverwritenDateTimeRemoved = HMSOverwritenDateTimeRemoved.AddSeconds((double)sec);

            return HMSOverwritenDateTimeRemoved;

        }
        /// <summary>
        /// True only when the local clock is strictly before the given moment.
        /// </summary>
        public static Boolean beforeThisTime(int year, int month, int day, int hour, int min, int sec)
        {
            DateTime now = DateTime.Now;
            DateTime past = new DateTime(year, month, day, hour, min, sec);

            int result = DateTime.Compare(now, past);

            

            if (result < 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Compares calendar fields from year down to millisecond, so Kind and ticks below one
        /// millisecond are ignored.
        /// </summary>
        public static bool AreTheseTwoDTsIdenticalToTheMillisecond(DateTime dt1, DateTime dt2)
        {
            if (
                dt1.Year == dt2.Year &&
                dt1.Month == dt2.Month &&
                dt1.Day == dt2.Day &&
                
                dt1.Hour == dt2.Hour &&
                dt1.Minute == dt2.Minute &&
                dt1.Second == dt2.Second &&
                dt1.Millisecond == dt2.Millisecond
               )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares only year, month and day; the time of day is ignored.
        /// </summary>
        public static bool AreTheseTwoDTsIdenticalToTheYMD(DateTime dt1, DateTime dt2)
        {
            if (
                dt1.Year == dt2.Year &&
                dt1.Month == dt2.Month &&
                dt1.Day == dt2.Day
               )
            {
                return true;
            }
            else
            {
                return false;
            }
        }





    }
}
