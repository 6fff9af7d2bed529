// Stands in for FO.NET (assembly Fonet), the XSL-FO to PDF renderer, which is not served on NuGet:
// it hands the .fo file on to Debian's Apache FOP (`fop -fo in.fo -pdf out.pdf`).
using System;
using System.Diagnostics;

namespace Fonet
{
    public class FonetDriver
    {
        public static FonetDriver Make()
        {
            return new FonetDriver();
        }

        /// <summary>Renders the XSL-FO file at foPath into a PDF at pdfPath; throws when fop fails.</summary>
        public void Render(string foPath, string pdfPath)
        {
            var startInfo = new ProcessStartInfo("fop") { RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add("-fo");
            startInfo.ArgumentList.Add(foPath);
            startInfo.ArgumentList.Add("-pdf");
            startInfo.ArgumentList.Add(pdfPath);
            using (var process = Process.Start(startInfo))
            {
                process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("fop failed (" + process.ExitCode + "): " + error);
                }
            }
        }
    }
}
