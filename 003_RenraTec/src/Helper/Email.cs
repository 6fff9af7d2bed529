/*
 * Sends diagnostic and notification emails over SMTP. Each sender builds a MailMessage and a new
 * SmtpClient aimed at a fixed host and port, and fills the body through generateEmailBody, which
 * puts local time, UTC time, host name and local IPv4/IPv6 addresses ahead of the caller's text.
 * sendDebugEmailREAL and sendDebugEmail first log the message, then drop it if it contains any of
 * a set of known substrings. Only sendDebugEmailREAL rate-limits, using the shared static fields
 * lastEmailSent and rateInterval. All senders except sendDebugEmailRegardlessOfRateLimiting catch
 * and log every exception rather than rethrowing, so a mail failure does not stop the caller.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Reflection;

namespace RenraTec.Helper
{
    public class Email
    {
        /// <summary>
        /// Holds local time (it is set from DateTime.Now) and is static, so all callers in the
        /// process share one rate window. It starts at MinValue, so the first call to
        /// sendDebugEmailREAL always passes the rate check. No other method here reads or updates
        /// it.
        /// </summary>
        public static DateTime lastEmailSent = DateTime.MinValue;
        /// <summary>
        /// Minimum gap in seconds between emails from sendDebugEmailREAL; 600 is ten minutes.
        /// Example: if the last send was at 10:00:00, a call at 10:09:59 is skipped and one at
        /// 10:10:01 is sent.
        /// </summary>
        public static double rateInterval = 600;

        /// <summary>
        /// Builds the body as: a line with local time, UTC time and host name, then one line each
        /// for the local IPv4 and IPv6 addresses, a blank line, and then the caller's message
        /// unchanged.
        /// </summary>
        private static string generateEmailBody(string message)
        {
            return "Message sent: " + DateTime.Now.ToString() + "(local time quoted by computer) " + DateTime.UtcNow.ToString() + "(real UTC time) from hostname '"
                + Helper.Hostname.Is() + "'.\n"
                + "IPV4 is " + Helper.IP.GetLocalIPV4Address() + ".\n"
                + "IPV6 is " + Helper.IP.GetLocalIPV6Address() + ".\n\n" + message;
        }

        public static void sendDebugEmailREAL(string message)
        {
            try
            {
                // Logging happens before the filter and the rate check, so even suppressed or
                // rate-limited messages appear in the log.
                Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + (message));

                // The filter uses Contains, which is case-sensitive, so a match needs exact casing
                // and spacing. A null message throws here and goes to the catch block, so nothing
                // is sent.
                if (message.Contains("CompanyOrFarm  is not enabled, so not requesting any details for this COF.")
                    || message.Contains("because this is a zip file that contains ../ records")
                    || message.Contains("Skipping over CompanyOrFarm Example Grower Co (59f76451-a698-4713-a4a1-51a5632da12f) which has valid token expiry (10/9/2020 7:12:40 AM), because it's referenced to sandboxapi.deere.com.")
                    || message.Contains("Skipping over CompanyOrFarm Sample Person (db974778-e6e1-4736-a63f-210ec9069c9b) which has valid token expiry (9/30/2020 1:00:47 PM), because it's referenced to sandboxapi.deere.com.")
                    || message.Contains("CompanyOrFarm Demo Producer is not enabled, so not requesting any details for this COF."))
                {
                    Helper.TimeStamped.WriteLine("Not going to send this message, it's a known one that I don't need to see.");
                }
                else
                {
                    DateTime nowLocalTime = DateTime.Now;

                    // The comparison is strict. A message that arrives exactly rateInterval
                    // seconds after the last send is still skipped.
                    if (nowLocalTime > lastEmailSent.AddSeconds(rateInterval))
                    {

                        Helper.TimeStamped.WriteLine("Sending email..." + message);

                        MailMessage mailMessage = new MailMessage("debug@sender.example", "debugMessage@sender.example");

                        SmtpClient smtp = new SmtpClient();
                        smtp.Port = 10025;
                        smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                        smtp.UseDefaultCredentials = false;
                        smtp.Host = "mail.sender.example";

                        mailMessage.Subject = System.Net.Dns.GetHostName().ToUpper() + ": Debug Message.";
                        mailMessage.Body = generateEmailBody(message);

                        // The timestamp is updated before Send. A send that throws still starts a
                        // new ten-minute window, so a failing mail server is not retried on every
                        // call.
                        lastEmailSent = nowLocalTime;
                        smtp.Send(mailMessage);
                    }
                    else Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Not going to send this message, I am rate limiting.");

                }
            }
            catch (Exception ex)
            {
                // Every failure is swallowed after logging, whether from filtering, building the
                // message or sending it, and control returns to the caller normally.
                Helper.TimeStamped.WriteLine("Sending email failed with error " + ex.Message + ":" + ex.StackTrace + " but I will keep on going anyway, this is only a debug email.");
            }
        }

        /// <summary>
        /// Uses the same log-then-filter pattern as sendDebugEmailREAL, with a wider filter list
        /// and no rate limit, so every unfiltered message is sent. It sends to port 9999, and the
        /// subject prefix can be overridden by the "hostname" environment variable.
        /// </summary>
        public static void sendDebugEmail(string message)
        {
            try
            {
                Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + (message));

                if (message.Contains("CompanyOrFarm  is not enabled, so not requesting any details for this COF.")
                    || message.Contains("because this is a zip file that contains ../ records")
                    || message.Contains("referenced to sandboxapi.deere.com")
                    || message.Contains("Skipping over CompanyOrFarm Example Grower Co (59f76451-a698-4713-a4a1-51a5632da12f) which has valid token expiry (10/9/2020 7:12:40 AM), because it's referenced to sandboxapi.deere.com.")
                    || message.Contains("Skipping over CompanyOrFarm Sample Person (db974778-e6e1-4736-a63f-210ec9069c9b) which has valid token expiry (9/30/2020 1:00:47 PM), because it's referenced to sandboxapi.deere.com.")
                        || message.Contains("CompanyOrFarm Demo Producer is not enabled, so not requesting any details for this COF.")
                    || message.Contains("Value cannot be null. (Parameter 's')"))
                {
                    Helper.TimeStamped.WriteLine("Not going to send this message, it's a known one that I don't need to see.");
                }
                else
                {
                    {

                        Helper.TimeStamped.WriteLine("Sending email..." + message);

                        MailMessage mailMessage = new MailMessage("debug@sender.example", "debugMessage@sender.example");

                        SmtpClient smtp = new SmtpClient();
                        smtp.Port = 9999;
                        smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                        smtp.UseDefaultCredentials = false;
                        smtp.Host = "mail.sender.example";

                        var hostname = Dns.GetHostName().ToUpper();
                        // IsNullOrWhiteSpace already covers null. An unset, empty or
                        // whitespace-only variable keeps the upper-cased DNS name. A set value is
                        // used exactly as given, without upper-casing.
                        if (Environment.GetEnvironmentVariable("hostname") != null && !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("hostname")))
                        {
                            hostname = Environment.GetEnvironmentVariable("hostname");
                        }
                        mailMessage.Subject = hostname + ": Debug Message.";
                        mailMessage.Body = generateEmailBody(message);

                        smtp.Send(mailMessage);
                    }

                }
            }
            catch (Exception ex)
            {
                Helper.TimeStamped.WriteLine("Sending email failed with error " + ex.Message + ":" + ex.StackTrace + " but I will keep on going anyway, this is only a debug email.");
            }
        }

        /// <summary>
        /// Has no filter and no rate limit: every call logs and then tries to send one notification
        /// to a fixed recipient on port 9999. The subject host prefix comes from the same
        /// environment-variable fallback used by sendDebugEmail.
        /// </summary>
        public static void sendValviTorEmail(string message)
        {
            {
                try
                {
                    Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + (message));


                    {
                        {

                            Helper.TimeStamped.WriteLine("Sending email..." + message);

                            MailMessage mailMessage = new MailMessage("NewDravinixWeatherStationNotification@sender.example", "stations@partner.example");

                            SmtpClient smtp = new SmtpClient();
                            smtp.Port = 9999;
                            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                            smtp.UseDefaultCredentials = false;
                            smtp.Host = "mail.sender.example";

                            var hostname = Dns.GetHostName().ToUpper();
                            if (Environment.GetEnvironmentVariable("hostname") != null && !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("hostname")))
                            {
                                hostname = Environment.GetEnvironmentVariable("hostname");
                            }
                            mailMessage.Subject = hostname + ": Notification Message of a new weather station.";
                            mailMessage.Body = generateEmailBody(message);

                            smtp.Send(mailMessage);
                        }

                    }
                }
                catch (Exception ex)
                {
                    Helper.TimeStamped.WriteLine("Sending email failed with error " + ex.Message + ":" + ex.StackTrace + " but I will keep on going anyway, this is only a debug email.");
                }
            }
        }

        /// <summary>
        /// Lets the caller choose the sender and recipient addresses, with defaults when they are
        /// omitted. It sends unfiltered and without a rate limit on port 10025, and uses the same
        /// subject as the debug emails.
        /// </summary>
        public static void sendCriticalEmail(string message, string from = "critical@sender.example", string to = "debug@sender.example")
        {
            {
                try
                {
                    Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + (message));


                    {
                        {

                            Helper.TimeStamped.WriteLine("Sending email..." + message);

                            MailMessage mailMessage = new MailMessage(from, to);

                            SmtpClient smtp = new SmtpClient();
                            smtp.Port = 10025;
                            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                            smtp.UseDefaultCredentials = false;
                            smtp.Host = "mail.sender.example";

                            var hostname = Dns.GetHostName().ToUpper();
                            if (Environment.GetEnvironmentVariable("hostname") != null && !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("hostname")))
                            {
                                hostname = Environment.GetEnvironmentVariable("hostname");
                            }
                            mailMessage.Subject = hostname + ": Debug Message.";
                            mailMessage.Body = generateEmailBody(message);

                            smtp.Send(mailMessage);
                        }

                    }
                }
                catch (Exception ex)
                {
                    Helper.TimeStamped.WriteLine("Sending email failed with error " + ex.Message + ":" + ex.StackTrace + " but I will keep on going anyway, this is only a debug email.");
                }
            }
        }

        /// <summary>
        /// Has no filter, no rate check and no try/catch, so any exception from building or sending
        /// the mail reaches the caller. It also does not update lastEmailSent, so it does not
        /// affect sendDebugEmailREAL's window.
        /// </summary>
        public static void sendDebugEmailRegardlessOfRateLimiting(string message)
        {
            Helper.TimeStamped.WriteLine("Sending email..." + message);

            MailMessage mailMessage = new MailMessage("debug@sender.example", "debugMessage@sender.example");

            SmtpClient smtp = new SmtpClient();
            smtp.Port = 10025;
            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtp.UseDefaultCredentials = false;
            smtp.Host = "mail.sender.example";

            mailMessage.Subject = System.Net.Dns.GetHostName().ToUpper() + ": Debug Message.";
            mailMessage.Body = generateEmailBody(message);

            smtp.Send(mailMessage);
        }


        public static void sendDebugEmailIfDalvoriaComputer(string message)
        {
            // Forwards to sendDebugEmail, not sendDebugEmailREAL, so the message still passes
            // through the substring filter but is never rate-limited. On any other host the call
            // does nothing.
            if (Helper.Hostname.IsADevelopmentComputerOfDalvoriaBraleFens()) sendDebugEmail(message);
        }
    }
}
