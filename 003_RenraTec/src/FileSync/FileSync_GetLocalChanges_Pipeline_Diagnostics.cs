/*
 * Tracks diagnostic state for a local-change scanning pipeline and writes it to the debug log.
 * Pipeline stages call the Increment methods and AddEntry/RemoveEntry as work moves through them,
 * and every call takes one shared lock. WriteOutStatus uses that same lock, so it sees a
 * consistent snapshot of the counters and the pending-entry texts, together with the queue sizes
 * it reads from the attached pipeline's blocks. SetPipeline attaches the pipeline and starts a
 * fresh run by zeroing counters and clearing entries, so call it before the stages begin
 * reporting.
 */
using RenraTec.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RenraTec.FileSync
{

    public class FileSync_GetLocalChanges_Pipeline_Diagnostics
    {
        ICRDataContext dataContext;
        /// <summary>
        /// Single lock for the counters and the entries dictionary; Dictionary is not safe for
        /// concurrent writers, and each member that touches this state locks here.
        /// </summary>
        object _lock = new object();
        /// <summary>
        /// In-progress work items keyed by ID, each with a text that WriteOutStatus prints line by
        /// line.
        /// </summary>
        Dictionary<Guid, string> entries = new Dictionary<Guid, string>();
        FileSync_GetLocalChanges_Pipeline pipeline = null;
        /// <summary>
        /// Attaching a pipeline also clears earlier counts and entries, so each run reports from
        /// zero.
        /// </summary>
        public void SetPipeline(FileSync_GetLocalChanges_Pipeline pipeline)
        {
            this.pipeline = pipeline;
            this.ResetCounters();
        }
        public FileSync_GetLocalChanges_Pipeline_Diagnostics(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }
        private void ResetCounters()
        {
            checkLocalFileCount = 0;
            checkLocalDirectoryCount = 0;
            deleteFileSyncFileCount = 0;
            processRequestsTransformBlockCount = 0;
            processTopicsBlockCount = 0;
            insertBlockCount = 0;
            entries.Clear();
        }
        /// <summary>
        /// A duplicate ID is ignored, so the first text added for an ID is the one that is kept.
        /// </summary>
        public void AddEntry(Guid entryID, string entryText)
        {
            lock (_lock)
            {
                if (entries.ContainsKey(entryID) == false)
                {
                    entries.Add(entryID, entryText);
                }
            }
        }
        /// <summary>
        /// Removing an ID that was never added, or was already removed, does nothing.
        /// </summary>
        public void RemoveEntry(Guid entryID)
        {
            lock (_lock)
            {
                if (entries.ContainsKey(entryID) == true)
                {
                    entries.Remove(entryID);
                }
            }
        }
        public void IncrementCheckLocalFileCount() { lock (_lock) { checkLocalFileCount++; } }
        public void IncrementCheckLocalDirectoryCount() { lock (_lock) { checkLocalDirectoryCount++; } }
        public void IncrementDeleteFileSyncFileCount() { lock (_lock) { deleteFileSyncFileCount++; } }
        public void IncrementProcessRequestsTransformBlockCount() { lock (_lock) { processRequestsTransformBlockCount++; } }
        public void IncrementProcessTopicsBlockCount() { lock (_lock) { processTopicsBlockCount++; } }
        public void IncrementInsertBlockCount() { lock (_lock) { insertBlockCount++; } }
        public void IncrementDirectoriesPoppedCount() { lock (_lock) { directoriesPoppedCount++; } }
        private int checkLocalFileCount = 0;
        private int checkLocalDirectoryCount = 0;
        private int deleteFileSyncFileCount = 0;
        private int processRequestsTransformBlockCount = 0;
        private int processTopicsBlockCount = 0;
        private int insertBlockCount = 0;
        private int directoriesPoppedCount = 0;
        /// <summary>
        /// Builds the whole report inside the lock, so counters and entries cannot change while it
        /// is written, then sends it to the logger as one Debug message.
        /// </summary>
        public void WriteOutStatus()
        {
            lock (_lock)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("-------FileSync_GetLocalChanges_Pipeline_Diagnostics - Starting------");
                // With no pipeline attached, only the start and end marker lines are logged.
                if (pipeline != null)
                {
                    sb.AppendLine(string.Format("  inputBuffer.Count={0}", pipeline.inputBuffer.Count));
                    sb.AppendLine(string.Format("  processTopicsBlock.InputCount={0}", pipeline.processTopicsBlock.InputCount));
                    sb.AppendLine(string.Format("  checkRequestsBufferBlock.Count={0}", pipeline.checkRequestsBufferBlock.Count));
                    sb.AppendLine(string.Format("  processRequestsTransformBlock.InputCount={0}", pipeline.processRequestsTransformBlock.InputCount));
                    sb.AppendLine(string.Format("  batchInsertsBlock.OutputCount={0}", pipeline.batchInsertsBlock.OutputCount));
                    sb.AppendLine(string.Format("  insertBlock.InputCount={0}", pipeline.insertBlock.InputCount));
                    sb.AppendLine(string.Format("  CheckLocalFileCount={0}", checkLocalFileCount));
                    sb.AppendLine(string.Format("  CheckLocalDirectoryCount={0}", checkLocalDirectoryCount));
                    sb.AppendLine(string.Format("  DeleteFileSyncFileCount={0}", deleteFileSyncFileCount));
                    sb.AppendLine(string.Format("  Entries.Count={0}", entries.Count));
                    // Works on a list copy of the entry texts and prints them in the dictionary's
                    // enumeration order.
                    foreach (string t in entries.Select(t => t.Value).ToList())
                    {
                        sb.AppendLine(t);
                    }
                }
                sb.AppendLine("-------FileSync_GetLocalChanges_Pipeline_Diagnostics - Complete -------");
                dataContext.Logger.Debug(sb.ToString());
            }
        }
    }
}
