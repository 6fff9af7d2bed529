/*
 * Runs a device's two-way sync with a remote records server. It uploads queued local changes and
 * the files the server asks for, then pulls server changes in pages and hands them to a background
 * insert thread through a shared queue. syncWithServer runs these stages in order: log upload,
 * UploadChanges, UploadFiles, StartInsertDataThread, DownloadSingleTableChanges, DownloadChanges
 * for MostChanges and then Images, and finally WaitForInsertDataThreadToFinish. It returns early
 * on cancellation and skips later stages once syncErrors is set. Download methods enqueue
 * InsertionQueueItem batches under a Monitor lock on theQueue and wake the consumer through
 * waitHandle, while SyncStatus counts downloaded versus processed records. The remaining methods
 * wrap single server calls for login, registration, farm subscription, account and farm creation,
 * file downloads and weather station uploads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Json;
using System.Threading;
using Microsoft.Extensions.Logging;
using RenraTec;
using RenraTec.Sync;
using System.Collections;
using RenraTec.Models;


namespace BelroVan
{
	public class SyncServer
	{
		/// <summary>
		/// Used for raw file transfers by URL (file upload, file download and diagnostic upload),
		/// while record-level calls go through cropRecordsServer.
		/// </summary>
		public SyncWebService syncWebService;
		/// <summary>
		/// Hash sent with most server calls; only CreateSyncServer assigns this field, so Login and
		/// LoginWithPassword do not change it.
		/// </summary>
		string passwordHashString;
		/// <summary>
		/// Incremented once per record placed in an upload batch, before the server answers, so it
		/// counts attempts rather than confirmed uploads.
		/// </summary>
		public int uploadDone { get; set; }
		public int totalLocalDataUpdate { get; set; }
		/// <summary>
		/// Incremented on each successful file download by downloadFiles and
		/// downloadFilesForFileReferences; nothing in this class resets it.
		/// </summary>
		public int fileDownLoadDone { get; set; }
		/// <summary>
		/// Page size passed to every change download request; CreateSyncServer sets it to 500.
		/// </summary>
		int maxChanges;
		/// <summary>
		/// Producer-consumer queue shared with the InsertDataThread object; the download methods
		/// enqueue InsertionQueueItem objects while holding a Monitor lock on it.
		/// </summary>
		Queue theQueue = new Queue();
		/// <summary>
		/// Created once by StartInsertDataThread and reused; the download methods read its
		/// ThreadState to decide whether to signal.
		/// </summary>
		Thread insertThread;
		InsertDataThread insertDataThreadObject;
		/// <summary>
		/// Auto-reset, so each Set releases a single wait and then closes again; the producers and
		/// the shutdown loop pulse it to wake the consumer.
		/// </summary>
		AutoResetEvent waitHandle = new AutoResetEvent(false);
		/// <summary>
		/// Set by any failing stage. syncWithServer and the download loops check it before
		/// continuing, and no method in this class clears it.
		/// </summary>
		public bool syncErrors;
		CropRecordsServer cropRecordsServer;

		/// <summary>
		/// Reads credentials from the current device user when one exists and otherwise passes
		/// empty strings to CreateSyncServer.
		/// </summary>
		public SyncServer(CropRecordsServer cropRecordsServer)
		{
			this.cropRecordsServer = cropRecordsServer;

			// init
			String passwordHashString = "";
			String userName = "";

			// With no device user loaded, both values stay empty and later server calls send an
			// empty hash.
			if (Global.navigationState.ClientDeviceUserDB != null)
			{
				passwordHashString = Global.navigationState.ClientDeviceUserDB.password;
				userName = Global.navigationState.ClientDeviceUserDB.username;
			}

			CreateSyncServer(userName, passwordHashString);

		}
		/// <summary>
		/// Uses the given hash instead of the one stored on the current device user.
		/// </summary>
		public SyncServer(CropRecordsServer cropRecordsServer, String UserName, String PasswordHash)
		{
			this.cropRecordsServer = cropRecordsServer;
			CreateSyncServer(UserName, PasswordHash);
		}

		/// <summary>
		/// Stores the hash, fixes the page size and builds a new SyncWebService for the configured
		/// server address; calling it again replaces the previous service.
		/// </summary>
		public void CreateSyncServer(String UserName, String PasswordHash)
		{
			passwordHashString = PasswordHash;

			maxChanges = 500;

			syncWebService = new SyncWebService(Global.navigationState.ServerAddress);

		}

		/// <summary>
		/// Returns only the status part of the server's login result; the hash passed in is used
		/// for this call alone.
		/// </summary>
		public LoginResultEnum Login(string UserName, string passwordHashString)
		{
			return cropRecordsServer.LogIn2(UserName, passwordHashString, Global.version, 5000).ResultStatus;
		}
		/// <summary>
		/// Hashes the plain password with SHA-256 and logs in as the stored user, so
		/// ClientDeviceUserDB must not be null.
		/// </summary>
		public LoginResultEnum LoginWithPassword(string Password)
		{

			String passwordHashString = PasswordHelper.sha256hash(Password);

			return Login(Global.navigationState.ClientDeviceUserDB.username, passwordHashString);

		}
		/// <summary>
		/// Sends the user id and device id as strings, together with the platform and app version.
		/// </summary>
		public CheckForUpdatesResult CheckForUpdates()
		{
			CheckForUpdatesResult cfur = cropRecordsServer.CheckForUpdates(Global.navigationState.ClientDeviceUserDB.userid.ToString(), passwordHashString,
				Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.platform, Global.version);

			return cfur;
		}

		/// <summary>
		/// Trims an oversized debug log first, then uploads its text tagged with the platform plus
		/// " Auto". The local log is cleared only after the server reports success, and an empty
		/// log counts as success without any call.
		/// </summary>
		public bool UploadLogFile()
		{
			bool Success = false;

			Global.Logger?.ResetDebugLogFileIfTooBig();

			String debugFileData = Global.Logger?.GetDebugLogFileText();

			if (debugFileData != "")
			{
				Success = cropRecordsServer.UploadLogFile(Global.navigationState.ClientDeviceUserDB.userid, passwordHashString,
					Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.platform + " Auto", Global.version,debugFileData);
				if (Success)
					Global.Logger?.ResetDebugLogFile();
			}
			else
				Success = true;

			return Success;
		}
		/// <summary>
		/// Converts the server's farm list into new GlobalFarmDB objects bound to the current
		/// device user, and copies the error flag and message through unchanged.
		/// </summary>
		public GetFarmsForUserResult getFarmsForUser()
		{
			GetFarmsForUserResult retVal = new GetFarmsForUserResult();

			GetFarmsForUser2Result getFarmsForUser2Result = cropRecordsServer.GetFarmsForUser2(Global.navigationState.ClientDeviceUserDB.username, passwordHashString,
				Global.version);


			foreach (RenraTec.Sync.GetFarmsForUser.Farm_V2 farm in getFarmsForUser2Result.Farms)
			{
				GlobalFarmDB globalFarmDB = new GlobalFarmDB();
				// A fresh random id is generated on every call, so fetching the same farm twice
				// yields two different GlobalFarmID values.
				globalFarmDB.GlobalFarmID = Guid.NewGuid().ToString();
				globalFarmDB.FarmID = farm.FarmID.ToString();
				globalFarmDB.GlobalUserID = Global.navigationState.ClientDeviceUserDB.clientdeviceuserid.ToString();
				globalFarmDB.farmName = farm.FarmName;
				retVal.Farms.Add(globalFarmDB);
			}

			retVal.Errors = getFarmsForUser2Result.Errors;
			retVal.ErrorMessage = getFarmsForUser2Result.ErrorMessage;

			return retVal;
		}

		/// <summary>
		/// Registers this device and reports the FarmIDs already stored locally so the server knows
		/// them. Any failure, whether returned or thrown, sets syncErrors and yields false.
		/// </summary>
		public bool registerDevice(CancellationToken cancellationToken)
		{
			bool success = false;
			try
			{
				List<String> farmsAlreadyActive = new List<string>();

				// Builds the list of farms already active on this device from the local global
				// database.
				foreach (GlobalFarmDB farm in ClientDeviceUserDB_Manager.GlobalFarms(Global.navigationState.ClientDeviceUserDB, Global.navigationState.globalDatabase))
				{
					farmsAlreadyActive.Add(farm.FarmID);
				}

				Guid ContactID = Global.navigationState.ClientDeviceUserDB.contactid;

				RegisterClientDevice2Result registerResult = cropRecordsServer.RegisterClientDevice2(
					Global.navigationState.ClientDeviceUserDB.username,
					passwordHashString,
					Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(),
					Global.ClientDeviceDescription, Global.version, "Mobile",
					false, ContactID, farmsAlreadyActive);

				// A success flag that comes with an empty UserID is still treated as failure, so
				// nothing is written locally.
				if (registerResult.Success && registerResult.UserID != Guid.Empty)
				{
					GlobalDatabase globalDatabase = Global.navigationState.globalDatabase;
					ClientDeviceUserDB clientDeviceUserDB = Global.navigationState.ClientDeviceUserDB;

					// All three values are written only on success, so the device counts as
					// registered only after a valid user id has been stored.
					ClientDeviceUserDB_Manager.setUserID(clientDeviceUserDB, globalDatabase, registerResult.UserID);
					ClientDeviceUserDB_Manager.setContactID(clientDeviceUserDB, globalDatabase, registerResult.ContactID);
					ClientDeviceUserDB_Manager.setDeviceRegistered(clientDeviceUserDB, globalDatabase, true);
					success = true;
					Console.WriteLine("SyncServer.registerDevice: Success");
				}
				else
				{
					syncErrors = true;
					Global.Logger?.LogError("SyncServer.registerDevice: Failed");
				}
								
			}
			catch(Exception ex)
			{
				syncErrors = true;
				Global.Logger?.LogError("SyncServer.registerDevice: Failed, Error:" + ex.ToString());
			}

			return success;
		}
		/// <summary>
		/// Subscribes the user to the given farms. The auto-subscribe choice is sent as the string
		/// "true" or "false", and server failures or exceptions set syncErrors.
		/// </summary>
		public bool subscribeToFarms(Guid userID, string PasswordHash, bool SyncNewFarmsAutomatically, List<GlobalFarmDB> globalFarmDBs)
		{
			bool success = false;
			try
			{
				List<string> farmsToSync = new List<string>();

				foreach (GlobalFarmDB globalFarmDB in globalFarmDBs)
				{
					farmsToSync.Add(globalFarmDB.FarmID);
				}


				// An empty selection logs an error yet returns true without calling the server.
				if (farmsToSync.Count > 0)
				{
					string SyncNewFarmsAutomaticallyString = SyncNewFarmsAutomatically ? "true" : "false";

					if (cropRecordsServer.SubscribeToFarms(userID, PasswordHash, Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(),
						Global.version, farmsToSync, SyncNewFarmsAutomaticallyString))
					{
						Console.WriteLine("SyncServer.subscribeToFarms: Success");
						success = true;
					}
					else
					{
						syncErrors = true;
						success = false;
						Global.Logger?.LogError("SyncServer.subscribeToFarms: Failed");

					}
				}
				else
				{
					Global.Logger?.LogError("SyncServer.subscribeToFarms: No Farms Selected");
					success = true;

				}
			}
			catch(Exception ex)
			{
				syncErrors = true;
				Global.Logger?.LogError("SyncServer.subscribeToFarms: Failed, Error:" + ex.ToString());


			}

			return success;





		}
		/// <summary>
		/// Returns only the Initialized flag from the server. Exceptions are not caught here, so
		/// they reach the caller.
		/// </summary>
		public bool clientDeviceInitialized()
		{

			return cropRecordsServer.ClientDeviceInitialized(Global.navigationState.ClientDeviceUserDB.userid, passwordHashString, Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.version).Initialized;
		}
		/// <summary>
		/// Runs one full sync pass. Each stage runs only while syncErrors is false and the token is
		/// not cancelled, and the state field on syncStatus is updated around each stage.
		/// </summary>
		public void syncWithServer(SyncStatus syncStatus, CancellationTokenSource cancellationTokenSource)
		{
			UserDatabase dbconn = Global.navigationState.userDatabase;
			GlobalDatabase globalDatabase = Global.navigationState.globalDatabase;
			ClientDeviceUserDB clientDeviceUserDB = Global.navigationState.ClientDeviceUserDB;


			if (cancellationTokenSource.Token.IsCancellationRequested == true)
				return;

			// If an earlier pass left syncErrors set, this pass does nothing.
			if (syncErrors == false)
			{
				{
					try
					{
						// A failed log upload is only printed and does not stop the sync.
						UploadLogFile();
					}
					catch (System.Exception e)
					{
						System.Console.WriteLine(e.ToString());
					}

					if (cancellationTokenSource.Token.IsCancellationRequested == true)
						return;

					//Upload Changes in UploadQueue
					syncStatus.state = SyncState.UploadingChanges;
					// Pushes queued local edits before any download so the server sees them first.
					UploadChanges(dbconn, clientDeviceUserDB, syncStatus, cancellationTokenSource.Token);
					syncStatus.state = SyncState.ChangesUploaded;

					if (cancellationTokenSource.IsCancellationRequested == true)
						return;


					if (syncErrors == false)
					{
						//Upload Files in UploadQueue
						syncStatus.state = SyncState.FilesUploading;
						// An exception inside UploadFiles cancels the token source, so the
						// cancellation check that follows ends the pass.
						UploadFiles(dbconn, syncStatus, cancellationTokenSource);
						syncStatus.state = SyncState.FilesUploaded;
					}


					if (cancellationTokenSource.Token.IsCancellationRequested == true)
						return;


					if (syncErrors == false)
					{

						// The result is discarded here; DownloadChanges asks again on every page.
						clientDeviceInitialized();

						if (syncErrors == false)
						{
							//Download Server Changes

							syncStatus.state = SyncState.DownloadingChanges;

							// Must run before the download stages, because they read
							// insertThread.ThreadState and rely on the consumer draining theQueue.
							StartInsertDataThread(syncStatus, globalDatabase, clientDeviceUserDB, cancellationTokenSource.Token);

							if (syncErrors == false)
							{
								//Download Changes For Single Tables

								if (cancellationTokenSource.Token.IsCancellationRequested == true)
									return;

								// Single-table requests are pulled before the general MostChanges
								// and Images streams.
								DownloadSingleTableChanges(dbconn, globalDatabase, clientDeviceUserDB, syncStatus, cancellationTokenSource.Token);

								if (cancellationTokenSource.Token.IsCancellationRequested == true)
									return;


								if (syncErrors == false)
								{
									//Download Most Changes
									DownloadChanges(dbconn, globalDatabase, clientDeviceUserDB, ChangesType.MostChanges, syncStatus, cancellationTokenSource.Token);
									if (cancellationTokenSource.Token.IsCancellationRequested == true)
										return;
								}
								if (syncErrors == false)
								{
									//Download Images
									DownloadChanges(dbconn, globalDatabase, clientDeviceUserDB, ChangesType.Images, syncStatus, cancellationTokenSource.Token);
									if (cancellationTokenSource.Token.IsCancellationRequested == true)
										return;
								}

							}

							Global.Logger?.LogError("Sync WaitForInsertDataThreadToFinish()");


							// Reached after the download stages even when they set syncErrors, so
							// items already queued are still processed; a cancellation return
							// above skips this wait.
							WaitForInsertDataThreadToFinish();

							Global.Logger?.LogError("Sync after WaitForInsertDataThreadToFinish()");
						}
					}
				}

			}


		}


		/// <summary>
		/// Uploads queued local changes in batches of 5. Each returned result is matched by
		/// position to its batch entry and written back with its success or failure, and the upload
		/// queue is reset at the end. For 12 queued records the batches start at i = 0, 5 and 10
		/// and hold 5, 5 and 2 records.
		/// </summary>
		void UploadChanges(UserDatabase dbconn, ClientDeviceUserDB clientDeviceUserDB, SyncStatus syncStatus, CancellationToken cancellationToken)
		{
			try
			{
				DatabaseWrapper dbConnection = dbconn.getCon();

				// The count comes from the database before the list is read, and the loop bounds
				// use that count.
				int numberOfUploadRecord = dbconn.getNumberOfUploadRecord(clientDeviceUserDB);

				List<UploadQueueDB> uploadList;
				uploadList = null;
				// The list is loaded only when records exist; with a count of zero the loop never
				// runs, so the null list is never read.
				if (numberOfUploadRecord > 0)
					uploadList = dbconn.getUploadObjects(clientDeviceUserDB);



				int BatchSize = 5;

				int uploadSuccessCount;
				uploadSuccessCount = 0;


				for (int i = 0; (i < numberOfUploadRecord) && (syncErrors == false); i += BatchSize)
				{
					if (cancellationToken.IsCancellationRequested == true)
						return;
					List<UploadQueueDB> uploadListToProcess = new List<UploadQueueDB>();
					List<String> jsonToUpload = new List<string>();

					// Stops at the batch size or at the end of the list; for i = 10 with 12
					// records, j takes only the values 10 and 11.
					for (int j = i; (j < i + BatchSize) && (j < numberOfUploadRecord); j++)
					{
						uploadListToProcess.Add(uploadList[j]);
						jsonToUpload.Add(uploadList[j].jsonToUpload);
						uploadDone++;
					}



					{
						SubmitChangesResult submitresult = cropRecordsServer.SubmitChanges(Global.navigationState.ClientDeviceUserDB.userid.ToString(), passwordHashString,
							Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.version, jsonToUpload);

						if (cancellationToken.IsCancellationRequested == true)
							return;

						if (submitresult.Errors == false)
						{
							int resultValueIndex = 0;
							// Assumes ChangeResults come back in the same order as jsonToUpload,
							// since resultValueIndex pairs them by position.
							foreach (String changeReturnedjsonValue in submitresult.ChangeResults)
							{
								JsonValue changereturnedsjsonValue = JsonValue.Parse(changeReturnedjsonValue);

								String returnstatus = (String)changereturnedsjsonValue["Status"];
								String errorMessage = (String)changereturnedsjsonValue["ErrorMsg"];
								String returnedObjectID = (String)changereturnedsjsonValue["ObjectID"];


								UploadQueueDB uploadQueueDB = uploadListToProcess[resultValueIndex];

								// Success requires both the "Success" status and an echoed
								// ObjectID equal to the row's rowID; anything else is recorded as
								// a failed attempt with the server's message.
								if (uploadQueueDB != null)
									if ((returnstatus == "Success") && (uploadQueueDB.rowID == returnedObjectID))
									{
										uploadQueueDB.uploadFailed = false;
										uploadQueueDB.uploadSucceeded = true;
										uploadQueueDB.errorMessage = "";
										dbConnection.Update(uploadQueueDB);

										uploadSuccessCount += 1;
									}
									else
									{
										uploadQueueDB.uploadFailed = true;
										uploadQueueDB.errorMessage = errorMessage;
										// Counts failed tries on the row itself, so a record that
										// keeps failing builds up attempts across passes.
										uploadQueueDB.numberOfAttempts += 1;
										dbConnection.Update(uploadQueueDB);

									}
								resultValueIndex = resultValueIndex + 1;
							}
							// Holds the batch start index during the loop and is overwritten by
							// the success count once the loop ends.
							syncStatus.recordsUploaded = i;
						}
						else
						{
							Global.Logger?.LogError("SubmitChanges Failed");
							// A batch-level server error stops the remaining batches; rows already
							// updated keep their new state.
							syncErrors = true;
							break;
						}
					}
				}
				syncStatus.recordsUploaded = uploadSuccessCount;

				// Runs after a normal end of the loop, including one ended by a batch error, but
				// not after a cancellation return or an exception.
				dbconn.resetUploadQueue(clientDeviceUserDB.userid);

			}
			catch (System.Exception e)
			{


				Global.Logger?.LogError(string.Format("SyncServer:UploadChanges Error: {0}", e.ToString()));

			}
		}


		/// <summary>
		/// Asks the server which file references it wants and uploads each one. A null or empty
		/// request list does nothing beyond an information log.
		/// </summary>
		void UploadFiles(UserDatabase dbconn, SyncStatus syncStatus, CancellationTokenSource cancellationTokenSource)
		{
			try
			{

				GetFileUploadRequestsResult getFileUploadRequestsResult = cropRecordsServer.GetFileUploadRequests(
						Global.navigationState.ClientDeviceUserDB.userid, passwordHashString, Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.version);

				if (getFileUploadRequestsResult.UploadRequests != null)
				{
					if (getFileUploadRequestsResult.UploadRequests.Count > 0)
					{


						// Sets the pending total for progress display; filesUploaded then counts
						// each attempt, because UploadFile logs its own failures instead of
						// throwing.
						syncStatus.filesToUploadPending = getFileUploadRequestsResult.UploadRequests.Count;

						foreach (String fileReferenceIDString in getFileUploadRequestsResult.UploadRequests)
						{
							if (cancellationTokenSource.Token.IsCancellationRequested == true)
								return;

							// Each request id must parse as a Guid; a malformed one throws and
							// ends up in the catch below.
							Guid fileReferenceID = new Guid(fileReferenceIDString);
							UploadFile(fileReferenceID);
							syncStatus.filesUploaded++;

						}
					}
					else
					{
						Global.Logger?.LogInformation("No Files to Upload...");
					}
				}
			}
			catch (System.Exception e)
			{
				Global.Logger?.LogError(string.Format("SyncServer:UploadFiles Error={0}", e.ToString()));
				// Any exception here cancels the whole sync through the shared token source, not
				// just the file uploads.
				cancellationTokenSource.Cancel();
			}
		}

		/// <summary>
		/// Gets an upload URL and server instance id for one file reference and uploads the local
		/// copy. It then confirms the upload with a single serialized confirmation marked
		/// "Success". An empty URL, an empty instance id or a missing local reference skip the
		/// upload without a log.
		/// </summary>
		void UploadFile(Guid FileReferenceID)
		{

			// Sits outside the try below, so an exception from this call goes up to UploadFiles.
			GetFileUploadPathResult getFileUploadPathResult = cropRecordsServer.GetFileUploadPath(Global.navigationState.ClientDeviceUserDB.userid, passwordHashString,
				Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.version, FileReferenceID);


			if ((getFileUploadPathResult.FileUploadPath != "") && (getFileUploadPathResult.ServerFileInstanceID != Guid.Empty))
			{
				try
				{
					string FileUploadPath = getFileUploadPathResult.FileUploadPath;

					FileReferenceDB fileReferenceDB = FileReferenceDB_Manager.getFileReference(FileReferenceID.ToString());

					if (fileReferenceDB != null)
					{
						string FileNameTemp = FileReferenceDB_Manager.LocalFileName(fileReferenceDB);

						UploadFileResult uploadFileResult = syncWebService.UploadFileToURL(FileUploadPath, FileNameTemp, 2);

						if (uploadFileResult.Success == true)
						{
							List<String> uploadConfirmations = new List<string>();

							FileUploadConfirmation_V1 fileUploadConfirmation = new FileUploadConfirmation_V1();

							fileUploadConfirmation.FileInstanceID = getFileUploadPathResult.ServerFileInstanceID;
							fileUploadConfirmation.FileReferenceID = FileReferenceID;
							fileUploadConfirmation.Status = "Success";

							// Confirmations travel as JSON strings in a list, the same shape as
							// other server batches in this class, even though only one file is
							// confirmed here.
							uploadConfirmations.Add(Newtonsoft.Json.JsonConvert.SerializeObject(fileUploadConfirmation));

							ConfirmUploadsResult uploadconfirmationresults = cropRecordsServer.ConfirmUploads(Global.navigationState.ClientDeviceUserDB.userid, passwordHashString,
								Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.version, uploadConfirmations);

							// A confirmation error is only logged; the file is not retried in this
							// pass.
							if (uploadconfirmationresults.Errors == true)
							{
								Global.Logger?.LogError("Error in UploadFile: uploadconfirmationresults.Errors == true : " + uploadconfirmationresults.ErrorMessage);
							}
						}
						else
						{
							Global.Logger?.LogError("Error in UploadFile: uploadFileResult is FAIL : " + uploadFileResult.ErrorMessage);
						}
					}
				}
				catch (Exception ex)
				{
					Global.Logger?.LogError("Error in UploadFile: Exception: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Returns the Success flag of the web service's diagnostic upload.
		/// </summary>
		public bool UploadDiagnosticFile(string filePath, string fileName)
		{

			bool Success = false;


			if (syncWebService.UploadDiagnosticFile(filePath, fileName).Success == true)
			{
				Success = true;
			}

			return Success;
		}

		/// <summary>
		/// Creates the consumer object and its thread only on the first call, so later calls on the
		/// same instance keep the first call's syncStatus, database, user and token.
		/// </summary>
		private void StartInsertDataThread(SyncStatus syncStatus, GlobalDatabase globalDatabase, ClientDeviceUserDB clientDeviceUserDB, CancellationToken cancellationToken)
		{
			if (insertThread == null)
			{
				insertDataThreadObject = new InsertDataThread(theQueue, waitHandle, syncStatus, globalDatabase, clientDeviceUserDB, cancellationToken);
				insertThread = new Thread(insertDataThreadObject.insertData);

			}

			insertThread.Start();

		}
		/// <summary>
		/// Drains and stops the insert thread. It asks the worker to stop when done, keeps waking
		/// it until theQueue is empty and it reports no work in progress, and then aborts and joins
		/// the thread. Afterwards it removes completed table requests, and any exception is logged
		/// rather than thrown.
		/// </summary>
		private void WaitForInsertDataThreadToFinish()
		{

			Global.Logger?.LogInformation("Starting WaitForInsertDataThreadToFinish");

			try
			{
				//request thread to stop
				if (insertDataThreadObject != null)
				{
					try
					{
						insertDataThreadObject.StopWhenDone = true;
					}
					catch (System.Exception e)
					{
						Global.Logger?.LogInformation("Error at SyncServer:WaitForInsertThreadToFinish:" + e.ToString());
					}
				}

				//while there are still unprocessed items in the queue, keep signalling the thread to run.
				while (theQueue.Count > 0)
				{
					waitHandle.Set();
					//sleep until the thread is done with the current set of processing, then check the queue
					//for more items aggain
					while (insertDataThreadObject.RequestsProcessing)
					{
						Thread.Sleep(500);
					}
				}


				Global.Logger?.LogInformation("WaitForInsertDataThreadToFinish 0");

				//Thread is probably sleeping waiting for instructions, so we must wake it
				if (insertDataThreadObject != null)
				{
					// Pulses every 250 ms so that a worker blocked on waitHandle wakes up and can
					// notice StopWhenDone.
					while (insertDataThreadObject.RequestsProcessing)
					{
						Thread.Sleep(250);
						waitHandle.Set();
					}
				}

				Global.Logger?.LogInformation("WaitForInsertDataThreadToFinish 1");

				insertThread.Abort();
				insertThread.Join();

				Global.Logger?.LogInformation("WaitForInsertDataThreadToFinish 2");

				// Runs only after the join, so requests are cleared once all their queued data has
				// been inserted.
				TableDataRequestDB_Manager.RemoveCompletedRequests();

			}
			catch (System.Exception e)
			{
				Global.Logger?.LogInformation("Error in WaitForInsertDataThreadToFinish: " + e.ToString());
			}

			Global.Logger?.LogInformation("Exiting WaitForInsertDataThreadToFinish");

		}

		/// <summary>
		/// Pages through server changes of one type, starting from the last sync time stored for
		/// that type. Every page, including the final ack-only page, goes onto theQueue for the
		/// insert thread. The loop ends on completion, on syncErrors or on cancellation.
		/// </summary>
		void DownloadChanges(UserDatabase db, GlobalDatabase globalDatabase, ClientDeviceUserDB clientDeviceUserDB, ChangesType changesType, SyncStatus syncStatus, CancellationToken cancellationToken)
		{

			if (cancellationToken.IsCancellationRequested == true)
				return;

			bool Moredata = true;

			String lastSyncTimeString = ClientDeviceUserDB_Manager.getLastSyncTime(clientDeviceUserDB, globalDatabase, changesType);
			bool clientInitialized = false;

			while (Moredata && (syncErrors == false))
			{
				if (cancellationToken.IsCancellationRequested == true)
					return;

				clientInitialized = clientDeviceInitialized();

				try
				{
					bool RequestsProcessing = false;

					// Applies backpressure: while downloaded minus processed exceeds 10000, it
					// sleeps in 2-second steps for at most about a minute. For example, 25000
					// downloaded against 14000 processed gives 11000 and waits.
					long BacklogSize = syncStatus.recordsDownloaded - syncStatus.recordsProcessed;

					DateTime BacklogCheckStarted = DateTime.UtcNow;
					bool DelayOutOfTime = false;
					while ((BacklogSize > 10000) && (DelayOutOfTime == false))
					{

						if (cancellationToken.IsCancellationRequested == true)
							return;

						System.Threading.Thread.Sleep(2000);

						BacklogSize = syncStatus.recordsDownloaded - syncStatus.recordsProcessed;

						if ((DateTime.UtcNow - BacklogCheckStarted).TotalMinutes > 1)
							DelayOutOfTime = true;

					}

					// Requests at most maxChanges entries after the current cursor for this
					// changes type.
					GetChangesByTypeResult getChangesResult = cropRecordsServer.GetChangesByType(clientDeviceUserDB.userid, passwordHashString,
						Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.version, maxChanges, lastSyncTimeString, changesType);


					if (getChangesResult.Errors == false)
					{
						if (getChangesResult.Changes.Count > 0)
						{
							// Subtracts one for the trailing SyncAck entry, so a page of 501
							// entries adds 500.
							syncStatus.recordsDownloaded += getChangesResult.Changes.Count - 1;

						}

						// The last change of any sync request should be SyncAck

						JsonValue JsonObject = JsonValue.Parse(getChangesResult.Changes[getChangesResult.Changes.Count - 1])["Version"];





						// Both values come from the last entry. If Changes is empty, the index is
						// -1 and throws, which the catch below turns into syncErrors.
						JsonValue versionedObject = JsonValue.Parse(getChangesResult.Changes[getChangesResult.Changes.Count - 1])["VersionedObject"];


						if (((String)(JsonObject["ObjectType"])).CompareTo("SyncAck") == 0)
						{
							// The cursor advances only in this local variable for the next
							// request; this method does not write it back to the stored sync time.
							lastSyncTimeString = (String)versionedObject["QueueSeq"];

							RequestsProcessing = (bool)versionedObject["RequestsProcessing"];
						}
						else
						{
							Console.WriteLine("SyncServer.syncWithServer: Last object not SyncAck");
							// The next request reuses the unchanged cursor, so the same page is
							// fetched again.
							continue;
						}

						// An ack-only page with the client not yet initialized, or with the server
						// still processing requests for Images, is not queued; the method waits 5
						// seconds and polls again.
						if (getChangesResult.Changes.Count == 1)
						{
							if ((clientInitialized == false) || (RequestsProcessing && (changesType != ChangesType.MostChanges)))
							{
								Thread.Sleep(5000);
								continue;
							}
						}

						if ((getChangesResult.Changes.Count == 1) && clientInitialized)
						{
							// MostChanges ends on its first ack-only page even while requests are
							// processing; other types wait until processing stops.
							if ((RequestsProcessing == false) || (changesType == ChangesType.MostChanges))
							{
								Moredata = false;
							}
						}
						// The lock keeps producers from mixing their enqueues with the insert
						// thread's access to the queue.
						Monitor.Enter(theQueue);

						InsertionQueueItem insertionQueueItem = new InsertionQueueItem();
						insertionQueueItem.changes = getChangesResult.Changes;
						insertionQueueItem.changesType = changesType;

						theQueue.Enqueue(insertionQueueItem);
						Monitor.Exit(theQueue);
						// The consumer is signalled only when it is blocked in a wait, sleep or
						// join state.
						if ((insertThread.ThreadState == ThreadState.WaitSleepJoin) && (theQueue.Count > 0))
						{
							waitHandle.Set();
						}
					}
					else
					{
						syncErrors = true;
						Global.Logger?.LogError("SyncServer.syncWithServer: syncWebService.GetChanges returned with errors");
					}
				}
				catch
				{
					Global.Logger?.LogError("SyncServer.syncWithServer: EXCEPTION in GetChanges");
					syncErrors = true;
				}
			}

		}

		void DownloadSingleTableChanges(UserDatabase db, GlobalDatabase globalDB, ClientDeviceUserDB clientDeviceUserDB, SyncStatus syncStatus, CancellationToken cancellationToken)
		{

			// A null list means there is nothing to download; each request is handed to the
			// manager together with this SyncServer instance.
			List<TableDataRequestDB> tableDownloadRequests = TableDataRequestDB_Manager.TableDownloadRequests(false);

			if (tableDownloadRequests != null)
			{
				foreach (TableDataRequestDB tableDataRequestDB in tableDownloadRequests)
				{
					if (cancellationToken.IsCancellationRequested == true)
						return;
					TableDataRequestDB_Manager.ProcessTableDownloadRequest(tableDataRequestDB, db, globalDB, clientDeviceUserDB, this, syncStatus, cancellationToken);
				}
			}
		}


		/// <summary>
		/// Downloads one table's changes from the table's own queue sequence. The data sits between
		/// two SingleTableDownloaded markers, SetDownloaded false before and true after, and every
		/// data item carries the table name and the latest cursor in MaxQueueSeq.
		/// </summary>
		public void DownloadChangesForOneTable(UserDatabase db, GlobalDatabase globalDB, ClientDeviceUserDB clientDeviceUserDB,
			string TableName, TableDataRequestDB tableDataRequestDB, SyncStatus syncStatus, CancellationToken cancellationToken
			)
		{


			Console.WriteLine(string.Format("Downloading Changes For Single Table {0}. ", TableName));

			Monitor.Enter(theQueue);
			InsertionQueueItem insertionQueueItem1 = new InsertionQueueItem();
			insertionQueueItem1.itemType = InsertionQueueItemType.SingleTableDownloaded;
			insertionQueueItem1.SetDownloaded = false;
			insertionQueueItem1.singleTableName = TableName;
			theQueue.Enqueue(insertionQueueItem1);
			Monitor.Exit(theQueue);


			string tableQueueSeq = tableDataRequestDB.queueSeq;
			// Uses the maximum last sync time across all change types so this table stays aligned
			// with every stream.
			string lastsynctime = ClientDeviceUserDB_Manager.getMaxLastSyncTime(clientDeviceUserDB, globalDB); //the lastsynctime has to be the max across all changes types.
																											   //otherwise, the lastsynctime for one type (e.g., Input Images could get out of sync with the other types)
			bool moreData = false;
			if (cancellationToken.IsCancellationRequested == true)
				return;
			try
			{

				do
				{

					if (cancellationToken.IsCancellationRequested == true)
						return;
					GetChangesResult getChangesResult = cropRecordsServer.GetChangesForSingleTable(Global.navigationState.ClientDeviceUserDB.userid, passwordHashString,
						Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.version, maxChanges, tableQueueSeq, lastsynctime, TableName);

					if (cancellationToken.IsCancellationRequested == true)
						return;


					if (getChangesResult.Errors == false)
					{
						if (getChangesResult.Changes.Count > 0)
						{
							// Subtracts one for the trailing SyncAck2 entry, as in
							// DownloadChanges.
							syncStatus.recordsDownloaded += getChangesResult.Changes.Count - 1;

						}

						// The last change of any sync request should be SyncAck

						JsonValue JsonObject = JsonValue.Parse(getChangesResult.Changes[getChangesResult.Changes.Count - 1])["Version"];
						JsonValue versionedObject = JsonValue.Parse(getChangesResult.Changes[getChangesResult.Changes.Count - 1])["VersionedObject"];


						// Single-table pages must end with SyncAck2 rather than SyncAck; its
						// QueueSeq becomes the cursor for the next request.
						if (((String)(JsonObject["ObjectType"])).CompareTo("SyncAck2") == 0)
						{
							tableQueueSeq = (String)versionedObject["QueueSeq"];
						}
						else
						{
							Console.WriteLine("SyncServer.syncWithServer: Last object not SyncAck2");

							// In this do-while loop, continue jumps to the loop condition;
							// moreData is still false there, so the same cursor is requested
							// again.
							continue;
						}

						// A page holding only the acknowledgement ends the loop after it is
						// enqueued below.
						if ((getChangesResult.Changes.Count == 1))
						{

							moreData = true;
						}
						Monitor.Enter(theQueue);

						InsertionQueueItem insertionQueueItem = new InsertionQueueItem();
						insertionQueueItem.changes = getChangesResult.Changes;
						insertionQueueItem.singleTable = true;
						insertionQueueItem.singleTableName = TableName;
						insertionQueueItem.MaxQueueSeq = tableQueueSeq;

						theQueue.Enqueue(insertionQueueItem);
						Monitor.Exit(theQueue);
						if ((insertThread.ThreadState == ThreadState.WaitSleepJoin) && (theQueue.Count > 0))
						{
							waitHandle.Set();
						}
					}
					else
					{
						Global.Logger?.LogError(string.Format("DownloadChangesForOneTable Failed for Table={0}. ", TableName));

						// The loop condition sees the flag and stops; the closing marker below is
						// still enqueued.
						syncErrors = true;

					}

				} while ((moreData == false) && (syncErrors == false));
			}
			catch (System.Exception e)
			{
				Global.Logger?.LogError(string.Format("DownloadChangesForOneTable Exception for Table={0}. Error={1}", TableName, e.ToString()));

				syncErrors = true;
			}

			// A cancelled download returns without the closing marker, so the table is not marked
			// downloaded.
			if (cancellationToken.IsCancellationRequested == true)
				return;

			Monitor.Enter(theQueue);

			InsertionQueueItem insertionQueueItem2 = new InsertionQueueItem();

			insertionQueueItem2.itemType = InsertionQueueItemType.SingleTableDownloaded;
			insertionQueueItem2.SetDownloaded = true;
			insertionQueueItem2.singleTableName = TableName;

			theQueue.Enqueue(insertionQueueItem2);
			Monitor.Exit(theQueue);

		}

		/// <summary>
		/// Runs three name refresh passes over the user database in a fixed order, passing this
		/// instance to each.
		/// </summary>
		public void updateLocalData()
		{
			UserDatabase dbconn = Global.navigationState.userDatabase;
			Console.WriteLine("Updating cropPlantingVariety  ");
			dbconn.updateCropPlantingVarietyName(this);

			Console.WriteLine("Updating  herbicideName ");
			dbconn.updateFieldWorkOrderProductHerbicideName(this);

			Console.WriteLine("Updating  Application herbicideName ");
			dbconn.updateSprayApplicationProductHerbicideName(this);

		}

		/// <summary>
		/// Downloads pending files of the given type only when automatic download is switched on
		/// for the user. The download-path request uses the user's stored password field rather
		/// than passwordHashString. Failures are printed and the loop moves on.
		/// </summary>
		public void downloadFiles(DownloadFileType downloadFileType, CancellationToken cancellationToken, SyncStatus syncStatus)
		{
			if (Global.navigationState.ClientDeviceUserDB.automaticfiledownload == 1)
			{
				UserDatabase dbconn = Global.navigationState.userDatabase;

				List<FileReferenceDB> fileReferences = dbconn.getFilesToDownload(downloadFileType);


				int filetodownloadThreadcount;

				filetodownloadThreadcount = 0;
				for (int i = 0; i < fileReferences.Count; i++)
				{
					//prepare data
					String FileReferenceID = fileReferences[i].fileReferenceID;
					// References whose id equals Guid.Empty are skipped without any server call.
					if (FileReferenceID != Guid.Empty.ToString())
					{
						GetFileDownloadPathResult getFileDownloadPathResult = cropRecordsServer.GetFileDownloadPath(Global.navigationState.ClientDeviceUserDB.userid, Global.navigationState.ClientDeviceUserDB.password,
							Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.version, new Guid(FileReferenceID));

						if ((getFileDownloadPathResult.Errors == false) && getFileDownloadPathResult.FileAvailable)
						{
							String onlineFileName = getFileDownloadPathResult.FileDownloadPath;
							String localFileName = FileReferenceDB_Manager.LocalFileName(fileReferences[i]);

							DownloadFileResult downloadFileResult = syncWebService.DownloadFileFromURL(onlineFileName, localFileName, 3);
							if (downloadFileResult.Success == true)
							{
								fileDownLoadDone++;

								// Locks the database object so this flag update does not
								// interleave with other code holding the same lock.
								Monitor.Enter(dbconn);
								dbconn.setFileReferenceHaveFile(fileReferences[i]);
								Monitor.Exit(dbconn);

								Console.WriteLine("downloadFile: " + downloadFileResult.BytesDownloaded.ToString() + " bytes received from " + onlineFileName + " Saved to:" + localFileName);

								syncStatus.filesDownloaded++;

							}
							else
							{
								Console.WriteLine("Failed to download file From " + onlineFileName + " to " + localFileName);
							}
						}
						else if (getFileDownloadPathResult.FileAvailable == false)
						{
							Console.WriteLine("Failed to get FileDownloadPath From Server for FileReferenceID=" + FileReferenceID + " File is not available on server");
						}
						else
						{
							Console.WriteLine("Failed to get FileDownloadPath From Server for FileReferenceID=" + FileReferenceID);
						}
					}
				}

				while (filetodownloadThreadcount > 0)
				{
					Thread.Sleep(1000);
				}
			}
		}


		/// <summary>
		/// Downloads an explicit list of files whatever the automatic-download setting. Each
		/// request's Downloading, Success and Failure flags are updated and RequestChangedEvent is
		/// raised when it starts and when it ends.
		/// </summary>
		public void downloadFilesForFileReferences(List<DownloadFileReferenceRequest> fileReferenceRequests)
		{
			UserDatabase dbconn = Global.navigationState.userDatabase;


			int filetodownloadThreadcount;

			filetodownloadThreadcount = 0;
			for (int i = 0; i < fileReferenceRequests.Count; i++)
			{
				DownloadFileReferenceRequest fileReferenceRequest = fileReferenceRequests[i];
				//prepare data
				String FileReferenceID = fileReferenceRequest.fileReferenceDB.fileReferenceID;

				fileReferenceRequest.Success = false;
				fileReferenceRequest.Failure = false;
				// Marked as downloading and announced before the server call, so listeners see
				// progress even when the path lookup fails.
				fileReferenceRequest.Downloading = true;

				fileReferenceRequest.RaiseRequestChangedEvent();

				// There is no try around this, so an id that new Guid cannot parse throws out of
				// the method with that request still marked Downloading.
				GetFileDownloadPathResult getFileDownloadPathResult = cropRecordsServer.GetFileDownloadPath(Global.navigationState.ClientDeviceUserDB.userid, Global.navigationState.ClientDeviceUserDB.password,
					Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString(), Global.version, new Guid(FileReferenceID));

				if ((getFileDownloadPathResult.Errors == false) && getFileDownloadPathResult.FileAvailable)
				{
					String onlineFileName = getFileDownloadPathResult.FileDownloadPath;
					String localFileName = FileReferenceDB_Manager.LocalFileName(fileReferenceRequest.fileReferenceDB);

					DownloadFileResult downloadFileResult = syncWebService.DownloadFileFromURL(onlineFileName, localFileName, 3);
					if (downloadFileResult.Success == true)
					{
						fileDownLoadDone++;

						Monitor.Enter(dbconn);
						dbconn.setFileReferenceHaveFile(fileReferenceRequest.fileReferenceDB);
						Monitor.Exit(dbconn);

						Console.WriteLine("downloadFile: " + downloadFileResult.BytesDownloaded.ToString() + " bytes received from " + onlineFileName + " Saved to:" + localFileName);

						//success
						fileReferenceRequest.Success = true;
						fileReferenceRequest.Failure = false;
						fileReferenceRequest.Downloading = false;
						fileReferenceRequest.RaiseRequestChangedEvent();

					}
					else
					{
						fileReferenceRequest.Success = false;
						fileReferenceRequest.Failure = true;
						fileReferenceRequest.Downloading = false;
						fileReferenceRequest.RaiseRequestChangedEvent();

						Console.WriteLine("Failed to download file From " + onlineFileName + " to " + localFileName);
					}
				}
				else if (getFileDownloadPathResult.FileAvailable == false)
				{
					fileReferenceRequest.Success = false;
					fileReferenceRequest.Failure = true;
					fileReferenceRequest.Downloading = false;
					fileReferenceRequest.RaiseRequestChangedEvent();

					Console.WriteLine("Failed to get FileDownloadPath From Server for FileReferenceID=" + FileReferenceID + " File is not available on server");
				}
				else
				{
					fileReferenceRequest.Success = false;
					fileReferenceRequest.Failure = true;
					fileReferenceRequest.Downloading = false;
					fileReferenceRequest.RaiseRequestChangedEvent();

					Console.WriteLine("Failed to get FileDownloadPath From Server for FileReferenceID=" + FileReferenceID);
				}
			}

			while (filetodownloadThreadcount > 0)
			{
				Thread.Sleep(1000);
			}
		}

		public CreateUserAccountResult CreateUserAccount(string userName, string Password, string FirstName, string LastName)
		{
			// Sends the password as given, not hashed here, along with the device time zone (null
			// when no time-zone manager is set) and the role "Farmer".
			return cropRecordsServer.CreateUserAccount(userName, Password, Global.version, FirstName, LastName, Global.TimeZone_Manager?.DeviceTimeZone(), "Farmer");
		}

		public CreateFarmResult CreateFarm(string userName, string PasswordHash, string FarmName, string Location, string TimeZone, string Country)
		{
			// Passes the caller's hash rather than passwordHashString, so it works for credentials
			// not stored on this instance.
			return cropRecordsServer.CreateFarm(userName, PasswordHash, Global.version, FarmName, Location, TimeZone, Country);
		}

		public CheckUserMembershipResult CheckUserMembership(string userName, string PasswordHash)
		{
			// Passes the caller's credentials straight through with the app version.
			return cropRecordsServer.CheckUserMembership(userName, PasswordHash, Global.version);
		}

		public Task<Dravinix_UploadWeatherStationConfigurationDetails_Result_V01> UploadWeatherStationConfiguration_V01(IClientDeviceUser clientDeviceUser, Guid companyId, Guid fieldId, string stationId, string stationKey, double lat, double lon, double elevation)
		{
			// Returns the server task without awaiting it; this version ties the station to a
			// fieldId.
			return cropRecordsServer.UploadWeatherStationConfigurationDetails_V01(clientDeviceUser, companyId, fieldId, stationId, stationKey, lat, lon, elevation);
		}

		public Task<Dravinix_UploadWeatherStationConfigurationDetails_Result_V02> UploadWeatherStationConfiguration_V02(IClientDeviceUser clientDeviceUser, Guid companyId, string stationName, string stationId, string stationKey, double lat, double lon, double elevation)
		{
			// Same as the V01 call, but the station is identified by stationName instead of a
			// field.
			return cropRecordsServer.UploadWeatherStationConfigurationDetails_V02(clientDeviceUser, companyId, stationName, stationId, stationKey, lat, lon, elevation);
		}
	}
}
