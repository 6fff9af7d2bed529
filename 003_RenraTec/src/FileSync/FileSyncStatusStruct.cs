/*
 * Holds the live state of one file-sync run: the stage, start, end and get-changes timestamps,
 * named counters, byte totals and a bounded queue of error messages. Several threads can touch it.
 * Counters, byte totals and the timestamp setters share one private lock, AutoFileSyncEnabled and
 * LastFileCrawled are volatile, and errors sit in a ConcurrentQueue. Reset starts a new run,
 * StartGetChanges and EndGetChanges bracket fetching server changes, and Done stamps the end time.
 * ToPortableStatus copies the state into the plain FileSyncStatusStructIPC for the app, and
 * empties the error queue while doing so.
 */
using System;
using System.Globalization;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RenraTec.FileSync.FileSyncStatusTracer;

namespace RenraTec.FileSync
{
    public class FileSyncStatusStruct
    {
        /// <summary>
        /// The initializer already creates a tracer, so the property is non-null whether or not the
        /// constructor replaces it.
        /// </summary>
        public FileSyncStatusTracer.FileSyncStatusTracer FileSyncStatusTracer { get; internal set; } = new FileSyncStatusTracer.FileSyncStatusTracer();
        FileSyncStage fileSyncStage = FileSyncStage.Stopped;
        /// <summary>
        /// The setter clears FileSyncStageCode, so a code for the Starting stage must be assigned
        /// after the stage, or it is lost.
        /// </summary>
        public FileSyncStage FileSyncStage
        {
            get
            {
                return fileSyncStage;
            }
            set
            {
                fileSyncStage = value;
                FileSyncStageCode = "";
            }
        }
        /// <summary>
        /// Shown only for the Starting stage, appended to its label in FileSyncStageString.
        /// </summary>
        public string FileSyncStageCode = "";

        public FileSyncStatusStruct(bool enableTracer)
        {
            if(enableTracer)
            {
                // Replaces the tracer from the initializer with a fresh instance.
                FileSyncStatusTracer = new FileSyncStatusTracer.FileSyncStatusTracer();
            }
        }

        /// <summary>
        /// Set false by StartGetChanges and Reset, true by EndGetChanges.
        /// </summary>
        public bool GetChangesComplete = false;

        public volatile bool AutoFileSyncEnabled = false;

        /// <summary>
        /// A missing key starts at 1; for example, two calls on a new key give 2.
        /// </summary>
        public void IncrementCounter(string key)
        {
            lock (_lock)
            {
                if(counters.ContainsKey(key))
                {
                    counters[key] = counters[key] + 1;
                }
                else
                {
                    counters.Add(key,1); 
                }
            }
        }

        /// <summary>
        /// A missing key starts at numToAdd; a negative value lowers the count.
        /// </summary>
        public void AddToCounter(string key, long numToAdd)
        {
            lock (_lock)
            {
                if (counters.ContainsKey(key))
                {
                    counters[key] = counters[key] + numToAdd;
                }
                else
                {
                    counters.Add(key, numToAdd);
                }
            }
        }

        /// <summary>
        /// Returns 0 for an unknown key, so a missing counter and one at zero look the same.
        /// </summary>
        public long GetValueOfCounter(string key)
        {
                        
            lock (_lock)
            {
                if(counters.ContainsKey(key))
                {
                    return counters[key];
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Copies the pairs while holding the lock, so callers can enumerate the list without it.
        /// </summary>
        public List<Tuple<string,long>> GetAllCounters()
        {
            List<Tuple<string,long>> retval = new List<Tuple<string,long>>();
            lock (_lock)
            {
                foreach(var kvp in counters)
                {
                    retval.Add(new Tuple<string,long>(kvp.Key,kvp.Value));
                }
            }
            return retval;
        }
      
        /// <summary>
        /// After adding, removes from the front until no more than 5000 remain, so the oldest
        /// messages are dropped first.
        /// </summary>
        public void AddErrorMessage(string msg)
        {
                ErrorMessages.Enqueue(msg);
                while (ErrorMessages.Count > 5000)
                {
                    string dequeuedItem = "";
                    ErrorMessages.TryDequeue(out dequeuedItem);
                }
           
        }
       
        private Guid _FileSyncStatusID = Guid.NewGuid();
        public Guid FileSyncStatusID
        {
            get { return _FileSyncStatusID; }
            set { _FileSyncStatusID= value; }
        }

      

        public string DirectoryName = "";
        public string TopicName = "";
        public volatile string LastFileCrawled = "";
        /// <summary>
        /// StartTime and EndTime start equal, and SyncTimeString reads that as a run still in
        /// progress.
        /// </summary>
        public DateTime StartTime = DateTime.UtcNow;
        public DateTime EndTime = DateTime.UtcNow;
        public Guid ClientDeviceID = Guid.Empty;
        public Guid ClientDeviceUserID = Guid.Empty;
        public DateTime GetChangesStartTimeStamp = DateTime.UtcNow;
        public DateTime GetChangesEndTimeStamp = DateTime.UtcNow;
        /// <summary>
        /// Renewed on each Reset, so each run gets a new value.
        /// </summary>
        public Guid FileSyncOpGroup = Guid.NewGuid();
        public ConcurrentQueue<string> ErrorMessages  = new ConcurrentQueue<string>();
        /// <summary>
        /// Guards counters, the byte totals and the timestamp updates below.
        /// </summary>
        private readonly object _lock = new object();
        private Dictionary<string, long> counters = new Dictionary<string, long>();
        
        /// <summary>
        /// DateTime.MinValue until assigned; nothing in this class assigns it, it is only copied
        /// into the portable status.
        /// </summary>
        public DateTime lastSyncCompletedTimeStamp = DateTime.MinValue;
        public long TotalBytesOnMachine
        {
            get
            {
                // Lock-guarded because a 64-bit read or write is not guaranteed atomic on every
                // platform.
                lock (_lock)
                {
                    return totalBytesOnMachine;
                }
            }
            set
            {
                lock (_lock)
                {
                    totalBytesOnMachine = value;
                }
            }
        }
        public long MaxBytesOnMachine
        {
            get
            {
                lock (_lock)
                {
                    return maxBytesOnMachine;
                }
            }
            set
            {
                lock (_lock)
                {
                    maxBytesOnMachine = value;
                }
            }
        }
        long totalBytesOnMachine = 0;
        long maxBytesOnMachine = 0;

        /// <summary>
        /// Adds and reads back in one locked step, so the returned total includes this addition
        /// even when other threads add at the same time; for example, 100 plus 50 returns 150.
        /// </summary>
        public long AddTotalBytesOnMachine(long fileSize)
        {
            long retval = 0;
            lock(_lock)
            {
                totalBytesOnMachine += fileSize;
                retval = totalBytesOnMachine;
            }
            return retval;

        }
        /// <summary>
        /// Does not clear error messages, byte totals, the tracer, AutoFileSyncEnabled,
        /// lastSyncCompletedTimeStamp or FileSyncStatusID; those carry over into the next run.
        /// </summary>
        public void Reset()
        {

            lock (_lock)
            {
                counters.Clear();
                // Goes through the property, so FileSyncStageCode is cleared as well.
                FileSyncStage = FileSyncStage.Stopped;
                LastFileCrawled = "";
                StartTime = DateTime.UtcNow;
                // Sets EndTime equal to StartTime, so elapsed time counts live until Done is
                // called.
                EndTime = StartTime;
                GetChangesStartTimeStamp = DateTime.UtcNow;
                GetChangesEndTimeStamp = DateTime.UtcNow;
                GetChangesComplete = false;
                FileSyncOpGroup = Guid.NewGuid();
            }
        }

       

        public void Done()
        {
            lock (_lock)
            {
                EndTime = DateTime.UtcNow;
            }
        }

        public void SetLastFileCrawled(string FileName)
        {
            lock (_lock)
            {
                LastFileCrawled = FileName;
            }
        }

        public void SetAutoFileSyncEnabled(bool autoFileSyncEnabled)
        {
            lock (_lock)
            {
                AutoFileSyncEnabled = autoFileSyncEnabled;
            }
        }

        /// <summary>
        /// Both stamps get the current time, so the phase starts with zero length.
        /// </summary>
        public void StartGetChanges()
        {
            lock (_lock)
            {
                GetChangesStartTimeStamp = DateTime.UtcNow;
                GetChangesEndTimeStamp = DateTime.UtcNow;
                GetChangesComplete = false;
            }
        }

        public void EndGetChanges()
        {
            lock (_lock)
            {
                GetChangesEndTimeStamp = DateTime.UtcNow;
                GetChangesComplete = true;

            }
        }
        /// <summary>
        /// Returns "" when stopped. While StartTime equals EndTime, it measures up to now; after
        /// Done, it uses the fixed span. For example, 1 day, 2 h, 3 min and 4 s formats as
        /// 01.02:03:04.
        /// </summary>
        public string SyncTimeString()
        {
            if (FileSyncStage == FileSyncStage.Stopped)
            {
                return "";
            }

            TimeSpan timeSpan = EndTime - StartTime;
            if (StartTime == EndTime)
                timeSpan = DateTime.UtcNow - StartTime;

            return timeSpan.ToString("dd\\.hh\\:mm\\:ss", CultureInfo.InvariantCulture);

        }
        /// <summary>
        /// Any stage not listed, including values added to the enum later, shows as "Unknown".
        /// </summary>
        public string FileSyncStageString()
        {
            switch (FileSyncStage)
            {
                case FileSyncStage.CrawlingDatabase:
                    return "Crawling Database";
                case FileSyncStage.CrawlingDirectories:
                    return "Crawling Directories";
                case FileSyncStage.GetChangesFromServer:
                    return "Getting Changes From Server";
                case FileSyncStage.FindingLocalChanges:
                    return "Find Local Changes";
                case FileSyncStage.SendChangesToServer:
                    return "Sending Changes To Server";
                case FileSyncStage.Stopped:
                    return "Stopped";
                case FileSyncStage.UploadingFiles:
                    return "Uploading Files";
                case FileSyncStage.DownloadingFiles:
                    return "Downloading Files";
                case FileSyncStage.WaitingForFilesToTransfer:
                    return "Waiting For Files To Transfer";
                case FileSyncStage.Starting:
                    return "Starting " + FileSyncStageCode;
                case FileSyncStage.ConfiguringTopics:
                    return "Configuring Topics";
                case FileSyncStage.ProcessingExistingFiles:
                    return "Processing Existing Files";
                case FileSyncStage.ProcessingChangesFromServer:
                    return "Processing Changes From Server";
                case FileSyncStage.ProcessingLocalChanges:
                    return "Processing Local Changes";
                case FileSyncStage.ReplacingFiles:
                    return "Replacing Files";
                case FileSyncStage.SyncComplete:
                    return "Sync Complete";
                case FileSyncStage.MovingTopics:
                    return "Moving Folders";
                case FileSyncStage.ApplyingFilters:
                    return "Processing Filter Changes";
                case FileSyncStage.UploadingErrorLogs:
                    return "Sending Error Logs";
                case FileSyncStage.CheckingConfiguration:
                    return "Checking Configuration";
                case FileSyncStage.PerformingMaintenance:
                    return "Performing Maintenance";
                
                default:
                    return "Unknown";

            }

        }

        /// <summary>
        /// Reads the locked values through their accessors. Apart from that, it does not hold the
        /// lock, so the copy is not one atomic snapshot.
        /// </summary>
        public FileSyncStatusStructIPC ToPortableStatus()
        {
            FileSyncStatusStructIPC retval = new FileSyncStatusStructIPC();

            retval.Counters = GetAllCounters();

            retval.ClientDeviceID = ClientDeviceID;
            retval.ClientDeviceUserID = ClientDeviceUserID;


            retval.DirectoryName = DirectoryName;
            retval.EndTime = EndTime;

            // Removes the messages from this object's queue as it copies them, so each message
            // reaches only one portable status.
            while(ErrorMessages.Count>0)
            {
                //add error messages
                string error = "";
                if (ErrorMessages.TryDequeue(out error))
                {
                    retval.ErrorMessages.Add(error);
                }
            }
            
            retval.FileSyncStageString = FileSyncStageString();
            retval.FileSyncStatusID = FileSyncStatusID;
            retval.GetChangesComplete = GetChangesComplete;
            retval.GetChangesEndTimeStamp = GetChangesEndTimeStamp ;
            retval.GetChangesStartTimeStamp = GetChangesStartTimeStamp;
            retval.LastFileCrawled = LastFileCrawled;
            retval.lastSyncCompletedTimeStamp = lastSyncCompletedTimeStamp ;
            retval.MaxBytesOnMachine = MaxBytesOnMachine;
            retval.StartTime = StartTime;
            retval.TopicName = TopicName;
            retval.TotalBytesOnMachine = TotalBytesOnMachine;
            retval.SyncTimeString = SyncTimeString();
            retval.AutoFileSyncEnabled = AutoFileSyncEnabled;
            return retval;

        }
    }

   


    //This will get communicated to the app
    public class FileSyncStatusStructIPC
    {
        public FileSyncStage FileSyncStage;
        public bool GetChangesComplete = false;
        public long TotalBytesOnMachine = 0;
        public long MaxBytesOnMachine = 0;
        public bool AutoFileSyncEnabled = false;

        /// <summary>
        /// Linear search that returns the first pair with a matching key, or 0 when there is none.
        /// </summary>
        public long GetCounterValue(string key)
        {
            Tuple<string, long> keyValuePair = Counters.FirstOrDefault(t => t.Item1 == key);

            if (keyValuePair != null)
                return keyValuePair.Item2;
            else
                return 0;
        }

        public Guid FileSyncStatusID = Guid.NewGuid();
        public string DirectoryName = "";
        public string TopicName = "";
        public string LastFileCrawled = "";
        public DateTime StartTime = DateTime.UtcNow;
        public DateTime EndTime = DateTime.UtcNow;
        public Guid ClientDeviceID = Guid.Empty;
        public Guid ClientDeviceUserID = Guid.Empty;
        public DateTime GetChangesStartTimeStamp = DateTime.UtcNow;
        public DateTime GetChangesEndTimeStamp = DateTime.UtcNow;
        public List<string> ErrorMessages = new List<string>();
        public DateTime lastSyncCompletedTimeStamp = DateTime.MinValue;
        public string SyncTimeString = "";
        public string FileSyncStageString = "";
        /// <summary>
        /// Filled from GetAllCounters, so it has one entry per key.
        /// </summary>
        public List<Tuple<string, long>> Counters = new List<Tuple<string, long>>();

        public FileSyncStatusStructIPC()
        {

        }
    }
}
