// Stands in for Xamarin.Essentials' Email and Launcher (the served package throws on this
// platform): there is no mail app or browser here, so each prints what it would open.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The Xamarin.Essentials class also has Bcc, a body format and a constructor that takes
    /// subject, body and recipients.
    /// </summary>
    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
        public List<string> Cc { get; set; }
        public List<EmailAttachment> Attachments { get; set; }
    }

    public class EmailAttachment
    {
        public EmailAttachment(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine("Email to " + string.Join(", ", message.To ?? new List<string>())
                + (message.Cc == null ? "" : " cc " + string.Join(", ", message.Cc))
                + ": " + message.Subject);
            Console.WriteLine(message.Body);
            foreach (EmailAttachment attachment in message.Attachments ?? new List<EmailAttachment>())
                Console.WriteLine("Attachment: " + attachment.FullPath);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("Open " + uri);
            return Task.CompletedTask;
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
