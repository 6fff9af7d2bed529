/*
 * Client-side wrappers for a remote HTTP service covering consultant-group administration,
 * messaging conversations, company exports, new user accounts and farm file-sync links. Each
 * method builds a URL from BaseURL or ApiURL plus credential query parameters. It fills a request
 * object and sends it through dataContext.PostRequest or GetRequest, then copies the outcome into
 * a method-specific result object. Exceptions raised inside each try block set Errors to true,
 * store ex.ToString() as ErrorMessage and log through dataContext.Logger, so callers inspect flags
 * instead of catching. The messaging methods authenticate with username and password hash only and
 * deserialize the returned JSON text themselves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using RenraTec.Helper;

namespace RenraTec.Sync
{
	public partial class CropRecordsServer
	{
		/// <summary>
		/// Posts the company id, name and VR expiry to the edit endpoint. The caller reads Errors,
		/// ErrorMessage and the typed Result from the returned object; vrExpiry is a long passed
		/// through unchanged.
		/// </summary>
		public ConsultantGroupManagement_EditConsultantGroup_Result ConsultantGroupManagement_EditConsultantGroup (Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, Guid companyID, string companyName, long vrExpiry)
		{
			var temp=new ConsultantGroupManagement_EditConsultantGroup_Result();

			// The user id goes into the username query parameter as its Guid string, encoded the
			// same way as the device version.
			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string clientDeviceVersion = dataContext.ICRHttp.UrlEncode (ClientDeviceVersion);
			// URL building happens before the try block, so a null ClientDeviceID makes
			// ClientDeviceID.ToString() throw a NullReferenceException that escapes this method
			// instead of being turned into Errors.
			string url = BaseURL + string.Format("/api1/ConsultantGroupManagement/ConsultantGroupManagementEditConsultantGroup?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", cruserID, Password, ClientDeviceID.ToString(), clientDeviceVersion);
			try
			{
				var body=new ServerSync_ConsultantGroupManagement_EditConsultantGroup_Request_V1();
				body.CompanyID=companyID;
				body.CompanyName=companyName;
				body.VRExpiry=vrExpiry;

				// The cast on the next line yields null if webResult.Result is null, leaving
				// Result null. A Result of any other type throws InvalidCastException, which the
				// catch below records.
				var webResult= dataContext.PostRequest<ServerSync_ConsultantGroupManagement_EditConsultantGroup_Result_V1> (url, body, false,false,false);
				ServerSync_ConsultantGroupManagement_EditConsultantGroup_Result_V1 newSyncResult = (ServerSync_ConsultantGroupManagement_EditConsultantGroup_Result_V1)webResult.Result;

				// Errors and ErrorMessage come straight from webResult, so a failure that
				// PostRequest reports without throwing still reaches the caller, usually alongside
				// a null or partial Result.
				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=newSyncResult;

			} catch (Exception ex) {
				// ErrorMessage holds the full exception text including the stack trace, the same
				// text that is written to the log.
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-ConsultantGroupManagement_EditConsultantGroup Error:" + ex.ToString());
			}

			return temp;
		}
		/// <summary>
		/// Sends a company id and a date range as six separate integers. They are neither validated
		/// nor combined into a DateTime here, so an impossible day such as 31 in a 30-day month, or
		/// a start after the end, reaches the server unchanged.
		/// </summary>
		public ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Result ConsultantGroupManagement_GetConsultantGroupInvoicingAcres (Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, Guid companyID, int year1, int month1, int day1, int year2, int month2, int day2)
		{
			var temp=new ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Result();

			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string clientDeviceVersion = dataContext.ICRHttp.UrlEncode (ClientDeviceVersion);
			string url = BaseURL + string.Format("/api1/ConsultantGroupManagement/ConsultantGroupManagementGetConsultantGroupInvoicingAcres?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", cruserID, Password, ClientDeviceID.ToString(), clientDeviceVersion);
			try
			{
				var body=new ServerSync_ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Request_V1();
				body.CompanyID=companyID;
				body.Year1=year1;
				body.Month1=month1;
				body.Day1=day1;
				body.Year2=year2;
				body.Month2=month2;
				body.Day2=day2;

				// Same flags and typed-result pattern as the other consultant-group calls, so
				// error handling matches the edit method above.
				var webResult= dataContext.PostRequest<ServerSync_ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Result_V1> (url, body, false,false,false);
				ServerSync_ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Result_V1 newSyncResult = (ServerSync_ConsultantGroupManagement_GetConsultantGroupInvoicingAcres_Result_V1)webResult.Result;

				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=newSyncResult;

			} catch (Exception ex) {
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-ConsultantGroupManagement_GetConsultantGroupInvoicingAcres Error:" + ex.ToString());
			}

			return temp;
		}
		/// <summary>
		/// Same request shape and date-range handling as the invoicing-acres call, aimed at the
		/// scouting-acres endpoint.
		/// </summary>
		public ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Result ConsultantGroupManagement_GetConsultantGroupScoutingAcres (Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, Guid companyID, int year1, int month1, int day1, int year2, int month2, int day2)
		{
			var temp=new ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Result();

			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string clientDeviceVersion = dataContext.ICRHttp.UrlEncode (ClientDeviceVersion);
			string url = BaseURL + string.Format("/api1/ConsultantGroupManagement/ConsultantGroupManagementGetConsultantGroupScoutingAcres?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", cruserID, Password, ClientDeviceID.ToString(), clientDeviceVersion);
			try
			{
				var body=new ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Request_V1();
				body.CompanyID=companyID;
				body.Year1=year1;
				body.Month1=month1;
				body.Day1=day1;
				body.Year2=year2;
				body.Month2=month2;
				body.Day2=day2;

				var webResult= dataContext.PostRequest<ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Result_V1> (url, body, false,false,false);
				ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Result_V1 newSyncResult = (ServerSync_ConsultantGroupManagement_GetConsultantGroupScoutingAcres_Result_V1)webResult.Result;

				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=newSyncResult;

			} catch (Exception ex) {
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-ConsultantGroupManagement_GetConsultantGroupScoutingAcres Error:" + ex.ToString());
			}

			return temp;
		}
		/// <summary>
		/// Unlike most methods here, the URL is built from ApiURL with a path that has no "/api1"
		/// segment. The search text travels in the request body rather than the query string, so it
		/// is not URL-encoded here.
		/// </summary>
		public ConsultantGroupManagement_GetConsultantGroups_Result ConsultantGroupManagement_GetConsultantGroups (Guid userID, string password, string clientDeviceID, string clientDeviceVersion, string searchString)
		{
			var temp=new ConsultantGroupManagement_GetConsultantGroups_Result();

			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string encodedDeviceVersion = dataContext.ICRHttp.UrlEncode (clientDeviceVersion);
			string url = ApiURL + string.Format("/ConsultantGroupManagement/ConsultantGroupManagementGetConsultantGroups?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", cruserID, password, clientDeviceID.ToString(), encodedDeviceVersion);
			try
			{
				var body=new ServerSync_ConsultantGroupManagement_GetConsultantGroups_Request_V1();
				body.SearchString=searchString;

				var webResult= dataContext.PostRequest<ServerSync_ConsultantGroupManagement_GetConsultantGroups_Result_V1> (url, body, false,false,false);
				ServerSync_ConsultantGroupManagement_GetConsultantGroups_Result_V1 newSyncResult = (ServerSync_ConsultantGroupManagement_GetConsultantGroups_Result_V1)webResult.Result;

				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=newSyncResult;

			} catch (Exception ex) {
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-ConsultantGroupManagement_GetConsultantGroups Error:" + ex.ToString());
			}

			return temp;
		}
		/// <summary>
		/// Same request shape and date-range handling as the invoicing and scouting calls, aimed at
		/// the VR-acres endpoint.
		/// </summary>
		public ConsultantGroupManagement_GetConsultantGroupVRAcres_Result ConsultantGroupManagement_GetConsultantGroupVRAcres (Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, Guid companyID, int year1, int month1, int day1, int year2, int month2, int day2)
		{
			var temp=new ConsultantGroupManagement_GetConsultantGroupVRAcres_Result();

			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string clientDeviceVersion = dataContext.ICRHttp.UrlEncode (ClientDeviceVersion);
			string url = BaseURL + string.Format("/api1/ConsultantGroupManagement/ConsultantGroupManagementGetConsultantGroupVRAcres?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", cruserID, Password, ClientDeviceID.ToString(), clientDeviceVersion);
			try
			{
				var body=new ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Request_V1();
				body.CompanyID = companyID;
				body.CompanyID=companyID;
				body.Year1=year1;
				body.Month1=month1;
				body.Day1=day1;
				body.Year2=year2;
				body.Month2=month2;
				body.Day2=day2;

				var webResult= dataContext.PostRequest<ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Result_V1> (url, body, false,false,false);
				ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Result_V1 newSyncResult = (ServerSync_ConsultantGroupManagement_GetConsultantGroupVRAcres_Result_V1)webResult.Result;

				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=newSyncResult;

			} catch (Exception ex) {
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-ConsultantGroupManagement_GetConsultantGroupVRAcres Error:" + ex.ToString());
			}

			return temp;
		}
		/// <summary>
		/// Fetches one consultant group by company id, using ApiURL like the group search above
		/// rather than BaseURL.
		/// </summary>
		public ConsultantGroupManagement_GetConsultantGroup_Result ConsultantGroupManagement_GetConsultantGroup (Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, Guid companyID)
		{
			var temp=new ConsultantGroupManagement_GetConsultantGroup_Result();

			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string clientDeviceVersion = dataContext.ICRHttp.UrlEncode (ClientDeviceVersion);
			string url = ApiURL + string.Format("/ConsultantGroupManagement/ConsultantGroupManagementGetConsultantGroup?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", cruserID, Password, ClientDeviceID.ToString(), clientDeviceVersion);
			try
			{
				var body=new ServerSync_ConsultantGroupManagement_GetConsultantGroup_Request_V1();
				body.CompanyID = companyID;

				var webResult= dataContext.PostRequest<ServerSync_ConsultantGroupManagement_GetConsultantGroup_Result_V1> (url, body, false,false,false);
				ServerSync_ConsultantGroupManagement_GetConsultantGroup_Result_V1 newSyncResult = (ServerSync_ConsultantGroupManagement_GetConsultantGroup_Result_V1)webResult.Result;

				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=newSyncResult;

			} catch (Exception ex) {
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-ConsultantGroupManagement_GetConsultantGroup Error:" + ex.ToString());
			}

			return temp;
		}
		/// <summary>
		/// Creates or updates one conversation post, including its optional file reference, size,
		/// checksum and name. A null conversationPost throws inside the try block and is reported
		/// through Errors.
		/// </summary>
		public AddEditConversationPostResult AddEditConversationPost(string UserName,string Password, Models.Messaging.IConversationPost conversationPost)
		{
			var temp = new AddEditConversationPostResult();
			string cruserName = dataContext.ICRHttp.UrlEncode (UserName);
			string url_Pref = BaseURL + string.Format ("/api1/Messaging/AddEditConversationPost?username={0}&passwordhash={1}", cruserName, Password);
			try 
			{
				var body=new AddEditConversationPost_Request_V1();
				body.ConversationPostID=conversationPost.ConversationPostID;
				body.ConversationID=conversationPost.ConversationID;
				// The post text passes through the EncodeNonAsciiCharacters extension before
				// sending; the other string fields such as FileName are sent as given.
				body.PostText=conversationPost.PostText.EncodeNonAsciiCharacters();
				body.FileReferenceID=conversationPost.FileReferenceID;
				body.Deleted=conversationPost.Deleted;
				body.Sha1Checksum=conversationPost.Sha1Checksum;
				body.FileSize=conversationPost.FileSize;
				body.FileName=conversationPost.FileName;
				body.Modified=conversationPost.Modified;

				// The messaging calls pass true as the fifth PostRequest argument and then parse
				// webResult.Result as JSON text themselves instead of casting it to a typed
				// object.
				var webResult = dataContext.PostRequest<ConversationPost_V1>(url_Pref, body, false, false, true);

				// A null Result makes ToString() throw, and malformed JSON makes DeserializeObject
				// throw; both land in the catch and set Errors.
				var r2 = Newtonsoft.Json.JsonConvert.DeserializeObject<AddEditConversationPost_Result_V1>(webResult.Result.ToString());
			}
			catch (Exception ex)
			{
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-AddEditConversationPost Error:" + ex.ToString());
			}
			return temp;
		}
		/// <summary>
		/// Creates, updates or deletes the sharing of a conversation with a company, identified by
		/// conversation id and company id.
		/// </summary>
		public AddEditConversationShareResult AddEditConversationShare(string UserName,string Password, Models.Messaging.IConversationShare conversationTag)
		{
			var temp = new AddEditConversationShareResult();
			string cruserName = dataContext.ICRHttp.UrlEncode (UserName);
			string url_Pref = BaseURL + string.Format ("/api1/Messaging/AddEditConversationShare?username={0}&passwordhash={1}", cruserName, Password);
			try 
			{
				var body=new AddEditConversationShare_Request_V1();
				body.ConversationID=conversationTag.ConversationID;
				body.CompanyID=conversationTag.CompanyID;
				body.Deleted=conversationTag.Deleted;

				var webResult = dataContext.PostRequest<ConversationShare_V1>(url_Pref, body, false, false, true);

				// The explicit string cast throws InvalidCastException if Result is not a string.
				// A null Result reaches DeserializeObject, which throws on null input; either way
				// the catch marks Errors.
				var r2 = Newtonsoft.Json.JsonConvert.DeserializeObject<ConversationShare_V1>((String)webResult.Result);
				// ConversationShare is assigned only when deserialization succeeds; on failure it
				// keeps the value the result object was created with.
				temp.ConversationShare = r2;
			}
			catch (Exception ex)
			{
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-AddEditConversationShare Error:" + ex.ToString());
			}
			return temp;
		}
		/// <summary>
		/// Attaches or removes a tag linking a conversation to a row, identified by RowID and
		/// RowType, with a free-text description.
		/// </summary>
		public	AddEditConversationTagResult AddEditConversationTag(string UserName,string Password, Models.Messaging.IConversationTag conversationTag)
		{
			var temp = new AddEditConversationTagResult();
			string cruserName = dataContext.ICRHttp.UrlEncode (UserName);
			string url_Pref = BaseURL + string.Format ("/api1/Messaging/AddEditConversationTag?username={0}&passwordhash={1}", cruserName, Password);
			try 
			{
				var body=new AddEditConversationTag_Request_V1();
				body.ConversationID=conversationTag.ConversationID;
				body.RowID=conversationTag.RowID;
				body.RowType=conversationTag.RowType;
				body.Deleted=conversationTag.Deleted;
				body.Description=conversationTag.Description;

				var webResult = dataContext.PostRequest<ConversationTag_V1>(url_Pref, body, false, false, true);

				// Same string-cast and deserialize path as the share call; ConversationTag is set
				// only on success.
				var r2 = Newtonsoft.Json.JsonConvert.DeserializeObject<ConversationTag_V1>((String)webResult.Result);
				temp.ConversationTag = r2;
			}
			catch (Exception ex)
			{
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-AddEditConversationTag Error:" + ex.ToString());
			}
			return temp;
		}
		/// <summary>
		/// Adds or removes a contact as a participant in a conversation.
		/// </summary>
		public AddEditConversationUserResult  AddEditConversationUser(string UserName,string Password, Models.Messaging.IConversationUser conversationUser)
		{
			var temp = new AddEditConversationUserResult();
			string cruserName = dataContext.ICRHttp.UrlEncode (UserName);
			string url_Pref = BaseURL + string.Format ("/api1/Messaging/AddEditConversationUser?username={0}&passwordhash={1}", cruserName, Password);
			try 
			{
				var body=new AddEditConversationUser_Request_V1();
				body.ConversationID=conversationUser.ConversationID;
				body.ContactID=conversationUser.ContactID;
				body.Deleted=conversationUser.Deleted;

				var webResult = dataContext.PostRequest<ConversationUser_V1>(url_Pref, body, false, false, true);

				// Same string-cast and deserialize path as the share and tag calls;
				// ConversationUser is set only on success.
				var r2 = Newtonsoft.Json.JsonConvert.DeserializeObject<ConversationUser_V1>((String)webResult.Result);
				temp.ConversationUser = r2;
			}
			catch (Exception ex)
			{
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-AddEditConversationUser Error:" + ex.ToString());
			}
			return temp;
		}
		/// <summary>
		/// Creates or updates a conversation's description, archived and locked flags, and channel.
		/// </summary>
		public AddEditConversationResult AddEditConversation(string UserName,string Password, Models.Messaging.IConversation conversation)
		{
			var temp = new AddEditConversationResult();
			string cruserName = dataContext.ICRHttp.UrlEncode (UserName);
			string url_Pref = BaseURL + string.Format("/api1/Messaging/AddEditConversation?username={0}&passwordhash={1}", cruserName, Password);
			try
			{
				var body=new AddEditConversation_Request_V1();
				body.ConversationID=conversation.ConversationID;
				// The description is encoded with EncodeNonAsciiCharacters, as the post text is.
				// The call throws inside the try block if Description is null and the extension
				// does not accept null.
				body.Description=conversation.Description.EncodeNonAsciiCharacters();
				body.Archived=conversation.Archived;
				body.Locked=conversation.Locked;
				body.Channel=conversation.Channel;


				var webResult = dataContext.PostRequest<Conversation_V1>(url_Pref, body, false, false, true);

				// Deserialization errors or a null Result are caught below and reported through
				// Errors.
				var r2 = Newtonsoft.Json.JsonConvert.DeserializeObject<Conversation_V1>(webResult.Result.ToString());

			}
			catch (Exception ex)
			{
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-AddEditConversation Error:" + ex.ToString());
			}
			return temp;
		}
		/// <summary>
		/// Fetches one page of posts changed after changedSinceTicks for a single conversation,
		/// asking for at most MaxResults rows.
		/// </summary>
		public GetConversationPostsResult GetConversationPosts(string UserName, string Password, long changedSinceTicks, Guid conversationID)
		{
			int MaxResults = 50;
			var temp = new GetConversationPostsResult();
			string cruserName = dataContext.ICRHttp.UrlEncode (UserName);
			// Ticks and the page size are formatted with the invariant culture so no
			// locale-specific digits or separators reach the query. The Guid uses its default
			// hyphenated format.
			string url_Pref = BaseURL + string.Format("/api1/Messaging/GetConversationPosts?username={0}&passwordhash={1}&conversationid={2}&changedsinceticks={3}&maxresults={4}", cruserName, Password, conversationID, changedSinceTicks.ToString(CultureInfo.InvariantCulture), MaxResults.ToString(CultureInfo.InvariantCulture));
			try 
			{
				// A null list from GetRequest is treated as a failure: Errors is set but
				// ErrorMessage stays unset because no exception occurred.
				var r2 = (List<ConversationPost_V1>)(dataContext.GetRequest<List<ConversationPost_V1>>(url_Pref, false, 0).Result);
				if (r2 == null)
					temp.Errors = true;
				else
				{
					// A short page signals the end. With MaxResults 50, a reply of 49 posts sets
					// NoMoreConversationPosts to true. A reply of exactly 50 sets it to false, so
					// the caller must ask again, possibly receiving an empty page that then sets
					// it to true.
					if (r2.Count < MaxResults)
						temp.NoMoreConversationPosts = true;
					else
						temp.NoMoreConversationPosts = false;
					temp.Posts = r2;
				}

			}
			catch (Exception ex)
			{
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-GetConversationPosts Error:" + ex.ToString());
			}
			return temp;
		}
		/// <summary>
		/// Fetches one page of conversations changed after changedSinceTicks, optionally including
		/// conversations the user is not subscribed to.
		/// </summary>
		public GetConversationsResult GetConversations(string UserName, string Password, long changedSinceTicks, bool unsubscribedconversations)
		{
			int MaxResults = 50;
			var temp = new GetConversationsResult();
			string cruserName = dataContext.ICRHttp.UrlEncode (UserName);
			// The bool is formatted by string.Format, so the query carries "True" or "False" with
			// a capital first letter.
			string url_Pref = BaseURL + string.Format("/api1/Messaging/GetConversations?username={0}&passwordhash={1}&changedsinceticks={2}&maxresults={3}&unsubscribedconversations={4}", cruserName, Password, changedSinceTicks.ToString(CultureInfo.InvariantCulture), MaxResults.ToString(CultureInfo.InvariantCulture), unsubscribedconversations);
			try 
			{
				var r2 = (List<Conversation_V1>)(dataContext.GetRequest<List<Conversation_V1>>(url_Pref, false, 0).Result);
				if (r2 == null)
					temp.Errors = true;
				else
				{
					// Same end-of-data rule as the posts call: fewer than 50 conversations means
					// no further page is needed.
					if (r2.Count < MaxResults)
						temp.NoMoreConversations = true;
					else
						temp.NoMoreConversations = false;
					temp.Conversations = r2;
				}

			}
			catch (Exception ex)
			{
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-GetConversations Error:" + ex.ToString());
			}
			return temp;
		}
		/// <summary>
		/// Marks the listed posts of one conversation as read or unread in a single request; the id
		/// list is sent as given, including any duplicates.
		/// </summary>
		public SetConversationPostsReadResult SetConversationPostsRead (string UserName,string Password, Guid conversationID, List<Guid> conversationPostIDs, bool read)
		{
			var temp=new SetConversationPostsReadResult();
			string cruserName = dataContext.ICRHttp.UrlEncode (UserName);
			string url_Pref = BaseURL + string.Format("/api1/Messaging/SetConversationPostsRead?username={0}&passwordhash={1}", cruserName, Password);
			try 
			{
				var body=new SetConversationPostsRead_Request_V1();
				body.ConversationID=conversationID;
				body.ConversationPostIDs=conversationPostIDs;
				body.Read=read;

				var webResult= dataContext.PostRequest<SetConversationPostsRead_Result_V1> (url_Pref, body, false, false, true); 
				// A reply that deserializes to null makes output.Success throw, which the catch
				// records. A reply with Success false sets Errors without any ErrorMessage.
				var output = Newtonsoft.Json.JsonConvert.DeserializeObject<SetConversationPostsRead_Result_V1>((String)webResult.Result);
				if (!output.Success)
					temp.Errors=true;
			}	
			catch (Exception ex)
			{
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-SetConversationPostsRead Error:" + ex.ToString());
			}	
			return temp;
		}
		/// <summary>
		/// Requests an export for a company. It passes false, true, false to PostRequest where the
		/// consultant-group calls pass three falses.
		/// </summary>
		public CreateCompanyAgviseExportResult CreateCompanyAgviseExport(Guid userID, string password, string clientDeviceID, string ClientDeviceVersion, Guid companyID)
		{
			var temp = new CreateCompanyAgviseExportResult ();
			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string clientDeviceVersion = dataContext.ICRHttp.UrlEncode (ClientDeviceVersion);

			string url = BaseURL + string.Format("/api1/Company/CreateCompanyAgviseExport?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", cruserID, password, clientDeviceID.ToString(), clientDeviceVersion);
			try
			{
				var body=new ServerSync_CreateCompanyAgviseExportRequest_V1();
				body.CompanyID = companyID;

				// The typed result is cast and its error fields copied, following the same pattern
				// as the consultant-group calls.
				var webResult= dataContext.PostRequest<ServerSync_CreateCompanyAgviseExportResult_V1> (url, body, false, true, false);
				ServerSync_CreateCompanyAgviseExportResult_V1 newSyncResult = (ServerSync_CreateCompanyAgviseExportResult_V1)webResult.Result;

				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=newSyncResult;
			
			} catch (Exception ex) {
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-CreateCompanyAgviseExport Error:" + ex.ToString());
			}

			return temp;
		}
		/// <summary>
		/// Creates a user account under a company, using the new user's email both as Email1 and as
		/// UserName.
		/// </summary>
		public CreateCompanyUserAccountResult CreateCompanyUserAccount(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid companyID, string newUserEmail, string newUserPassword, string newUserPasswordHash, bool isConsultant, bool isFarmer, string firstName, string lastName, bool autoEmail, string timeZoneID, bool showInDirectory)
		{
			var temp = new CreateCompanyUserAccountResult();

			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string encodedDeviceVersion = dataContext.ICRHttp.UrlEncode (clientDeviceVersion);
			// The fixed access key is appended as an extra accesskey query parameter without URL
			// encoding.
			string accessKey = "YOUR_ACCESS_KEY";

			string url = BaseURL + string.Format("/api1/Company/CreateCompanyUserAccount?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&accesskey={4}", cruserID, password, clientDeviceID.ToString(), encodedDeviceVersion, accessKey);
			try
			{
				var body=new ServerSync_CreateCompanyUserAccountRequest_V1();
				body.CompanyID = companyID;
				// Contact and address fields the caller cannot supply are sent as empty strings
				// rather than left null.
				body.AddressLine1 = "";
				body.AddressLine2 = "";
				body.BusinessPhone = "";
				body.Cellular = "";
				body.City = "";
				body.Email1 = newUserEmail;
				body.Email2 = "";
				body.Fax = "";
				body.FirstName = firstName;
				body.HomePhone = "";
				body.LastName = lastName;
				// Both the plain password and its hash are placed in the body.
				body.Password = newUserPassword;
				body.PasswordHash = newUserPasswordHash;
				body.PostalCode = "";
				body.Province = "";
				body.UserName = newUserEmail;
				body.ShowInDirectory = showInDirectory;
				// The user type is chosen with consultant taking priority. For example,
				// isConsultant true with isFarmer true gives "Consultant", isConsultant false with
				// isFarmer true gives "Farmer", and both false gives "Operator".
				string type = "Operator";
				if (isConsultant)
				{
					type = "Consultant";
				}
				else if (isFarmer)
				{
					type = "Farmer";
				}
				body.UserType = type;
				body.AutoEmail = autoEmail;
				// timeZoneID is passed through as given, with no check that it names a known zone.
				body.TimeZone = timeZoneID;

				var webResult= dataContext.PostRequest<ServerSync_CreateCompanyUserAccountResult_V1> (url, body, false, true, false);
				ServerSync_CreateCompanyUserAccountResult_V1 syncResult = (ServerSync_CreateCompanyUserAccountResult_V1)webResult.Result;

				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=syncResult;
			} catch (Exception ex) {
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-CreateCompanyUserAccount Error:" + ex.ToString());
			}

			return temp;
		}

		/// <summary>
		/// Creates a batch of farm file-sync links in one request, one link per entry in
		/// linkRequests.
		/// </summary>
		public CreateFarmFileSyncLinksResult CreateFarmFileSyncLinks(Guid userID, string Password, string ClientDeviceID, string ClientDeviceVersion, List<CreateFarmFileSyncLinkRequest> linkRequests)
		{
			var temp = new CreateFarmFileSyncLinksResult ();

			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string clientDeviceVersion = dataContext.ICRHttp.UrlEncode (ClientDeviceVersion);

			string url = BaseURL + string.Format("/api1/FileSync/CreateFarmFileSyncLinks?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", cruserID, Password, ClientDeviceID.ToString(), clientDeviceVersion);
			try
			{
				var body=new ServerSync_CreateFarmFileSyncLinksRequest_V1();
				// Each request is copied field by field into a link appended to body.links,
				// keeping the caller's order. An empty list still posts a body with no links. A
				// null list throws in the foreach and is reported through Errors.
				foreach(var i in linkRequests){
					var tempLink=new ServerSync_CreateFarmFileSyncLinksRequest_Link_V1();
					tempLink.FarmID=i.FarmID;
					tempLink.FieldID=i.FieldID;
					tempLink.OtherCompanyID=i.OtherCompanyID;
					tempLink.TopicType=i.TopicType;
					tempLink.ShareType=i.ShareType;
					tempLink.ShareDirection=i.ShareDirection;
					body.links.Add(tempLink);
				}

				// Same flags as the export and account-creation calls; the server's typed result
				// and error fields are copied back.
				var webResult= dataContext.PostRequest<ServerSync_CreateFarmFileSyncLinksResult_V1> (url, body, false, true, false);
				ServerSync_CreateFarmFileSyncLinksResult_V1 newSyncResult = (ServerSync_CreateFarmFileSyncLinksResult_V1)webResult.Result;

				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=newSyncResult;

			} catch (Exception ex) {
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-CreateFarmFileSyncLinks Error:" + ex.ToString());
			}

			return temp;
		}
		/// <summary>
		/// Creates a farm user under a grower and associates them with exactly one farm.
		/// </summary>
		public CreateFarmUserAccount2Result CreateFarmUserAccount2(Guid userID, string password, string clientDeviceID, string clientDeviceVersion, Guid growerID, Guid farmID, string newUserEmail, bool isFarmer, string firstName, string lastName)
		{
			var temp = new CreateFarmUserAccount2Result();

			string cruserID = dataContext.ICRHttp.UrlEncode (userID.ToString ());
			string encodedDeviceVersion = dataContext.ICRHttp.UrlEncode (clientDeviceVersion);
			// As with company user creation, the fixed access key is appended as the accesskey
			// query parameter.
			string accessKey = "YOUR_ACCESS_KEY";

			string url = BaseURL + string.Format("/api1/Farm/CreateFarmUserAccount2?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}&accesskey={4}", cruserID, password, clientDeviceID.ToString(), encodedDeviceVersion, accessKey);
			try
			{
				var body=new ServerSync_CreateFarmUserRequest2_V1();
				body.GrowerID = growerID;
				body.FirstName = firstName;
				body.LastName = lastName;
				body.Email=newUserEmail;
				// Only two types are possible here: "Farmer" when isFarmer is true, otherwise
				// "Operator".
				body.UserType = isFarmer ? "Farmer" : "Operator";

				// The body's Farms collection receives a single association for farmID. Adding
				// more entries would associate the new user with more farms in one request.
				var farmAssociation=new ServerSync_CreateFarmUserRequest2_Farm_V1();
				farmAssociation.FarmID=farmID;
				body.Farms.Add(farmAssociation);

				var webResult= dataContext.PostRequest<ServerSync_CreateFarmUserResult2_V1> (url, body, false, true, false);
				ServerSync_CreateFarmUserResult2_V1 syncResult = (ServerSync_CreateFarmUserResult2_V1)webResult.Result;

				temp.Errors=webResult.Errors;
				temp.ErrorMessage=webResult.ErrorMessage;
				temp.Result=syncResult;
			} catch (Exception ex) {
				temp.Errors = true;
				temp.ErrorMessage = ex.ToString ();
				dataContext.Logger.Error ("CropRecordsServer-CreateFarmUserAccount2 Error:" + ex.ToString());
			}

			return temp;
		}
	}
}
