/*
 * Decides which files and folders a file sync crawl skips, and whether a folder already belongs to
 * a different sync topic. The constructor takes the rule repository from the data context and
 * starts every exclusion list empty. Until Load has been awaited and has replaced those lists with
 * stored rules, ExcludeFile and ExcludeFolder exclude nothing. DirectoryPartOfAnotherTopic can
 * only return true after SetFileSyncTopics has filled TopicPaths. Every check is a whole-string,
 * case-insensitive match, never a prefix match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RenraTec.Models.FileSync
{
    public class FileSyncCrawlerConfig
    {
        private ICRDataContext dataContext;
        private IFileSyncRuleRepository fileSyncRuleRepository;

        public List<string> DirectoryNameExclusions { get; set; }
        public List<string> DirectoryPathExclusions { get; set; }
        public List<string> FileNameExclusions { get; set; }
        public List<string> FilePathExclusions { get; set; }
        public List<string> FileExtensionExclusions { get; set; }

        public List<FileSyncTopicPathStub> TopicPaths { get; set; }

        public FileSyncCrawlerConfig(ICRDataContext dataContext)
        {
            this.dataContext = dataContext;
            fileSyncRuleRepository = dataContext.GetFileSyncRuleRepository();
            DirectoryNameExclusions = new List<string>();
            DirectoryPathExclusions = new List<string>();
            FileNameExclusions = new List<string>();
            FilePathExclusions = new List<string>();
            FileExtensionExclusions = new List<string>();
        }

        /// <summary>
        /// Awaits the five repository queries one after another and replaces each list with its
        /// result. If a later query throws, the lists loaded before it keep their new values.
        /// ConfigureAwait(false) lets the remaining steps resume on any thread.
        /// </summary>
        public async Task Load()
        {
            DirectoryNameExclusions = await fileSyncRuleRepository.FileSyncDirectoryNameExclusions().ConfigureAwait(false);
            DirectoryPathExclusions = await fileSyncRuleRepository.FileSyncDirectoryPathExclusions().ConfigureAwait(false);
            FileNameExclusions = await fileSyncRuleRepository.FileSyncFileNameExclusions().ConfigureAwait(false);
            FilePathExclusions = await fileSyncRuleRepository.FileSyncFilePathExclusions().ConfigureAwait(false);
            FileExtensionExclusions = await fileSyncRuleRepository.FileSyncFileExtensionExclusions().ConfigureAwait(false);
        }

        /// <summary>
        /// Tests the full path, then the name, then the extension, and returns true on the first
        /// case-insensitive exact hit. An extension entry must be written in the same form that
        /// fileInfo.Extension returns. Any exception is logged with code ERR344 and thrown again.
        /// </summary>
        public bool ExcludeFile(ICRFileInfo fileInfo)
        {
            try
            {
                if (FilePathExclusions.Contains(fileInfo.FullName.ToString(), StringComparer.OrdinalIgnoreCase))
                    return true;

                if (FileNameExclusions.Contains(fileInfo.Name, StringComparer.OrdinalIgnoreCase))
                    return true;

                if (FileExtensionExclusions.Contains(fileInfo.Extension, StringComparer.OrdinalIgnoreCase))
                    return true;

                return false;

            }
            catch (Exception exc)
            {
                dataContext.Logger.Error("ERR344 - FileSyncCrawlerConfig.ExludeFile " + exc.ToString());
                throw exc;
            }

        }

        /// <summary>
        /// A path entry matches only that exact directory, so this check does not exclude a child
        /// folder through its parent's path entry.
        /// </summary>
        public bool ExcludeFolder(ICRDirectoryInfo directoryInfo)
        {
            var folderName = directoryInfo.Name;

            if(DirectoryNameExclusions.Contains(folderName, StringComparer.OrdinalIgnoreCase))
                return true;

            if (DirectoryPathExclusions.Contains(directoryInfo.FullName.ToString(), StringComparer.OrdinalIgnoreCase))
                return true;

            return false;
        }

        /// <summary>
        /// Rebuilds TopicPaths from scratch, copying only the ID and folder path of each topic;
        /// earlier entries are dropped.
        /// </summary>
        public void SetFileSyncTopics(List<IFileSyncTopic> fileSyncTopics)
        {
            TopicPaths = new List<FileSyncTopicPathStub>();
            foreach (var fileSyncTopic in fileSyncTopics)
            {
                FileSyncTopicPathStub fileSyncTopicPath = new FileSyncTopicPathStub();
                fileSyncTopicPath.FileSyncTopicID = fileSyncTopic.FileSyncTopicID;
                fileSyncTopicPath.FolderPath = fileSyncTopic.FolderPath;
                TopicPaths.Add(fileSyncTopicPath);
            }

        }

        /// <summary>
        /// Skips entries with the given topic ID, so a topic never conflicts with itself. Example:
        /// topic A is at C:\Data and topic B at c:\data; asking for A with C:\Data finds B and
        /// returns true.
        /// </summary>
        public bool DirectoryPartOfAnotherTopic(Guid FileSyncTopicID, FilePathApp FolderPath)
        {
            if(
                TopicPaths != null &&
                TopicPaths.Any(t => t.FileSyncTopicID != FileSyncTopicID &&
                            String.Equals(t.FolderPath.ToString(), FolderPath.ToString(), StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }

            return false;
        }
    }
}
