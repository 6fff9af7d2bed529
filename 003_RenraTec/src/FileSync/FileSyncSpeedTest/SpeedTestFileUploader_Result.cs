/*
 * Collects upload counters and timing and formats them as a throughput line under the description.
 */
using System;

namespace RenraTec.FileSync.FileSyncSpeedTest
{
    public class SpeedTestFileUploader_Result
    {
        public long TotalBytesUploaded { get; set; }
        public long NumberOfSuccessFullUploads { get; set; }
        public long NumberOfFailedUploads { get; set; }
        public long ElapsedMilliseconds { get; set; }

        public string SpeedTestDescription { get; set; } = "";
        public string GetResults()
        {
            // Bytes are divided by 1048576 to give MB, then by seconds. For example, 52428800
            // bytes in 10000 ms is 50 MB / 10 s = 5 MB/s, and times 8 that is 40 Mbps. Zero
            // elapsed time yields an infinite or NaN rate.
            double MB_Uploaded = Convert.ToDouble(this.TotalBytesUploaded) / 1048576.0;
            //Seconds Uploaded 
            double Seconds_Uploaded = Convert.ToDouble((Convert.ToDouble(this.ElapsedMilliseconds)) / 1000);
            // MB/sec
            double MB_Per_Second_Uploaded = MB_Uploaded / Seconds_Uploaded;


            double MegaBits_Per_Second_Uploaded = MB_Per_Second_Uploaded * 8;

            return this.SpeedTestDescription + System.Environment.NewLine + string.Format("Uploaded {0}, {1} bytes in {2} ms {3} Failed, {4} MB/s, {5} Mbps  ", this.NumberOfSuccessFullUploads, this.TotalBytesUploaded, this.ElapsedMilliseconds, this.NumberOfFailedUploads, MB_Per_Second_Uploaded.ToString("0.##"), MegaBits_Per_Second_Uploaded.ToString("0.##"));
        }
    }
}
