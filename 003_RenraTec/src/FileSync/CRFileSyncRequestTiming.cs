/*
 * Collects timing for one sync request in two forms. Timing points are stamped in sequence, and
 * each one stores the milliseconds since the point before it. General timings are durations
 * measured elsewhere and stored as given. FileSyncCache uses the general form to attach its
 * batch-query and save times to each upload request.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.FileSync
{
    public class CRFileSyncRequestTiming
    {
        /// <summary>
        /// Passes the last point's timestamp into the new point and then keeps the new point's
        /// timestamp, so the points must be added in time order. The first point has no predecessor
        /// and keeps an ElapsedMilliseconds of 0.
        /// </summary>
        public void AddTimingPoint(string description)
        {
            var x = new CRFleSyncRequestTimingPoint(description, previousTimeStamp);
            TimingPoints.Add(x);
            previousTimeStamp = x.TimeStamp;
        }

        public void AddGeneralTiming(string description, double elapsedMilliseconds)
        {
            var x = new CRFleSyncRequestGeneralTiming(description, elapsedMilliseconds);
            GeneralTiming.Add(x);
        }

        /// <summary>
        /// Null until the first timing point is added; this is what makes the first point's elapsed
        /// time zero.
        /// </summary>
        private DateTime? previousTimeStamp = null;

        public List<CRFleSyncRequestTimingPoint> TimingPoints = new List<CRFleSyncRequestTimingPoint>();
        public List<CRFleSyncRequestGeneralTiming> GeneralTiming = new List<CRFleSyncRequestGeneralTiming>();
    }
    public class CRFleSyncRequestTimingPoint
    {
        /// <summary>
        /// Property initializers run before the constructor body, so TimeStamp already holds the
        /// current UTC time when the gap is computed. Example: a previous point at 12:00:00.000 and
        /// this one at 12:00:00.250 give 250.
        /// </summary>
        public CRFleSyncRequestTimingPoint(string description, DateTime? previousTimeStamp)
        {
            Description = description;
            if (previousTimeStamp.HasValue)
            {
                var x = TimeStamp - previousTimeStamp.Value;
                this.ElapsedMilliseconds = x.TotalMilliseconds;
            }
        }

        public DateTime TimeStamp { get;} = DateTime.UtcNow;
        public string Description { get;}
        public double ElapsedMilliseconds { get; }
    }
    /// <summary>
    /// Stores an externally measured duration together with its description, with no link to the
    /// timing points or their order.
    /// </summary>
    public class CRFleSyncRequestGeneralTiming
    {
        public CRFleSyncRequestGeneralTiming(string description, double elapsedMilliseconds)
        {
            Description = description;
            this.ElapsedMilliseconds = elapsedMilliseconds;
        }

     
        public string Description { get; }
        public double ElapsedMilliseconds { get; }
    }
}
