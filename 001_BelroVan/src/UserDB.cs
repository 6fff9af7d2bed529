/*
 * SQLite row for a user account keyed by a string ID. The constructor gives each new instance a
 * fresh GUID and empty name, password, server and token, and sets automaticFileDownload to 1.
 */
using System;
using SQLite;


namespace BelroVan
{
public class UserDB
    {

        [PrimaryKey]
        public string userID { get; set; }

        public string userName { get; set; }

        public string password { get; set; }

        public string serverAddress { get; set; }

        public int numberOfUploadRecord { get; set; }

        public int defaultNewJobsToComplete { get; set; }

        public int automaticFileDownload { get; set; }

        /// <summary>
        /// The initializer keeps uploadString at "" rather than null, since the constructor does
        /// not set it.
        /// </summary>
        public string uploadString { get; set; } = "";

		public string firebaseToken { get; set; }

		public UserDB()
        {
            userID = Guid.NewGuid().ToString();
            userName = "";
            password = "";
            serverAddress = "";
            defaultNewJobsToComplete = 0;
            automaticFileDownload = 1;/*start with automatic file download on*/
            firebaseToken = "";
        }


    }
}
