/*
 * Defines the request to refresh cached history for a list of file sync topics, and its result.
 * These types carry no JSON attributes, so the serializer's default rules decide what is written.
 */
using System.Collections.Generic;
using System;


namespace RenraTec.Sync
{
    public class FileSyncUpdateTopicHistoryCache2Request_V1
    {
        public List<Guid> FileSyncTopicIDs { get; set; }
        public FileSyncUpdateTopicHistoryCache2Request_V1()
        {
            FileSyncTopicIDs = new List<Guid>();
        }
    }

    public class FileSyncUpdateTopicHistoryCache2Result_V1
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public FileSyncUpdateTopicHistoryCache2Result_V1()
        {
            // Starts as failure with an empty message, so Success must be set explicitly when the
            // call works.
            Success = false;
            ErrorMessage = "";
        }
    }

    public class UpdateFileSyncTopicHistoryCache2Result
    {
        public FileSyncUpdateTopicHistoryCache2Result_V1 Result;
        public bool Errors = false;
        public string ErrorMessage = "";
    }
}
