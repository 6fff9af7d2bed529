/*
 * Carries the request and reply shapes for asking when file sync archives last changed. A request
 * lists topic Guids. The _V1 payload returns a list of topic-and-timestamp pairs beside its own
 * error text, and the outer result adds an Errors flag and a second ErrorMessage. None of these
 * classes has JSON attributes, so a serializer's defaults decide which members travel.
 */
using System;
using System.Collections.Generic;


namespace RenraTec.Sync
{


    public class FileSyncArchiveChangedDate_V1
    {
        public Guid FileSyncTopicID { get; set; }
        public long OpTimeStamp { get; set; }

        public FileSyncArchiveChangedDate_V1()
        {
            FileSyncTopicID = Guid.Empty;
            // -1 marks a pair whose timestamp was never set. The two-argument constructor stores
            // whatever value it is given.
            OpTimeStamp = -1;
        }

        public FileSyncArchiveChangedDate_V1(Guid fileSyncTopicID, long opTimeStamp)
        {
            FileSyncTopicID = fileSyncTopicID;
            OpTimeStamp = opTimeStamp;
        }
    }


    public class GetFileSyncArchivesChangedDatesRequest_V1
    {
        public List<Guid> FileSyncTopicIDs { get; set; }

        public GetFileSyncArchivesChangedDatesRequest_V1()
        {
            FileSyncTopicIDs = new List<Guid>();
        }
    }
    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncArchivesChangedDatesResult
    {
        public GetFileSyncArchivesChangedDatesResult_V1 Result;
        public bool Errors;
        public string ErrorMessage = "";
    }

    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncArchivesChangedDatesResult_V1
    {
        public List<FileSyncArchiveChangedDate_V1> TopicsChangedDates { get; set; }
        public string ErrorMessage { get; set; }

        public GetFileSyncArchivesChangedDatesResult_V1()
        {
            TopicsChangedDates = new List<FileSyncArchiveChangedDate_V1>();
            ErrorMessage = "";
        }
    }

}
