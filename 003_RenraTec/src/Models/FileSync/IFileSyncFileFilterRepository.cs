/*
 * Stores file sync filters and works out which sync topics they affect. The abstract members
 * supply storage: load one filter or all of them, create a new one, and reach the data context.
 * The concrete methods build on these. They seed preset filters keyed by Description, remove
 * presets, and mark matching topics with FiltersChanged. The static manager decides whether a path
 * is excluded by the matching filter with the highest priority, and it turns a filter's company,
 * farm and field scope into display text. In every method that creates filters, the filters are
 * saved before topics are flagged.
 */
namespace RenraTec.Models.FileSync
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	using RenraTec.Helper;

	/// <summary>
	/// The preset methods avoid duplicates by Description. A preset is saved only when no existing
	/// filter has exactly that Description. Running a preset method twice adds nothing, but a
	/// filter whose Description was edited no longer counts, so its preset is created again.
	/// </summary>
	public abstract class IFileSyncFileFilterRepository
	{
		protected IFileSyncFileFilterRepository()
		{
		}

		public abstract Task<IFileSyncFileFilter> GetByID(Guid id);

		public abstract IFileSyncFileFilter CreateNew();

		/// <summary>
		/// Each preset method reads this list once, before it creates anything. Filters saved later
		/// in the same call are not in that snapshot.
		/// </summary>
		public abstract Task<List<IFileSyncFileFilter>> FileSyncFileFilters();

		public abstract ICRDataContext DataContext { get; }

		/// <summary>
		/// Every topic is flagged, not only matching ones, because no filter is left to scope the
		/// search. Each topic goes through the same Reload, set flag, Save sequence that
		/// FiltersChanged uses.
		/// </summary>
		public async Task DeleteAllFilters()
		{
			var ExistingFilters = await FileSyncFileFilters().ConfigureAwait(false);

			foreach (var existingFilter in ExistingFilters)
			{
				await existingFilter.Delete().ConfigureAwait(false);
			}
			var topics = await DataContext.GetFileSyncTopicRepository().FileSyncTopics().ConfigureAwait(false);
			foreach (var topic in topics)
			{
				await topic.Reload().ConfigureAwait(false);
				topic.FiltersChanged = true;
				await topic.Save().ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Saves three Include "**" filters at priority 0 that widen level by level. The
		/// company-level filter has farm and field set to Guid.Empty, the farm-level filter has
		/// field set to Empty, and the field-level filter matches any ID at all three levels. An
		/// Empty ID only matches a topic whose ID is also Empty. For example, the company filter's
		/// FarmID Empty fails the farm test for a topic with a real FarmID.
		/// </summary>
		public async Task CreateDownloadEverythingFilters()
		{
			var ChangedFilters = new List<IFileSyncFileFilter>();
			var ExistingFilters = await FileSyncFileFilters().ConfigureAwait(false);

			if (!ExistingFilters.Any(t => t.Description == "Download All Company Directories"))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = System.Guid.Empty;
				temp.FieldID = System.Guid.Empty;
				temp.FilterType = "Include";
				temp.Filter = "**";
				temp.Enabled = true;
				temp.FilterPriority = 0;
				temp.Description = "Download All Company Directories";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			if (!ExistingFilters.Any(t => t.Description == "Download All Farm Directories"))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FieldID = System.Guid.Empty;
				temp.FilterType = "Include";
				temp.Filter = "**";
				temp.Enabled = true;
				temp.FilterPriority = 0;
				temp.Description = "Download All Farm Directories";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			if (!ExistingFilters.Any(t => t.Description == "Download All Field Directories"))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FieldID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FilterType = "Include";
				temp.Filter = "**";
				temp.Enabled = true;
				temp.FilterPriority = 0;
				temp.Description = "Download All Field Directories";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			// Topics are touched only if at least one preset was saved here. When all three
			// presets already exist, no topic is reloaded or saved.
			if (ChangedFilters.Count > 0)
			{
				await FiltersChanged(ChangedFilters).ConfigureAwait(false);
			}

		}

		/// <summary>
		/// These are the Exclude counterparts at the same priority 0. If both the everything and
		/// the nothing sets exist, the matching filters tie on priority. List.Sort is not stable,
		/// so which one ends last and decides is not fixed.
		/// </summary>
		public async Task CreateDownloadNothingFilters()
		{
			var ChangedFilters = new List<IFileSyncFileFilter>();
			var ExistingFilters = await FileSyncFileFilters().ConfigureAwait(false);

			if (!ExistingFilters.Any(t => t.Description == "Download No Company Directories"))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = System.Guid.Empty;
				temp.FieldID = System.Guid.Empty;
				temp.FilterType = "Exclude";
				temp.Filter = "**";
				temp.Enabled = true;
				temp.FilterPriority = 0;
				temp.Description = "Download No Company Directories";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			if (!ExistingFilters.Any(t => t.Description == "Download No Farm Directories"))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FieldID = System.Guid.Empty;
				temp.FilterType = "Exclude";
				temp.Filter = "**";
				temp.Enabled = true;
				temp.FilterPriority = 0;
				temp.Description = "Download No Farm Directories";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			if (!ExistingFilters.Any(t => t.Description == "Download No Field Directories"))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FieldID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FilterType = "Exclude";
				temp.Filter = "**";
				temp.Enabled = true;
				temp.FilterPriority = 0;
				temp.Description = "Download No Field Directories";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			if (ChangedFilters.Count > 0)
			{
				await FiltersChanged(ChangedFilters).ConfigureAwait(false);
			}

		}

		/// <summary>
		/// Priority 10 ranks above the priority 0 Include presets, so paths matching this pattern
		/// are excluded even when a download-everything filter matches. Only company-level and
		/// farm-level filters are created; there is no field-level one.
		/// </summary>
		public async Task CreateExcludeCropProRxFilesDirectory()
		{
			var ChangedFilters = new List<IFileSyncFileFilter>();
			var ExistingFilters = await FileSyncFileFilters().ConfigureAwait(false);

			if (!ExistingFilters.Any(t => t.Description == "Exclude Company Prescription Files"))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = System.Guid.Empty;
				temp.FieldID = System.Guid.Empty;
				temp.FilterType = "Exclude";
				temp.Filter = "**CropPro Rx Files**";
				temp.Enabled = true;
				temp.FilterPriority = 10;
				temp.Description = "Exclude Company Prescription Files";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			if (!ExistingFilters.Any(t => t.Description == "Exclude Farm Prescription Files"))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FieldID = System.Guid.Empty;
				temp.FilterType = "Exclude";
				temp.Filter = "**CropPro Rx Files**";
				temp.Enabled = true;
				temp.FilterPriority = 10;
				temp.Description = "Exclude Farm Prescription Files";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			if (ChangedFilters.Count > 0)
			{
				await FiltersChanged(ChangedFilters).ConfigureAwait(false);
			}

		}

		/// <summary>
		/// There is no existence check and no Description, so each call saves one more identical
		/// filter. Topics are then flagged unconditionally.
		/// </summary>
		public async Task CreateTestFilters()
		{
			var ChangedFilters = new List<IFileSyncFileFilter>();
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FieldID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FilterType = "Exclude";
				temp.Filter = "**omit.txt";
				temp.Enabled = true;
				temp.FilterPriority = 10;

				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);

			}
			await FiltersChanged(ChangedFilters).ConfigureAwait(false);
		}

		/// <summary>
		/// Returns the flagged topics so the callers can pass them back as affected topics. Each
		/// topic is reloaded before the flag is set and saved.
		/// </summary>
		public async Task<List<IFileSyncTopic>> FiltersChanged(List<IFileSyncFileFilter> fileSyncFileFilters)
		{
			var affectedtopics = await FindTopicsForFilters(fileSyncFileFilters).ConfigureAwait(false);
			foreach (var item in affectedtopics)
			{
				await item.Reload().ConfigureAwait(false);
				item.FiltersChanged = true;
				await item.Save().ConfigureAwait(false);
			}
			return affectedtopics;
		}

		/// <summary>
		/// A topic matches a filter when, at each of the company, farm and field levels, the IDs
		/// are equal or the filter holds MatchAnyGuid. Here MatchAnyGuid also matches a topic whose
		/// ID is Empty. For example, a filter (Any, Any, Empty) matches topic (C1, F1, Empty) but
		/// not topic (C1, F1, X1).
		/// </summary>
		public async Task<List<IFileSyncTopic>> FindTopicsForFilters(List<IFileSyncFileFilter> fileSyncFileFilters)
		{
			var retval = new List<IFileSyncTopic>();
			var topics = await DataContext.GetFileSyncTopicRepository().FileSyncTopics().ConfigureAwait(false);
			foreach (var filter in fileSyncFileFilters)
			{
				// The filter's IDs are copied into locals before the Where lambda so that each
				// filter's values are used in its own query.
				var CompanyID = filter.CompanyID;
				var FarmID = filter.FarmID;
				var FieldID = filter.FieldID;
				var AnyCompanyID = CompanyID == RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				var AnyFarmID = FarmID == RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				var AnyFieldID = FieldID == RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;

				var selected = topics.Where(t => (
					(t.CompanyID == CompanyID || AnyCompanyID) &&
					(t.FarmID == FarmID || AnyFarmID) &&
					(t.FieldID == FieldID || AnyFieldID)) ).ToList();

				foreach (var item in selected)
				{
					// A topic matched by several filters is added once. Contains relies on the
					// topic type's own equality.
					if (!retval.Contains(item))
					{
						retval.Add(item);
					}
				}

			}
			return retval;
		}

		/// <summary>
		/// Only the filters attached to the file's topic are checked. If they exclude the file, an
		/// Include filter for its exact relative path is saved at priority 300, scoped to the
		/// topic's company, farm and field, and returned. Priority 300 is above every preset here
		/// (0 to 30). Otherwise the method returns null. It saves the filter but does not call
		/// FiltersChanged.
		/// </summary>
		public async Task<IFileSyncFileFilter> CreateFilterToIncludeFileInFileSync(IFileSyncFile fileSyncFile, IClientDeviceUser clientDeviceUser, List<IFileSyncFileFilter> allFilters)
		{
			IFileSyncFileFilter retval = null;
			var fileSyncTopicRepository = DataContext.GetFileSyncTopicRepository();
			var fileSyncTopic = await fileSyncTopicRepository.GetByID(fileSyncFile.FileSyncTopicID).ConfigureAwait(false);
			var topicFilters = await fileSyncTopicRepository.FileSyncFileFiltersAsync(fileSyncTopic).ConfigureAwait(false);

			if (IFileSyncFileFilter_Manager.FileExcludedFromSync(topicFilters, fileSyncFile.RelativePath))
			{
				var matchingFilters = await GetFiltersForFileSyncFile(fileSyncFile).ConfigureAwait(false);
				var tempFilter = CreateNew();

				tempFilter.CompanyID = fileSyncTopic.CompanyID;
				tempFilter.Description = "Include Single File";
				tempFilter.Enabled = true;
				tempFilter.FarmID = fileSyncTopic.FarmID;
				tempFilter.FieldID = fileSyncTopic.FieldID;
				tempFilter.Filter = fileSyncFile.RelativePath.ToString();
				tempFilter.FilterPriority = 300;
				tempFilter.FilterType = "Include";
				await tempFilter.Save().ConfigureAwait(false);
				retval = tempFilter;
			}
			return retval;
		}

		/// <summary>
		/// The scope test here is stricter than in FindTopicsForFilters: MatchAnyGuid matches only
		/// a topic ID that is not Empty. For example, for topic (C1, Empty, Empty), the company
		/// filter (Any, Empty, Empty) matches, but the farm filter (Any, Any, Empty) fails at the
		/// farm level. Filters are read through the data context's filter repository rather than
		/// through this instance.
		/// </summary>
		public async Task<List<IFileSyncFileFilter>> GetFiltersForFileSyncFile(IFileSyncFile fsf)
		{
			var retval = new List<IFileSyncFileFilter>();
			var fileSyncTopicRepository = DataContext.GetFileSyncTopicRepository();
			var fileSyncFileFilterRepository = DataContext.GetFileSyncFileFilterRepository();

			var fileSyncTopic = await fileSyncTopicRepository.GetByID(fsf.FileSyncTopicID).ConfigureAwait(false);

			var matchingFilters = (await fileSyncFileFilterRepository.FileSyncFileFilters().ConfigureAwait(false))
				.Where(t => (
					(t.CompanyID == fileSyncTopic.CompanyID || (t.CompanyID == FileSyncConstants.MatchAnyGuid && fileSyncTopic.CompanyID != Guid.Empty)) &&
					(t.FarmID == fileSyncTopic.FarmID || (t.FarmID == FileSyncConstants.MatchAnyGuid && fileSyncTopic.FarmID != Guid.Empty)) &&
					(t.FieldID == fileSyncTopic.FieldID || (t.FieldID == FileSyncConstants.MatchAnyGuid && fileSyncTopic.FieldID != Guid.Empty))))
				.ToList();

			foreach (var filter in matchingFilters)
			{
				// Scope alone is not enough; a filter is kept only if its pattern also matches the
				// file's relative path.
				if (FilePaths_Helper.CheckIfPatternMatches(filter.Filter, fsf.RelativePath.ToString()))
				{
					retval.Add(filter);
				}
			}

			if (retval.Count > 0 && retval.Count > 1)
			{
				// Sorts ascending by priority, so the filter that decides, the one with the
				// highest priority, is last. This is the order FileExcludedFromSync uses.
				retval.Sort((filter1, filter2) => filter1.FilterPriority.CompareTo(filter2.FilterPriority));
			}

			return retval;
		}

		/// <summary>
		/// One Exclude "**" filter per farm, at priority 20, which outranks the 0 and 10 presets.
		/// Existence is keyed by Description together with FarmID. FieldID is MatchAnyGuid, so
		/// FindTopicsForFilters also flags this farm's farm-level topics.
		/// GetFiltersForFileSyncFile, however, applies the filter only to topics with a non-empty
		/// FieldID.
		/// </summary>
		public async Task<List<IFileSyncTopic>> CreateExcludeFarmFilters(Guid farmID)
		{
			var affectedTopics = new List<IFileSyncTopic>();
			var ChangedFilters = new List<IFileSyncFileFilter>();
			var ExistingFilters = await FileSyncFileFilters().ConfigureAwait(false);

			if (!ExistingFilters.Any(t => t.Description == "Exclude Farm Files" && t.FarmID == farmID))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = farmID;
				temp.FieldID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FilterType = "Exclude";
				temp.Filter = "**";
				temp.Enabled = true;
				temp.FilterPriority = 20;
				temp.Description = "Exclude Farm Files";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			if (ChangedFilters.Count > 0)
			{
				affectedTopics = await FiltersChanged(ChangedFilters).ConfigureAwait(false);
			}
			return affectedTopics;
		}

		public async Task<List<IFileSyncTopic>> CreateExcludeModDataFilters()
		{
			var affectedTopics = new List<IFileSyncTopic>();
			var ChangedFilters = new List<IFileSyncFileFilter>();
			var ExistingFilters = await FileSyncFileFilters().ConfigureAwait(false);

			if (!ExistingFilters.Any(t => t.Description == "Exclude ModData"))
			{
				var temp = this.CreateNew();
				temp.CompanyID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FarmID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FieldID = RenraTec.Models.FileSync.FileSyncConstants.MatchAnyGuid;
				temp.FilterType = "Exclude";
				temp.Filter = "**ModData/**";
				temp.Enabled = true;
				temp.FilterPriority = 30;
				temp.Description = "Exclude ModData";
				await temp.Save().ConfigureAwait(false);
				ChangedFilters.Add(temp);
			}

			if (ChangedFilters.Count > 0)
			{
				affectedTopics = await FiltersChanged(ChangedFilters).ConfigureAwait(false);
			}
			return affectedTopics;
		}

		public async Task<List<IFileSyncTopic>> RemoveExcludeModDataFilters()
		{
			var affectedTopics = new List<IFileSyncTopic>();
			var ChangedFilters = new List<IFileSyncFileFilter>();
			var ExistingFilters = await FileSyncFileFilters().ConfigureAwait(false);

			// The Any check guarantees that FirstOrDefault finds a filter. Only that first filter
			// with the Description is deleted. Topics are flagged from it before the deletion.
			if (ExistingFilters.Any(t => t.Description == "Exclude ModData"))
			{
				var filterToCheck = ExistingFilters.FirstOrDefault(t => t.Description == "Exclude ModData");
				ChangedFilters.Add(filterToCheck);
				affectedTopics = await FiltersChanged(ChangedFilters).ConfigureAwait(false);
				await filterToCheck.Delete().ConfigureAwait(false);
			}
			return affectedTopics;
		}

		/// <summary>
		/// The filter counts as present if its Description exists, whether or not it is Enabled.
		/// </summary>
		public async Task<bool> ModDataExcluded()
		{
			var ExistingFilters = await FileSyncFileFilters().ConfigureAwait(false);

			return ExistingFilters.Any(t => t.Description == "Exclude ModData");
		}

		/// <summary>
		/// Every exclude filter for this farm is deleted, after the topics they cover have been
		/// flagged.
		/// </summary>
		public async Task<List<IFileSyncTopic>> DeleteExcludeFarmFilters(Guid farmID)
		{
			var affectedTopics = new List<IFileSyncTopic>();
			var ExistingFilters = await FileSyncFileFilters().ConfigureAwait(false);

			var Matchingfilters = ExistingFilters.Where(t => t.Description == "Exclude Farm Files" && t.FarmID == farmID).ToList();

			if (Matchingfilters.Count > 0)
			{
				affectedTopics = await FiltersChanged(Matchingfilters).ConfigureAwait(false);
				foreach (var item in Matchingfilters)
				{
					await item.Delete().ConfigureAwait(false);
				}
			}
			return affectedTopics;
		}
	}

	public static class IFileSyncFileFilter_Manager
	{
		public static bool FileExcludedFromSync(List<IFileSyncFileFilter> fileFilters, FilePathApp relativePath)
		{
			var retval = true;

			var matchingFilters = new List<IFileSyncFileFilter>();
			foreach (var filter in fileFilters)
			{
				var isMatch = FilePaths_Helper.CheckIfPatternMatches(filter.Filter, relativePath.ToString());
				if (isMatch)
				{
					matchingFilters.Add(filter);
				}
			}

			if (matchingFilters.Count > 0)
			{
				if (matchingFilters.Count > 1)
				{
					// Only the local list is sorted, so the order of the caller's fileFilters is
					// left unchanged.
					matchingFilters.Sort((filter1, filter2) => filter1.FilterPriority.CompareTo(filter2.FilterPriority));
				}
				retval = matchingFilters[matchingFilters.Count - 1].FilterType == "Exclude";
			}

			return retval;
		}

		/// <summary>
		/// Builds text such as "All Companies, All Farms, All Fields". A named part is appended
		/// only when the lookup reports a stored record. When the company is missing, the text
		/// starts with ", " before the farm part.
		/// </summary>
		public static string GetScopeString(this IFileSyncFileFilter fileSyncFileFilter, IClientDeviceUser clientDeviceUser, ICRDataContext dataContext)
		{
			string retval = "";

			var CompanyID = fileSyncFileFilter.CompanyID;
			var FarmID = fileSyncFileFilter.FarmID;
			var FieldID = fileSyncFileFilter.FieldID;

			bool AnyCompanyID = CompanyID == FileSyncConstants.MatchAnyGuid;
			bool AnyFarmID = FarmID == FileSyncConstants.MatchAnyGuid;
			bool AnyFieldID = FieldID == FileSyncConstants.MatchAnyGuid;

			if (AnyCompanyID)
			{
				retval += "All Companies";
			}
			else
			{
				var company = dataContext.GetCompanyRepository().GetByID(CompanyID);
				if (company.ExistsInDatabase)
				{
					retval += company.CompanyName;
				}
			}

			if (AnyFarmID)
			{
				retval += ", All Farms";
			}
			else
			{
				var farm = dataContext.GetFarmRepository().GetByID(FarmID);
				if (farm.ExistsInDatabase)
				{
					retval += ", ";
					retval += farm.FarmName;
				}
			}

			if (AnyFieldID)
			{
				retval += ", All Fields";
			}
			else
			{
				var field = dataContext.GetFieldRepository().GetByID(FieldID);
				if (field.ExistsInDatabase)
				{
					retval += ", ";
					retval += field.FieldName;
				}
			}

			return retval;
		}
	}

}
