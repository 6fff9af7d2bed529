/*
 * Carries the request and reply for asking when file sync topics last changed, and matches the
 * archive variant in shape. A request lists topic Guids. The _V1 payload returns a list of
 * topic-and-timestamp pairs plus error text, wrapped by a result holding Errors and another
 * ErrorMessage.
 */
using System;
using System.Collections.Generic;


namespace RenraTec.Sync
{


    public class FileSyncTopicChangedDate_V1
    {
        public Guid FileSyncTopicID { get; set; }
        public long OpTimeStamp { get; set; }

        public FileSyncTopicChangedDate_V1()
        {
            FileSyncTopicID = Guid.Empty;
            // -1 flags a pair built without a timestamp. The two-argument constructor stores
            // whatever it is given.
            OpTimeStamp = -1;
        }

        public FileSyncTopicChangedDate_V1(Guid fileSyncTopicID, long opTimeStamp)
        {
            FileSyncTopicID = fileSyncTopicID;
            OpTimeStamp = opTimeStamp;
        }
    }


    public class GetFileSyncTopicsChangedDatesRequest_V1
    {
        public List<Guid> FileSyncTopicIDs {  get; set; }

        public GetFileSyncTopicsChangedDatesRequest_V1()
        {
            // Starts empty, so an unfilled request sends no topic IDs rather than null.
            FileSyncTopicIDs = new List<Guid>();
        }
    }
    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncTopicsChangedDatesResult
    {
        public GetFileSyncTopicsChangedDatesResult_V1 Result;
        public bool Errors;
        public string ErrorMessage = "";
    }

    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncTopicsChangedDatesResult_V1
    {
        public List<FileSyncTopicChangedDate_V1> TopicsChangedDates { get; set; }
        public string ErrorMessage { get; set; }

        public GetFileSyncTopicsChangedDatesResult_V1()
        {
            TopicsChangedDates = new List<FileSyncTopicChangedDate_V1>();
            ErrorMessage = "";
        }
    }
}
