/*
 * Wraps a set of server HTTP endpoints for the sync client: device registration, password reset,
 * import retries, admin emails, permission changes, change submission and several box, camera and
 * satellite-image queries. Nearly every method follows one path: URL-encode the user identifier
 * and client version, append them with the password hash and device id to a query string on
 * BaseURL or ApiURL, send a GET or POST through the shared dataContext, then copy its Errors,
 * ErrorMessage and typed Result into a method-specific result object. Exceptions are caught,
 * logged through dataContext.Logger and turned into Errors = true, so callers check flags rather
 * than catch. SubmitChangesAsync must run before SubmitChangesAsyncGetResult, whose request id it
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Threading.Tasks;
using RenraTec;
using RenraTec.Helper;
using RenraTec.Http;
using RenraTec.Models;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
	public partial class CropRecordsServer
	{
		/// <summary>
		/// Registers this client device and returns the server's device GUID, sending the farm id
		/// list as the POST body. Guid.Empty is returned when the transport reports errors, and
		/// also when the reply is not a GUID: new Guid throws FormatException, the catch logs it
		/// and retval stays empty. Only the user name, description and version are URL-encoded; the
		/// password hash, device id and sync type go into the query as given, so they must already
		/// be URL-safe.
		/// </summary>
		[Obsolete("Use RegisterClientDevice2")]
		public Guid RegisterClientDevice(String UserName, string Password, String ClientDeviceID, String ClientDeviceDescription, String ClientDeviceVersion, String SyncType, bool SyncAllFarms, List<string> FarmIDs)
		{
			Guid retval = Guid.Empty;


			// The query expects lowercase literals, so bool.ToString()'s "True"/"False" is not
			// used here.
			string strSyncAllFarms = SyncAllFarms ? "true" : "false";
			String userNameEsc = dataContext.ICRHttp.UrlEncode(UserName);
			String clientDeviceDescriptionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceDescription);
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
			String Url = BaseURL + String.Format("/api1/Sync/RegisterClientDevice?username={0}&passwordhash={1}&clientdeviceid={2}&clientdevicedescription={3}&clientdeviceversion={4}&synctype={5}&syncallfarms={6}", userNameEsc, Password, ClientDeviceID, clientDeviceDescriptionEsc, clientDeviceVersionEsc, SyncType, strSyncAllFarms);

			try
			{
				// The flag pattern (false, false, true) matches SubmitChangesAsync and
				// SubscribeToFarms, which also read a plain string reply.
				PostRequestResult downloadResult = dataContext.PostRequest<String>(Url, FarmIDs, false, false, true);
				String x = (String)downloadResult.Result;
				if (!downloadResult.Errors)
				{
					retval = new Guid(x);
				}
			}
			catch (Exception e)
			{
				e.ToString();
				dataContext.Logger.Error("CropRecordsServer-RegisterClientDevice Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Returns true only when the reply text is exactly "Success", compared case-sensitively.
		/// Any other text, a transport error or a thrown exception yields false. A null Result
		/// makes ToString throw a NullReferenceException, which the catch logs before false is
		/// returned.
		/// </summary>
		public Boolean ResetPassword(string email)
		{
			Boolean retval = false;
			String emailEsc = dataContext.ICRHttp.UrlEncode(email);
			String Url = BaseURL + "/passwordreset/resetpassword?email=" + emailEsc;
			try
			{
				GetRequestResult resetResult = dataContext.GetRequestString (Url);
				String x = resetResult.Result.ToString();
				if (x == "Success")
				{
					retval = true;
				}
			}
			catch (Exception e)
			{
				e.ToString();
				dataContext.Logger.Error("CropRecordsServer-ResetPassword Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Asks the server to retry an AandL import for one company and one import record. Unlike
		/// most methods here, the URL is built on ApiURL without the "/api1" prefix. On success the
		/// typed result is copied into retval. On an exception, Result keeps its default and
		/// ErrorMessage holds the full exception text, stack trace included.
		/// </summary>
		public RetryAandLImportResult RetryAandLImport(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID, Guid companyAandLSamplesImportID)
		{
			RetryAandLImportResult retval = new RetryAandLImportResult();

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String Url = ApiURL + String.Format("/Company/RetryAandLImport?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_RetryAandLImportRequest_V1 request = new ServerSync_RetryAandLImportRequest_V1();
				request.CompanyID = companyID;
                request.CompanyAandLSamplesImportID = companyAandLSamplesImportID; 

				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_RetryAandLImportResult_V1>(Url, request, false, true, false);
				ServerSync_RetryAandLImportResult_V1 res = (ServerSync_RetryAandLImportResult_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Result = res;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-RetryAandLImport Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Same shape as RetryAandLImport, but it posts to the Agvise retry endpoint under BaseURL
		/// + "/api1" and identifies the record by its samples-export id.
		/// </summary>
		public RetryAgviseImportResult RetryAgviseImport(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID, Guid companyAgviseSamplesExportID)
		{
			RetryAgviseImportResult retval = new RetryAgviseImportResult();

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String Url = BaseURL + String.Format("/api1/Company/RetryAgviseImport?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_RetryAgviseImportRequest_V1 request = new ServerSync_RetryAgviseImportRequest_V1();
				request.CompanyID = companyID;
				request.CompanyAgviseSamplesExportID = companyAgviseSamplesExportID;

				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_RetryAgviseImportResult_V1>(Url, request, false, true, false);
				ServerSync_RetryAgviseImportResult_V1 res = (ServerSync_RetryAgviseImportResult_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Result = res;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-RetryAgviseImport Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Posts an admin-email request with the uid, subject, operation and user filter string as
		/// the body. This call uses the shorter PostRequest overload, so whatever defaults it
		/// applies replace the explicit flags used by the retry methods.
		/// </summary>
		public SendAdminEmailResult SendAdminEmails(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, uint uid, string subject, string operation, string specificUsersOnly)
		{
			SendAdminEmailResult retval = new SendAdminEmailResult();

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

			String Url = BaseURL + String.Format("/api1/Admin/SendAdminEmails?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_SendAdminEmailRequest_V1 request = new ServerSync_SendAdminEmailRequest_V1();
				request.Uid = uid;
				request.Subject = subject;
				request.Operation = operation;
				request.SpecificUsersOnly = specificUsersOnly; 

				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_SendAdminEmailResult_V1>(Url, request);
				ServerSync_SendAdminEmailResult_V1 res = (ServerSync_SendAdminEmailResult_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Result = res;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SendAdminEmail Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Uploads query results from this device. The device id goes both into the query string
		/// and into the body.
		/// </summary>
		public SendClientDeviceQueriesResult SendClientDeviceQueriesResults(Guid userID, string password, Guid clientDeviceID, string ClientDeviceVersion, List<ServerSync_SendClientDeviceQueriesResults_Request_Row_V1> rows)
		{
			SendClientDeviceQueriesResult retval = new SendClientDeviceQueriesResult();

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String Url = BaseURL + String.Format("/api1/Login/SendClientDeviceQueriesResults?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_SendClientDeviceQueriesResults_Request_V1 request = new ServerSync_SendClientDeviceQueriesResults_Request_V1();
				request.ClientDeviceID = clientDeviceID;
				request.Results = rows;

				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_SendClientDeviceQueriesResults_Result_V1>(Url, request, false, true, false);
				ServerSync_SendClientDeviceQueriesResults_Result_V1 res = (ServerSync_SendClientDeviceQueriesResults_Result_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				// Only the Success flag is copied from the typed reply. If the reply is null,
				// dereferencing it throws, and the catch reports Errors = true with that
				// exception's text.
				retval.Success = res.Success;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SendClientDeviceQueriesResults Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Marked async but contains no await, so all the work finishes synchronously before the
		/// returned task completes. Credentials come from the IClientDeviceUser, and the URL
		/// carries only username and passwordhash, not device id or version. The outcome rests on
		/// the typed reply alone; requestResult.Errors is never read.
		/// </summary>
		public async Task<Sentinel_GetImages_Result> GetSentinelImagesForField(IClientDeviceUser clientDeviceUser, Guid fieldID, DateTime Start, DateTime End)
		{
			var userId = clientDeviceUser.UserID;
			var passwordSha = clientDeviceUser.PasswordSHA256;
			var clientDeviceId = clientDeviceUser.ClientDeviceID.ToString();

			Sentinel_GetImages_Result retval = new Sentinel_GetImages_Result();

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userId.ToString());

			String Url = BaseURL + String.Format("/api1/Sentinel/GetSentinelImagesForField?username={0}&passwordhash={1}", userIDEsc, passwordSha);
			try
			{
				ServerSync_Sentinel_GetImages_Request_V1 request = new ServerSync_Sentinel_GetImages_Request_V1();
				request.FieldID = fieldID;
				request.Message = "HelloThere";
				request.Start = Start;
				request.End = End;
				// A new challenge value is generated for every call, so each request carries the
				// value current at that moment.
				request.TokenIdentifyingADeveloperComputer = Challenge.GenerateTimeBasedChallenge();

				// This call passes an extra numeric argument that no other request in this file
				// uses.
				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_Sentinel_GetImages_Result_V1>(Url, request, false, false, false, 600000);
				ServerSync_Sentinel_GetImages_Result_V1 res = (ServerSync_Sentinel_GetImages_Result_V1)requestResult.Result;
				// A null reply is turned into an exception so the catch block fills in Errors and
				// ErrorMessage the same way as for any other failure.
				if (res == null)
				{
					throw new Exception("No Fields Returned");
				}
				retval.Errors = !res.Success;
				retval.ErrorMessage = res.ErrorMessage;
				retval.Result = res;
                // When Success is false, the reply is kept in Result. The throw then sends control
                // to the catch, which replaces ErrorMessage with the exception text built from
                // res.Message. Callers therefore see the exception text, not res.ErrorMessage.
                if (retval.Errors)
				{
					throw new Exception(res.Message);
				}
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SentinelGetImages Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Records a certification for a company or farm. The user is identified by name here
		/// rather than by id, and the URL is built on ApiURL.
		/// </summary>
		public SetCompanyCertificationResult SetCompanyCertification(string userName, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID, string certificationType, string certificationCategory, string agreement)
		{
			SetCompanyCertificationResult retval = new SetCompanyCertificationResult();

			String userNameEsc = dataContext.ICRHttp.UrlEncode(userName);
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String Url = ApiURL + String.Format("/Company/SetCompanyCertification?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userNameEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_SetCompanyCertificationRequest_V1 request = new ServerSync_SetCompanyCertificationRequest_V1();
				request.CompanyOrFarmID = companyID;
				request.CertificationType = certificationType;
				request.CertificationCategory = certificationCategory;
				// CertificationDate is today's date on the UTC clock with the time cut off, while
				// ExpiryDate below comes from the local clock.
				request.CertificationDate = DateTime.UtcNow.Date;
				request.ExpiryDate = GetNextJulyFirst();
				request.Agreement = agreement; 

				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_SetCompanyCertificationResult_V1>(Url, request, false, true, false);
				ServerSync_SetCompanyCertificationResult_V1 res = (ServerSync_SetCompanyCertificationResult_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Result = res;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SetCompanyCertification Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Returns midnight on the 1st of July that an expiry should fall on. If the local time is
		/// later than midnight on 24 June of this year, the expiry rolls to 1 July of next year.
		/// Examples: on 23 June it returns 1 July of this year. At any moment after midnight on 24
		/// June, or later in the year such as 10 October, it returns 1 July of next year. A call
		/// early in the year, such as 15 March, returns 1 July of the same year.
		/// </summary>
		static DateTime GetNextJulyFirst()
		{
			int currentYear = DateTime.Now.Year;
			DateTime julyFirstCurrentYear = (new DateTime(currentYear, 7, 1)).Date;
			DateTime retVal = julyFirstCurrentYear;
			if (DateTime.Now > julyFirstCurrentYear.AddDays(-7)) // If less than 7 days to current july 1, 
			{
				retVal = (new DateTime(currentYear+1, 7, 1)).Date;
			}
			return retVal;
		}

		/// <summary>
		/// Sets the ten role flags for one farm contact in a single request. Every flag is sent
		/// each time, so a false argument clears that role on the server as much as true sets it.
		/// </summary>
		public SetFarmContactPermissionsResult SetFarmContactPermissions(Guid userID, String password, String ClientDeviceID, String ClientDeviceVersion, Guid farmContactID,
			bool isConsultant, bool isFarmer, bool isSprayOperator, bool isHarvesterOperator, bool isVariableRateOperator, bool isSeederOperator,
			bool isSoilTestOperator, bool isFieldOperator, bool isFertilizerOperator, bool isFieldScoutingOperator)
		{
			SetFarmContactPermissionsResult retval = new SetFarmContactPermissionsResult();


			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String Url = BaseURL + String.Format("/api1/Farm/SetFarmContactPermissions?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
				userIDEsc, password, ClientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_SetFarmContactPermissionsRequest_V1 request = new ServerSync_SetFarmContactPermissionsRequest_V1();
				request.FarmContactID = farmContactID;
				request.IsConsultant = isConsultant;
				request.IsFarmer = isFarmer;
				request.IsSprayOperator = isSprayOperator;
				// The parameter is isHarvesterOperator but the request property is
				// IsHarvestOperator; keep this pairing if either side is renamed.
				request.IsHarvestOperator = isHarvesterOperator;
				request.IsVariableRateOperator = isVariableRateOperator;
				request.IsSeederOperator = isSeederOperator;
				request.IsSoilTestOperator = isSoilTestOperator;
				request.IsFieldOperator = isFieldOperator;
				request.IsFertilizerOperator = isFertilizerOperator;
				request.IsFieldScoutingOperator = isFieldScoutingOperator; 





				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_SetFarmContactPermissionsResult_V1>(Url, request, false, true, false);
				ServerSync_SetFarmContactPermissionsResult_V1 res = (ServerSync_SetFarmContactPermissionsResult_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Success = res.Success;
				// The request that was sent is handed back in requestobj, so the caller can see
				// exactly which flags were submitted alongside the server's Success value.
				retval.requestobj = request; 

			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SetFarmContactPermissions Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Sets, for one field, whether the field is shared with each listed company. Item1 is the
		/// company id and Item2 the share flag. An empty list sends an empty Companies collection.
		/// A null list throws in the foreach and is reported through the catch. Entries are added
		/// in list order with no de-duplication.
		/// </summary>
		public SetFieldCropIntelligencePermissionsResult SetFieldCropIntelligencePermissions(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid fieldID, List<Tuple<Guid, Boolean>> companies)
		{
			SetFieldCropIntelligencePermissionsResult retval = new SetFieldCropIntelligencePermissionsResult();


			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String Url = BaseURL + String.Format("/api1/Field/SetCropIntelligencePermissions?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_SetFieldCropIntelligencePermissionsRequest_V1 request = new ServerSync_SetFieldCropIntelligencePermissionsRequest_V1();
				request.FieldID = fieldID;
				foreach(Tuple<Guid,Boolean> company in companies)
				{
					ServerSync_SetFieldCropIntelligencePermissions_Company_V1 cmpny = new ServerSync_SetFieldCropIntelligencePermissions_Company_V1();
					cmpny.CompanyID = company.Item1;
					cmpny.Share = company.Item2; 
					request.Companies.Add(cmpny);
				}

				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_SetFieldCropIntelligencePermissionsResult_V1>(Url, request, false, true, false);
				ServerSync_SetFieldCropIntelligencePermissionsResult_V1 res = (ServerSync_SetFieldCropIntelligencePermissionsResult_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Result = res;

			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SetFieldCropIntelligencePermissions Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Second half of the asynchronous submit: fetches the outcome for the request id that
		/// SubmitChangesAsync returned. The id travels in the query string, not in a body. When the
		/// server returns no typed result, retval.result stays unset and only the Errors and
		/// ErrorMessage from the transport are available.
		/// </summary>
		public SubmitChangesAsyncGetResultResult SubmitChangesAsyncGetResult(Guid userID, string Password, String ClientDeviceID, string ClientDeviceVersion, Guid submitChangesAsyncRequestID)
		{
			SubmitChangesAsyncGetResultResult retval = new SubmitChangesAsyncGetResultResult();


			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String Url = BaseURL + String.Format("/api1/Sync/SubmitChangesAsyncGetResult?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&submitchangesasyncrequestid={4}", userIDEsc, Password, ClientDeviceID, clientDeviceVersionEsc, submitChangesAsyncRequestID.ToString());
			try
			{
				GetRequestResult downloadResult = dataContext.GetRequest<ServerSync_SubmitChangesAsync_Result_V1>(Url);
				retval.Errors = downloadResult.Errors;
				retval.ErrorMessage = downloadResult.ErrorMessage;
				if (downloadResult.Result != null)
				{
					ServerSync_SubmitChangesAsync_Result_V1 r = (ServerSync_SubmitChangesAsync_Result_V1)downloadResult.Result;
					retval.result = r;
				}
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SubmitChangesAsyncGetResult Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Starts an asynchronous submit of change strings and returns the server's request id for
		/// later polling with SubmitChangesAsyncGetResult. The reply is plain text: "Errors" or
		/// "Failure" set Errors, a parseable GUID becomes submitChangesAsyncRequestID, and any
		/// other text also sets Errors. In those text cases ErrorMessage keeps whatever the
		/// transport gave, which may be empty.
		/// </summary>
		public SubmitChangesAsyncResult SubmitChangesAsync(Guid userID, string Password, String ClientDeviceID, string ClientDeviceVersion, List<String> Changes)
		{
			SubmitChangesAsyncResult retval = new SubmitChangesAsyncResult();


			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String Url = BaseURL + String.Format("/api1/Sync/SubmitChangesAsync?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userIDEsc, Password, ClientDeviceID, clientDeviceVersionEsc);
			try
			{
				PostRequestResult downloadResult = dataContext.PostRequest<String>(Url, Changes, false, false, true);
				retval.Errors = downloadResult.Errors;
				retval.ErrorMessage = downloadResult.ErrorMessage;
				// A null reply skips the text checks, so the outcome is just the transport's
				// Errors flag and submitChangesAsyncRequestID keeps its default.
				if (downloadResult.Result != null)
				{
					String s = downloadResult.Result.ToString();
					if (s == "Errors")
					{
						retval.Errors = true;
					}
					else if (s == "Failure")
					{
						retval.Errors = true;
					}
                    else
					{
						// Example: reply "Failure" gives Errors = true with no id, while a reply
						// that parses as a GUID stores that GUID and leaves Errors as the
						// transport set it.
						Guid g = Guid.Empty;
						if (Guid.TryParse(s, out g))
						{
							retval.submitChangesAsyncRequestID = g;
						}
						else
						{
							retval.Errors = true;
						}
					}
				}
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SubmitChangesAsync Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Synchronous counterpart of SubmitChangesAsync, posting to the SubmitChanges2 endpoint.
		/// It takes the user id as a string and encodes it directly. The server answers with one
		/// string per submitted change, stored in ChangeResults. When Result is null, ChangeResults
		/// is left untouched.
		/// </summary>
		public SubmitChangesResult SubmitChanges(string userID, string Password, String ClientDeviceID, string ClientDeviceVersion, List<String> Changes)
		{
			SubmitChangesResult retval = new SubmitChangesResult();


			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID);
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String Url = BaseURL + String.Format("/api1/Sync/SubmitChanges2?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userIDEsc, Password, ClientDeviceID, clientDeviceVersionEsc);
			try
			{
				PostRequestResult downloadResult = dataContext.PostRequest<List<String>>(Url, Changes);
				retval.Errors = downloadResult.Errors;
				retval.ErrorMessage = downloadResult.ErrorMessage;
				if (downloadResult.Result != null)
				{
					retval.ChangeResults = (List<String>)downloadResult.Result;
				}
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SubmitChanges Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Subscribes this device to the listed farms and sets whether new farms sync
		/// automatically. SyncNewFarmsAutomatically is placed into the query as the caller passed
		/// it. The method returns true only when the transport reports no error and the reply text
		/// is not exactly "Errors". A null reply also passes that test and returns true. Exceptions
		/// are logged and give false.
		/// </summary>
		public bool SubscribeToFarms(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, List<String> FarmIDs, String SyncNewFarmsAutomatically)
		{
			bool retval = false;

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

			// toSerialize is never read afterwards; the list itself is handed to PostRequest as
			// the body.
			String toSerialize = JsonConvert.SerializeObject(FarmIDs);

			String Url = BaseURL + String.Format("/api1/Sync/SubscribeToFarms?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&syncnewfarmsautomatically={4}", userIDEsc, password, clientDeviceID, clientDeviceVersionEsc, SyncNewFarmsAutomatically);
			try
			{
				PostRequestResult result = dataContext.PostRequest<String>(Url, FarmIDs, false, false, true);
				if (result.Errors == false)
				{
					String s = (String)result.Result; 
					if (s != "Errors")
					{
						retval = true;
					}
					else
					{
						retval = false;
					}
				}
			}
			catch (Exception e)
			{
				e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SubscribeToFarms Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Lists connected Sybebex boxes with a GET, since this query needs no body beyond the
		/// credentials in the URL.
		/// </summary>
		public SybebexBox_GetSybebexBoxesConnected_Result SybebexBoxGetSybebexBoxesConnected(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
		{
			SybebexBox_GetSybebexBoxesConnected_Result retval = new SybebexBox_GetSybebexBoxesConnected_Result();

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			String Url = BaseURL + String.Format("/api1/SybebexBox/GetSybebexBoxesConnected?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				GetRequestResult requestResult = dataContext.GetRequest<ServerSync_GetSybebexBoxesConnected_Result_V1>(Url);
				ServerSync_GetSybebexBoxesConnected_Result_V1 res = (ServerSync_GetSybebexBoxesConnected_Result_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Result = res;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SybebexBoxGetSybebexBoxesConnected Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Lists Sybebex boxes by posting an empty request object, with all input carried in the
		/// query string.
		/// </summary>
		public SybebexBox_GetSybebexBoxes_Result SybebexBoxGetSybebexBoxes(Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
		{
			SybebexBox_GetSybebexBoxes_Result retval = new SybebexBox_GetSybebexBoxes_Result();

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			String Url = BaseURL + String.Format("/api1/SybebexBox/GetSybebexBoxes?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
				userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_GetSybebexBoxes_Request_V1 request = new ServerSync_GetSybebexBoxes_Request_V1();

				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetSybebexBoxes_Result_V1>(Url, request);
				ServerSync_GetSybebexBoxes_Result_V1 res = (ServerSync_GetSybebexBoxes_Result_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Result = res;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SybebexBoxGetSybebexBoxes Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Does the same job as SybebexBoxGetSybebexBoxes but awaits the request, and it logs under the
		/// same name.
		/// </summary>
		public async Task<SybebexBox_GetSybebexBoxes_Result> SybebexBoxGetSybebexBoxesAsync (Guid userID, string password, string clientDeviceID, string clientDeviceVersion)
		{
            // The URL, request and result mapping are identical to the synchronous version; only
            // the transport call is awaited, so the calling thread is not blocked while the server
            // responds.
            SybebexBox_GetSybebexBoxes_Result retval = new SybebexBox_GetSybebexBoxes_Result ();

            String userIDEsc = dataContext.ICRHttp.UrlEncode (userID.ToString ());
            String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode (clientDeviceVersion);
            String Url = BaseURL + String.Format ("/api1/SybebexBox/GetSybebexBoxes?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                userIDEsc, password, clientDeviceID.ToString (), clientDeviceVersionEsc);
            try {
                ServerSync_GetSybebexBoxes_Request_V1 request = new ServerSync_GetSybebexBoxes_Request_V1 ();

                PostRequestResult requestResult = await dataContext.PostRequestAsync<ServerSync_GetSybebexBoxes_Result_V1> (Url, request);
                ServerSync_GetSybebexBoxes_Result_V1 res = (ServerSync_GetSybebexBoxes_Result_V1)requestResult.Result;
                retval.Errors = requestResult.Errors;
                retval.ErrorMessage = requestResult.ErrorMessage;
                retval.Result = res;
            } catch (Exception e) {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString ();
                // Logs under the synchronous method's name, so log entries from both variants look
                // alike.
                dataContext.Logger.Error ("CropRecordsServer-SybebexBoxGetSybebexBoxes Error:" + e.ToString ());
            }
            return retval;
		}

		/// <summary>
		/// Fetches the farms and fields for a Sybebex box. The request object is sent as
		/// constructed, with none of its fields set.
		/// </summary>
		public SybebexBox_GetSybebexBoxFarmsAndFields_Result SybebexBoxGetSybebexBoxFarmsAndFields(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string sybebexBoxName, long startTicks, long endTicks)
		{
			SybebexBox_GetSybebexBoxFarmsAndFields_Result retval = new SybebexBox_GetSybebexBoxFarmsAndFields_Result();

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			String Url = BaseURL + String.Format("/api1/SybebexBox/GetSybebexBoxFarmsAndFields?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
				userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_GetSybebexBoxFarmsAndFields_Request_V1 request = new ServerSync_GetSybebexBoxFarmsAndFields_Request_V1();

				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetSybebexBoxFarmsAndFields_Result_V1>(Url, request);
				ServerSync_GetSybebexBoxFarmsAndFields_Result_V1 res = (ServerSync_GetSybebexBoxFarmsAndFields_Result_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Result = res;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SybebexBoxGetSybebexBoxFarmsAndFields Error:" + e.ToString());
			}
			return retval;
		}

		/// <summary>
		/// Fetches the dates on which a named Sybebex box was used. The box name is sent in the
		/// POST body, not in the query string.
		/// </summary>
		public SybebexBox_GetSybebexBoxUsedDates_Result SybebexBoxGetSybebexBoxUsedDates(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string sybebexBoxName)
		{
			SybebexBox_GetSybebexBoxUsedDates_Result retval = new SybebexBox_GetSybebexBoxUsedDates_Result();

			String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
			String Url = BaseURL + String.Format("/api1/SybebexBox/GetSybebexBoxUsedDates?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
				userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
			try
			{
				ServerSync_GetSybebexBoxUsedDates_Request_V1 request = new ServerSync_GetSybebexBoxUsedDates_Request_V1();
				request.SybebexBoxName = sybebexBoxName;

				PostRequestResult requestResult = dataContext.PostRequest<ServerSync_GetSybebexBoxUsedDates_Result_V1>(Url, request);
				ServerSync_GetSybebexBoxUsedDates_Result_V1 res = (ServerSync_GetSybebexBoxUsedDates_Result_V1)requestResult.Result;
				retval.Errors = requestResult.Errors;
				retval.ErrorMessage = requestResult.ErrorMessage;
				retval.Result = res;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-SybebexBoxGetSybebexBoxUsedDates Error:" + e.ToString());
			}
			return retval;
		}

        /// <summary>
        /// Asks the camera endpoint under ApiURL for the latest image date for one farm, field and
        /// crop name, sent in the body.
        /// </summary>
        public SybebexCam_GetMaximumImageDate_Result SybebexCamGetMaximumImageDate(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid farmID, Guid fieldID, String cropName)
        {
            SybebexCam_GetMaximumImageDate_Result retval = new SybebexCam_GetMaximumImageDate_Result();

            String userIDEsc = dataContext.ICRHttp.UrlEncode(userID.ToString());
            String clientDeviceVersionEsc = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);
            String Url = ApiURL + String.Format("/SybebexCam/GetMaximumImageDate?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}",
                userIDEsc, password, clientDeviceID.ToString(), clientDeviceVersionEsc);
            try
            {
                ServerSync_SybebexCam_GetMaximumImageDate_Request_V1 request = new ServerSync_SybebexCam_GetMaximumImageDate_Request_V1();
                request.FarmID = farmID;
                request.FieldID = fieldID;
                request.CropName = cropName;

                PostRequestResult requestResult = dataContext.PostRequest<ServerSync_SybebexCam_GetMaximumImageDate_Result_V1>(Url, request);
                ServerSync_SybebexCam_GetMaximumImageDate_Result_V1 res = (ServerSync_SybebexCam_GetMaximumImageDate_Result_V1)requestResult.Result;
                retval.Errors = requestResult.Errors;
                retval.ErrorMessage = requestResult.ErrorMessage;
                retval.Result = res;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                // The log prefix comes from reflection on the current method, so it keeps matching
                // the method if it is renamed. The signature text is followed directly by "Error:"
                // with no separator.
                dataContext.Logger.Error(System.Reflection.MethodBase.GetCurrentMethod()?.ToString() + "Error:" + e.ToString());
            }
            return retval;
        }
    }
}
