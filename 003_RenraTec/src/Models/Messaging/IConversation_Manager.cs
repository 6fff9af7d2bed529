/*
 * Turns a conversation's last-change time, stored as UTC ticks, into a short local-time label. It
 * uses "Today" or "Yesterday" plus a clock time when it can, and otherwise month and day, adding
 * the year only when that differs from the current year.
 */
using System;
using System.Globalization;

namespace RenraTec.Models.Messaging
{
    public static class IConversation_Manager
    {
        public static string DateChangedString(this IConversation conversation)
        {
            string returnString = "";
            DateTime convoDateChanged = new DateTime(conversation.DateChangedTicks, DateTimeKind.Utc).ToLocalTime();
            DateTime now = DateTime.UtcNow.ToLocalTime();
            // Local midnight of the current day. The tests below use >, so a change at exactly
            // midnight is labelled with the previous day.
            DateTime today = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, DateTimeKind.Local);
            DateTime yesterday = today.AddDays(-1);

            if (convoDateChanged > today)
            {
                returnString = "Today " + convoDateChanged.ToString("h:mm tt", CultureInfo.InvariantCulture);
            }
            else if (convoDateChanged > yesterday)
            {
                returnString = "Yesterday " + convoDateChanged.ToString("h:mm tt", CultureInfo.InvariantCulture);
            }
            else if (now.Year == convoDateChanged.Year)
            {
                // Example: a change on March 5 of the current year at 14:30 renders as "Mar 5,
                // 2:30 PM" under an English culture.
                returnString = convoDateChanged.ToString("MMM d, h:mm tt");
            }
            else
            {
                returnString = convoDateChanged.ToString("MMM d, yyyy h:mm tt");
            }

            return returnString;
        }
    }
}
