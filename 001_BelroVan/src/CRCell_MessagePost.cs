/*
 * Holds one posted message: its text, its author, a flag for the current user's own posts and a
 * post time. PostedDateString formats that time relative to the local clock at the moment it is
 * read. It always uses en-US month names and AM/PM. The constructor fills every property, so a new
 * cell shows an empty post stamped with its creation time.
 */
using System;

namespace BelroVan
{
    /// <summary>
    /// Cell to display a message post (reply) in a table
    /// </summary>
    public class CRCell_MessagePost : CRCell
    {
        /// <summary>
        /// String
        /// </summary>
        /// <returns></returns>
        public string Text { get; set; }

        /// <summary>
        /// DateTime
        /// </summary>
        /// <returns></returns>
        public DateTime PostDate { get; set; }

        /// <summary>
        /// String
        /// </summary>
        /// <returns></returns>
        public string PostedBy { get; set; }

        /// <summary>
        /// Bool
        /// </summary>
        /// <returns></returns>
        public bool PostedByMe { get; set; }

        /// <summary>
        /// String (Read only property)
        /// </summary>
        public string PostedDateString
        {
            get
            {
                string val = "";

                // Now is read once so every component comparison below sees the same instant.
                DateTime now = DateTime.Now; 
                // The checks narrow from year to month to day. A post from earlier today gives a
                // value like "Today 9:05 PM". One from another day this year gives the month
                // abbreviation, day and time. One from another year adds a comma and the
                // four-digit year.
                if (PostDate.Year == now.Year)
                {
                    if (PostDate.Month == now.Month)
                    {
                        if (PostDate.Day == now.Day)
                        {
                            val = "Today " + PostDate.ToString("h:mm tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                        }
                        else
                        {
                            val = PostDate.ToString("MMM-d h:mm tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                        }
                    }
                    else
                    {
                        val = PostDate.ToString("MMM-d h:mm tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                    }
                }
                else
                {
                    val = PostDate.ToString("MMM-d,yyyy h:mm tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                }

                return val;
            }
        }

        public CRCell_MessagePost() : base()
        {
            Text = "";
            PostDate = DateTime.Now;
            PostedBy = "";
            PostedByMe = false;
        }
    }
}
