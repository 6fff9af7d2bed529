/*
 * Shared enums and delegates for error levels, change verbs, messaging header and footer
 * callbacks, list sort orders, sampling status, sync progress and work order kinds. Most enums are
 * numbered by position from zero, so the first member is each one's default. WorkOrderTypes is the
 * exception: it uses powers of two so that kinds can be combined.
 */
using BelroVan.Helper;
using RenraTec;
using MiveNex;
using MiveNex.Models;
using MiveNex.SignalR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using BelroVan;
using Xamarin.Essentials;
using BelroVan.Models.Enums;
using Plugin.Media.Abstractions;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using NLog;

namespace BelroVan
{
	public enum CRErrorLevel
	{
		Critical,
		Error,
		Warning,
	}

	public enum CREventTypeVerb
	{
		Create,
		Update,
		Destroy,
		Unknown
	}

	/// <summary>
	/// The footer passes the full list of autocomplete items, not a change set.
	/// </summary>
	public delegate void CRFooter_Messaging_AutoCompleteItemsChanged_Event(List<string> autoCompleteItems);

	public delegate void CRFooter_Messaging_Send_Event();

	public delegate void CRFooter_Messaging_TextChanged_ClickedEvent(string text);

	public delegate void CRHeader_Messaging_Edit_Event();

	public enum ChildOperations
	{
		Maintenance,
		Fuel
	}

	public enum InsertionQueueItemType
	{
		Changes,
		SingleTableDownloaded
	}

	public enum Map3DList_SortOrder
	{
		Date,
		FieldName
	}

	public enum PlantStandList_SortOrder
	{
		Date,
		FieldName
	}

	/// <summary>
	/// NotRequired is 0, so an uninitialised status reads as NotRequired.
	/// </summary>
	public enum SamplingJobStatus
	{
		NotRequired,
		NeedsSampled,
		ReadyToSample,
		Sampled
	}

	public enum SyncScreenExitTarget
	{
		LoginScreen,
		Pop,
		HomeScreen
	}

	/// <summary>
	/// No values are given, so Initializing is 0 and the default, and Stopped is 20. Any comparison
	/// by number follows declaration order, so inserting a member renumbers every member after it.
	/// </summary>
	public enum SyncState
	{
		Initializing,
		Error,
		Idle,
		Starting,
		Registered,
		RemoteSyncing,
		RemoteSynced,
		LocalSyncing,
		LocalSynced,
		UploadingChanges,
		DownloadingChanges,
		ChangesUploaded,
		FilesUploading,
		FilesUploaded,
		FilesDownloading,
		FilesDownloaded,
		Done,
		ErroredDone,
		UpdateErrors,
		Complete,
		Stopped
	}

	public enum VRZoneList_SortOrder
	{
		Date,
		FieldName
	}

	public enum WindowTypeEnum
	{
		Ready,
		Range,
		After,
		Before
	}

	/// <summary>
	/// Each kind is its own power of two, so kinds combine with OR. For example, spray | seed is 1
	/// + 4 = 5, and all eight kinds together make 255.
	/// </summary>
	[Flags]
	public enum WorkOrderTypes
	{
		none = 0,
		spray = 1,
		fertilizer = 2,
		seed = 4,
		fieldWork = 8,
		variableRate = 16,
		harvest = 32,
		soilTest = 64,
		weedObservation = 128
	}
}
