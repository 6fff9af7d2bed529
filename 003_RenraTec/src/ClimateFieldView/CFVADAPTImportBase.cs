/*
 * Holds one imported activity record: its import and company-or-farm IDs, processing and download
 * dates, the activity's ID, type, times and length, its field IDs, and two status flags.
 * ClearObject resets an instance so it can be filled again.
 */
using System;

namespace RenraTec.ClimateFieldView
{
    public class CFVADAPTImportBase
    {
        public Guid CfvADAPTImportID { get; set; } = Guid.Empty;
        public Guid CompanyOrFarmID { get; set; } = Guid.Empty;

        public DateTime ProcessingDate { get; set; }

        public DateTime DownloadDate { get; set; }

        //ActivityListFile JSON
        //metadata.createdDate
        public DateTime CfvCreatedDate { get; set; }
        public DateTime CfvUpdatedDate { get; set; }

        public string CfvActivityId { get; set; } = String.Empty;
        public DateTime CfvActivityDate { get; set; }
        public DateTime CfvActivityStartTime { get; set; }
        public DateTime CfvActivityEndTime { get; set; }
        public string CfvActivityType { get; set; } = String.Empty;

        //Length
        public long CfvActivityLength { get; set; }


        /// <summary>
        /// All field IDs are kept together in one string, and ClearObject resets it to
        /// String.Empty.
        /// </summary>
        public string CfvFieldIds { get; set; } = String.Empty;

        /// <summary>
        /// Resets every property to its default value: Guid.Empty, DateTime.MinValue (which is what
        /// new DateTime() gives), 0, String.Empty or false. The one exception is ProcessingDate,
        /// which is set to the current UTC time rather than cleared.
        /// </summary>
        public void ClearObject()
        {
            this.CfvADAPTImportID = Guid.Empty;
            this.CompanyOrFarmID = Guid.Empty;
            this.ProcessingDate = DateTime.UtcNow;

            this.DownloadDate = new DateTime();
            this.CfvCreatedDate = new DateTime();
            this.CfvUpdatedDate = new DateTime();
            this.CfvActivityDate = new DateTime();
            this.CfvActivityStartTime = new DateTime();
            this.CfvActivityEndTime = new DateTime();

            this.CfvActivityId = String.Empty;
            this.CfvActivityLength = 0;
            this.CfvActivityType = String.Empty;
            this.CfvFieldIds = String.Empty;

            this.Processed = false;
            this.ExistsInDatabase = false;
        }

        /// <summary>
        /// Both flags are left at false by ClearObject, so a reused instance never keeps the status
        /// of its earlier record.
        /// </summary>
        public bool Processed { get; set; }

        public bool ExistsInDatabase { get; set; }



    }
}
