/*
 * Collects download counters and timing and turns them into a throughput line under the
 * description.
 */
using System;

namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public class SpeedTestFileDownloader_Result
    {
        public long TotalBytesDownloaded { get; set; }
        public long NumberOfSuccessFullDownloads { get; set; }
        public long NumberOfFailedDownloads { get; set; }
        public long ElapsedMilliseconds { get; set; }

        public string SpeedTestDescription { get; set; } = "";
        public string GetResults()
        {
            // Dividing by 1048576 (2^20) gives megabytes; for example, 104857600 bytes over 20000
            // ms gives 100 MB / 20 s = 5 MB/s, and times 8 that is 40 Mbps. An ElapsedMilliseconds
            // of 0 makes the rate infinite, or NaN when no bytes were counted.
            double MB_Downloaded = Convert.ToDouble(this.TotalBytesDownloaded) / 1048576.0;
           //Seconds Downloaded 
            double Seconds_Downloaded = Convert.ToDouble((Convert.ToDouble(this.ElapsedMilliseconds)) / 1000);
            // MB/sec
            double MB_Per_Second_Downloaded = MB_Downloaded/Seconds_Downloaded;


            double MegaBits_Per_Second_Downloaded = MB_Per_Second_Downloaded*8;

            return this.SpeedTestDescription+System.Environment.NewLine+ string.Format("Downloaded {0}, {1} bytes in {2} ms {3} Failed, {4} MB/s, {5} Mbps  ", this.NumberOfSuccessFullDownloads,this.TotalBytesDownloaded,this.ElapsedMilliseconds,this.NumberOfFailedDownloads, MB_Per_Second_Downloaded.ToString("0.##"), MegaBits_Per_Second_Downloaded.ToString("0.##"));
        }
    }
}
