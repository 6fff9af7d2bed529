/*
 * Moves files between this client and a sync server: it downloads URL content into a local file,
 * uploads a local file with an HTTP PUT, and sends a diagnostic file to a fixed server path. The
 * constructor stores the server address that UploadDiagnosticFile builds its URL from. Both
 * transfer methods loop over attempts until one succeeds or the count runs out, log each failed
 * attempt, and report the outcome in a result object instead of throwing. The file also declares
 * small data holders: two single-string templates, the upload result, and a SQLite-mapped blend
 * row whose constructor fills in defaults.
 */
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Globalization;

namespace BelroVan
{
    public class SyncWebService
    {
        string _WebServiceBaseAddress = "";
        string serverAddress = "";



        public SyncWebService(string ServerAddress)
        {
            serverAddress = ServerAddress;
            _WebServiceBaseAddress = "https://" + ServerAddress + "/Secure/SyncService.svc";
        }


        /// <summary>
        /// numberOfRetries is the total number of attempts. With 3, a run that fails twice and then
        /// succeeds makes three attempts; with 0 or less no request is made and Results keeps its
        /// defaults. Failures inside the loop are only written to the console; ErrorMessage is set
        /// only when the outer catch fires.
        /// </summary>
        public DownloadFileResult DownloadFileFromURL(String SourceURL, String FilePath, Int32 numberOfRetries)
        {
            DownloadFileResult Results = new DownloadFileResult();
            try
            {
                //Check to make sure the path in existance, else create it
                string folderPath = Path.GetDirectoryName(FilePath);
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }


                InternetConnection connection = new InternetConnection();            

                // The loop stops on the first successful write. With 3 attempts the first failure
                // logs "will retry 2 more times".
                while (numberOfRetries > 0 && !Results.Success)
                {

                    try
                    {
                        Byte[] Data = connection.webClientDownloadData(SourceURL);

                        // Path.Combine returns FilePath unchanged when it is absolute, and
                        // otherwise places it under Global.dataDirectory.
                        File.WriteAllBytes(Path.Combine(Global.dataDirectory, FilePath), Data);
                        Results.BytesDownloaded = Data.Length;
                        Results.Errors = false;
                        Results.Success = true;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(" File Download failed for " + SourceURL + " , will retry " + (numberOfRetries - 1).ToString(CultureInfo.InvariantCulture) + " more times.  ErrorMessage=" + e.ToString());
                        Results.Errors = true;
                        Results.Success = false;
                    }

                    numberOfRetries--;
                }

            }            
            catch (Exception e)
            {
                Results.Errors = true;
                Results.ErrorMessage = e.ToString();
            }

            return Results;
        }


        /// <summary>
        /// Same retry contract as the download: numberOfRetries counts total attempts, failures set
        /// Errors, and a missing source file is reported without any request being made.
        /// </summary>
        public UploadFileResult UploadFileToURL(String DestinationURL, String SourceFilePath, Int32 numberOfRetries)
        {
            UploadFileResult Results = new UploadFileResult();
            try
            {
                if (File.Exists(SourceFilePath))
                {
                    while (numberOfRetries > 0 && !Results.Success)
                    {
                        var stopwatch = System.Diagnostics.Stopwatch.StartNew();
                        try
                        {
                            // The file is reread on every attempt, so a retry sends the file's
                            // current contents.
                            Byte[] Data = File.ReadAllBytes(SourceFilePath);
                            HttpWebRequest PutRequest = (HttpWebRequest)HttpWebRequest.Create(DestinationURL);
                            PutRequest.Method = "PUT";
                            // 600000 ms is ten minutes, which applies to this request only.
                            PutRequest.Timeout = 600000;      //set a longer timeout just for this one

                            //Need to add a little more info to the ContentType on this request on Android.  Otherwise, it defaults to "app/x-www-form-urlencoded" (from System.Net.WebClient)
                            //that WCF fails on once it passes through the Nginx proxy.
                            PutRequest.ContentType = "";
                            // ContentLength must be set before GetRequestStream, because
                            // HttpWebRequest does not allow it to change once the request stream
                            // has been opened.
                            PutRequest.ContentLength = Data.Length;
                            System.IO.Stream buffStream = PutRequest.GetRequestStream();
                            buffStream.Write(Data, 0, Data.Length);
                            buffStream.Close();
 
                            using (var response = (HttpWebResponse)PutRequest.GetResponse())
                            {
                                // GetResponse throws a WebException for error statuses, which the
                                // catch below handles. This branch therefore only sees non-error
                                // statuses other than 200, such as 201 or 204, and treats them as
                                // failures that are retried.
                                if (response.StatusCode != HttpStatusCode.OK)
                                {
                                    Results.Success = false;
                                    Results.Errors = true;
                                   Global.Logger?.LogError($"SyncWebService-->UploadFileToURL Failed for {DestinationURL} with HttpsStatusCode={response.StatusCode}");
                                }
                                else
                                {
                                    Results.Success = true;
                                    Results.Errors = false;
                                }

                                response.Close();
                            }
                        }
                        catch (Exception e)
                        {
                            // The stopwatch is stopped before logging so that the message reports
                            // the time spent on this attempt.
                            stopwatch.Stop();
                            Global.Logger?.LogError(String.Format(" File Upload failed for {0} after {1} ms, will retry {2} more times.  ErrorMessage={3}", DestinationURL, stopwatch.ElapsedMilliseconds, (numberOfRetries - 1).ToString(CultureInfo.InvariantCulture), e.ToString()));
                            Results.Errors = true;
                            Results.Success = false;
                        }

                        numberOfRetries--;
                        stopwatch.Stop();
                    }
                }
                else
                {
                    Results.Errors = true;
                    Results.Success = false;
                    // The message is both returned and logged. Success stays false, so the caller
                    // sees a failure without any retry having happened.
                    Results.ErrorMessage = $"ERROR 8024 - Source File Does not exist {SourceFilePath}";
                    Global.Logger?.LogError(Results.ErrorMessage);
                }
            }
            catch (Exception e)
            {
                Results.Errors = true;
                Results.ErrorMessage = e.ToString();
            }

            return Results;
        }

       

        public UploadFileResult UploadDiagnosticFile(string filePath, string fileName)
        {
            // Encoding keeps characters such as spaces or "&" in the file name from breaking the
            // query string.
            var fnencoded = HttpUtility.UrlEncode(fileName);
            var destinationURL = $"https://{serverAddress}/diagnostics/uploadfiles?accesscode=accesscode1&fn={fnencoded}";
            // Makes two attempts in total.
            return UploadFileToURL(destinationURL, filePath, 2);
        }
    }




    public class JsonDataTemplate
    {
        public string jsondata = "";
    }


    public class ErrorLogTemplate
    {
        public string logfiletext = "";
    }

    /// <summary>
    /// Success and Errors default to false, and ErrorMessage starts empty rather than null, so
    /// callers can read it without a null check.
    /// </summary>
    public class UploadFileResult
    {
        public Boolean Success;
        public Boolean Errors;
        public String ErrorMessage = "";
    }


    /// <summary>
    /// SQLite row for a blend of up to six fertilizers. Each fertilizerIDn is paired with
    /// fertilizerPctn, whose values are read against fertilizerPctScale.
    /// </summary>
    public class BlendDB
    {
        [SQLite.PrimaryKeyAttribute]
        public string blendID { get; set; }
        public string farmID { get; set; }
        public string description { get; set; }
        public string fertilizerID1 { get; set; }
        public string fertilizerID2 { get; set; }
        public string fertilizerID3 { get; set; }
        public string fertilizerID4 { get; set; }
        public string fertilizerID5 { get; set; }
        public string fertilizerID6 { get; set; }
        public int fertilizerPct1 { get; set; }
        public int fertilizerPct2 { get; set; }
        public int fertilizerPct3 { get; set; }
        public int fertilizerPct4 { get; set; }
        public int fertilizerPct5 { get; set; }
        public int fertilizerPct6 { get; set; }
        public string colDescLine1 { get; set; }
        public string colDescLine2 { get; set; }
        public string defaultUnits { get; set; }
        public string applicationPeriod { get; set; }
        public bool obsolete { get; set; }
        public string vrShortName { get; set; }
        public bool liquid { get; set; }
        public int fertilizerPctScale { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// Every new instance gets a fresh GUID as its primary key, so two rows built with this
        /// constructor never collide. All string fields are set to non-null values.
        /// </summary>
        public BlendDB()
        {
            this.blendID = System.Guid.NewGuid().ToString();
            this.farmID = System.Guid.Empty.ToString();
            this.description = "";
            this.fertilizerID1 = System.Guid.Empty.ToString();
            this.fertilizerID2 = System.Guid.Empty.ToString();
            this.fertilizerID3 = System.Guid.Empty.ToString();
            this.fertilizerID4 = System.Guid.Empty.ToString();
            this.fertilizerID5 = System.Guid.Empty.ToString();
            this.fertilizerID6 = System.Guid.Empty.ToString();
            this.fertilizerPct1 = 0;
            this.fertilizerPct2 = 0;
            this.fertilizerPct3 = 0;
            this.fertilizerPct4 = 0;
            this.fertilizerPct5 = 0;
            this.fertilizerPct6 = 0;
            this.colDescLine1 = "";
            this.colDescLine2 = "";
            this.defaultUnits = "";
            this.applicationPeriod = "";
            this.obsolete = false;
            this.vrShortName = "";
            this.liquid = false;
            this.fertilizerPctScale = 10000;
            this.previousDateChanged = "0";
            // Stored as UtcNow.Ticks, counted in 100-nanosecond units, and formatted with the
            // invariant culture so the digits do not depend on the device locale.
            this.dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);


        }
    }
}
