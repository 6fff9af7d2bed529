using System;

namespace RenraTec.Helper
{
    public class PeriodicTimer
    {
        //variable to hold the initial first run
        public DateTime firstRun = DateTime.MinValue;

        //an initial default time
        public DateTime mostRecentRunInitiated = DateTime.MinValue;

        //an initial default time
        public DateTime mostRecentRunCompleted = DateTime.MinValue;

        //AN initial default time
        public TimeSpan interval = TimeSpan.Zero;

        public PeriodicTimer()
        {
            mostRecentRunInitiated = System.DateTime.Now;
            mostRecentRunCompleted = mostRecentRunInitiated;

            //set the interval to default to every hour
            interval = new TimeSpan(1, 0, 0);
        }

        public PeriodicTimer(TimeSpan timeSpan)
        {
            mostRecentRunInitiated = System.DateTime.Now;
            mostRecentRunCompleted = mostRecentRunInitiated;

            interval = timeSpan;
        }

        public bool DoINeedToPerformARegularlyScheduledMaintananceRunNow()
        {
            DateTime now = DateTime.Now;
            TimeSpan diff = now.Subtract(mostRecentRunInitiated);

            //see how long it has been since we've run
            if (TimeSpan.Compare(diff, this.interval) < 0)
            {
                return false;
            }
            else if (TimeSpan.Compare(diff, this.interval) > 0)
            {
                return true;
            }
            else if (TimeSpan.Compare(diff, this.interval) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void start()
        {
            mostRecentRunInitiated = System.DateTime.Now;
        }

        public void end()
        {
            mostRecentRunCompleted = System.DateTime.Now;
        }
    }
}
