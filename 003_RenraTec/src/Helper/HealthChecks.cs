/*
 * Reports liveness to a health-check service by requesting a ping URL built from a GUID, and
 * retries after a delay when the failure message shows a 403 or 500 response. A separate method
 * tests whether the service's status badge can be fetched and parsed, and it logs and emails any
 * failure.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;

namespace RenraTec.Helper
{
    public class HealthChecks
    {
        public static bool Ping(string guid)
        {
            return Ping(new Guid(guid));
        }

        public static bool Ping(Guid guid)
        {
            return Ping(guid, defaultRetriesOnAFailedPing);
        }

        /// <summary>
        /// Returns true only when the response text starts with "OK". With the default of 3, up to
        /// four requests are made. A 403 or 500 failure waits and recurses with one fewer retry,
        /// any other failure returns false while retries remain, and once retriesRemaining is 0
        /// every exception is rethrown to the caller.
        /// </summary>
        public static bool Ping(Guid guid,int retriesRemaining)
        {
            try
            {
                var httpResponse = HTTP.HttpGet(domain + guid.ToString());
                if (httpResponse.StartsWith("OK"))
                { 
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                if (retriesRemaining > 0)
                { 
                    // (403) Forbidden
                    // (500) Internal Server Error.
                    if (IsThisAHealthChecksExceptionReasonToRetry(e.Message))
                    { 
                        Delay.ThreadedDelay(60);
                        return Ping(guid, retriesRemaining - 1);
                    }
                }
                else
                {
                    throw;
                }
            }
            return false;
        }

        public static bool IsThisAHealthChecksExceptionReasonToRetry(string message)
        {
            if (message.Contains("(403) Forbidden") || message.Contains("(500) Internal Server Error."))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The health checks server has occasionally been reported to be down for several days at a time
        /// It would spam the cli as Exceptions were thrown, so as a workaround we now check that its status can be read before pinging it.
        /// </summary>
        /// <returns></returns>
        public static bool IsHealthChecksOperational()
        {
            try
            {
                // Read health checks status from the health checks server
                string HealthChecksStatusJson = HTTP.HttpGet("https://healthchecks.example/badge/BADGE_ID_PLACEHOLDER/BADGE_KEY_PLACEHOLDER/healthchecksmonitor.json"); 
                HealthChecksStatus hcs = JsonConvert.DeserializeObject<HealthChecksStatus>(HealthChecksStatusJson);

                // The result only shows that the status could be fetched and deserialized. A JSON
                // body of null leaves hcs null, so reading its status throws, control lands in the
                // catch, and the method returns false.
                _ = hcs.status == "up";
                return true;
            }
            catch (Exception e)
            {
                string m = TimeStamped.StringMessage(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Exception. " + e.Message + ". StackTrace = " + e.StackTrace);
                TimeStamped.WriteLine(m);
                Email.sendCriticalEmail(m, "developer@company.example", "debug@vendor.example");
                return false;
            }
        }

        /// <summary>
        /// Each ping URL is this prefix followed by the GUID in its default hyphenated lowercase
        /// form.
        /// </summary>
        static readonly string domain = "https://healthchecks.example/ping/";
        static readonly int defaultRetriesOnAFailedPing = 3;
    }

    /// <summary>
    /// Newtonsoft.Json fills these fields from keys of the same name. A key missing from the JSON
    /// leaves its field at int.MinValue or the empty string.
    /// </summary>
    public class HealthChecksStatus
    {
        public string status = string.Empty;
        public int total = int.MinValue;
        public int grace = int.MinValue;
        public int down = int.MinValue;
    }
}
