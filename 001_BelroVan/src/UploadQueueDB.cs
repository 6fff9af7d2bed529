/*
 * SQLite row for one pending upload: a JSON payload with its object type and row and user IDs,
 * plus status flags and an attempt count. The constructor starts these as not failed, not
 * succeeded and zero.
 */
using SQLite;

namespace BelroVan
{
	 public class UploadQueueDB
	{

		[PrimaryKey, AutoIncrement]
		public int uploadQueueDBID { get; set; }

		public string rowID { get; set; }

		public string userID { get; set; }

		public string objectType { get; set; }

			public string jsonToUpload { get; set; }

		public UploadQueueDB()
		{

			uploadFailed = false;
			errorMessage = "";
			uploadSucceeded = false;
			numberOfAttempts = 0;

		}


		public bool uploadFailed { get; set; }

		public string errorMessage { get; set; }

		public bool uploadSucceeded { get; set; }

		public int numberOfAttempts { get; set; }



	}
}
