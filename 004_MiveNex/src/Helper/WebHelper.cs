/*
 * Downloads a URL's response body into a local file with a blocking request and reports success as
 * a bool instead of throwing.
 */
using System; using System.IO; using System.Net; using System.Diagnostics;
namespace MiveNex.Helper {
	internal class WebHelper {
		internal static bool DownloadFile(String requestURI, String destinationFileName) {
			bool results = false;
			try { HttpWebRequest requestFile = HttpWebRequest.CreateHttp(requestURI);
				using (HttpWebResponse responseFile = (HttpWebResponse)requestFile.GetResponse()) {
					using (Stream outStream = System.IO.File.Create(destinationFileName)) {
						using (Stream webResponseStream = responseFile.GetResponseStream()) {
							webResponseStream.CopyTo(outStream);
							// This is set only after the whole body is copied, so a failure
							// mid-copy is caught below and returns false, leaving a partial file
							// behind.
							results = true;
						}
					}
					responseFile.Close();
				}
			} catch (Exception e) {
				Debug.WriteLine("Exception: " + e.ToString());
				results = false;
			}
			return results;
		}
	}
}
