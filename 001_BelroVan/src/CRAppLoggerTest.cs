/*
 * Runs a smoke test of CRAppLogger1. It creates a loggertest subfolder under a fixed base folder,
 * but only when that base folder already exists, and logs one error and one debug message there.
 */
using System.IO;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class CRAppLoggerTest
    {
        public void Test1()
        {
            //test logging
            string folderPath = "/sdcard/data/croprecordsx";
            if (Directory.Exists(folderPath))
            {
                string subFolder = Path.Combine(folderPath, "loggertest");
                if (!Directory.Exists(subFolder))
                {
                    Directory.CreateDirectory(subFolder);
                }

                CRAppLogger1 l = new CRAppLogger1(Path.Combine(subFolder, "TestLog1.txt"), "V1");
                // These are Microsoft.Extensions.Logging extension methods that route through Log,
                // so only the error entry reaches TestLog1.txt. Both entries go to the console.
                l.LogError("ErrorMessage1");
                l.LogDebug("DebugMessage1");
            }
        }
    }
}
