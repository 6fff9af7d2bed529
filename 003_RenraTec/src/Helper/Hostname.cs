/*
 * Identifies the local computer. One method returns a host name with fallbacks, and the others
 * compare the DNS host name against fixed names to classify the machine.
 */
using System;
namespace RenraTec.Helper
{
    public class Hostname
    {
        /// <summary>
        /// Get the hostname of this computer
        /// Example: PC-01d or ubuntu
        /// </summary>
        /// <returns></returns>
        public static string Is()
        {
            // Prefers Environment.MachineName, then Dns.GetHostName, and returns the literal
            // UNKNOWN_HOSTNAME only when both are null or empty. The DNS name is looked up a
            // second time for the return value.
            if (string.IsNullOrEmpty(Environment.MachineName))
            {
                if (string.IsNullOrEmpty(System.Net.Dns.GetHostName()))
                {
                    return "UNKNOWN_HOSTNAME";
                }
                else
                {
                    return System.Net.Dns.GetHostName();
                }
            }
            else
            {
                return Environment.MachineName;
            }
        }

        /// <summary>
        /// Matches the DNS host name exactly and case-sensitively against sixteen fixed names and
        /// returns true on the first hit. Each comparison calls Dns.GetHostName again. The method
        /// works from that name rather than from Is(), so Environment.MachineName plays no part.
        /// </summary>
        public static bool IsADevelopmentComputerOfDalvoriaBraleFens()
        {
            if (System.Net.Dns.GetHostName() == "dev-host-01.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-02.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-03.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-04.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-05.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-06.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-07.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-08.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-09.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-10.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-11.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-12.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-13.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-14.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-15.example")
            {
                return true;
            }
            if (System.Net.Dns.GetHostName() == "dev-host-16.example")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lowercases both sides, so unlike the list above this comparison ignores case, and a host
        /// reported as WORKSTATION-A.EXAMPLE still matches.
        /// </summary>
        public static bool IsValviTorsComputer()
        {
            if (System.Net.Dns.GetHostName().ToLower() == "workstation-a.example".ToLower())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same case-insensitive match as the previous method, against a different single
        /// name.
        /// </summary>
        public static bool IsGarvoNexsComputer()
        {
            if (System.Net.Dns.GetHostName().ToLower() == "workstation-b.example".ToLower())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for either of two names, so the test webserver counts as a production
        /// webserver here. Both matches are exact and case-sensitive.
        /// </summary>
        public static bool IsAProductionWebserverWithinTheFirewall()
        {
            if (System.Net.Dns.GetHostName() == "webserver-prod.example")
            {
                return true;
            }
            
            if (System.Net.Dns.GetHostName() == "webserver-test.example") // Test webserver
            {
                return true;
            }
            
            return false;
        }
    }
}
