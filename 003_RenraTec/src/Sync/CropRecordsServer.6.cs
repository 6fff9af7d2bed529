/*
 * Wraps a set of server endpoints. Each method builds a URL from BaseURL with the URL-encoded user
 * name and the password hash in the query string, often followed by client device details. It then
 * sends a GET, or a POST carrying a small request object, through dataContext. Every method
 * creates its own result wrapper and copies Errors, ErrorMessage and the typed payload (or the
 * farm list) from the response; any exception thrown inside its try is turned into Errors = true
 * plus the exception text and logged, so callers inspect the returned object instead of catching.
 * The stats and logistics calls first check CouldNotConnect and return early with NoInternetAccess
 * set, and the last two methods are async versions of the same pattern.
 */
using RenraTec.Helper;
using RenraTec.Http;
using RenraTec.Models;
using RenraTec.Sync.GetFarmsForUser;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace RenraTec.Sync
{
	public partial class CropRecordsServer
	{
        #region 1: General

        /// <summary>
        /// Fetches the farms visible to a user by GET and copies each farm from the server's
        /// GetFarmsResult_V1 into retval.Farms. The user ID is turned into its Guid text and used
        /// as the user name. Errors and ErrorMessage are taken from the response, so a server-side
        /// error that still carries a payload returns both the error flag and the farms.
        /// </summary>
        public GetFarmsForUserResult GetFarmsForUser(Guid userID, String password, String clientDeviceVersion)
        {
            var retval = new GetFarmsForUserResult();
            String UserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            String ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            String URL = BaseURL + String.Format("/api1/User/GetFarmsForUser?username={0}&passwordhash={1}&clientdeviceversion={2}", UserName, password, ClientDeviceVersion);

            try
            {
                //No timeoutsecond override provided.  This is called after the 
                //tables are updated from the server and a necessary step, so 
                //also acts as a final check.
				var r = dataContext.GetRequest<GetFarmsResult_V1>(URL, true, 0);
				// If r.Result holds another type, this cast throws and the catch below reports it.
				// If r.Result is null, the cast succeeds but reading result.Farms on the next
				// lines throws, so a missing payload ends up as Errors = true with the exception
				// text rather than as an empty success.
				var result = (GetFarmsResult_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;

                // Farms are appended one by one into the list the result object already owns; a
                // null Farms collection throws here and is handled by the catch.
                foreach (var item in result.Farms)
                {
                    retval.Farms.Add(item);
                }

                return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFarmsForUser Error:" + e.ToString());
            }

            // Reached only through the catch, so retval has Errors = true and Farms holds whatever
            // was added before the exception, which is nothing when the payload was null.
            return retval;
        }

        /// <summary>
        /// Same flow as GetFarmsForUser, but it takes the user name as text, calls the
        /// GetFarmsForUser2 endpoint and reads the V2 farm shape into a GetFarmsForUser2Result.
        /// </summary>
        public GetFarmsForUser2Result GetFarmsForUser2(String UserName, String Password, String ClientDeviceVersion)
        {
			var retval = new GetFarmsForUser2Result();
			// The parameters are overwritten with their encoded forms, so every later use in this
			// method sees only the encoded text.
			UserName = dataContext.ICRHttp.UrlEncode(UserName);
            ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

            String URL = BaseURL + String.Format("/api1/User/GetFarmsForUser2?username={0}&passwordhash={1}&clientdeviceversion={2}", UserName, Password, ClientDeviceVersion);

			try
			{
				//No timeoutsecond override provided.  This is called after the 
				//tables are updated from the server and a necessary step, so 
				//also acts as a final check.
				var r = dataContext.GetRequest<GetFarmsResult_V2>(URL, true, 0);
				var result = (GetFarmsResult_V2)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;

				foreach (var item in result.Farms)
				{
					retval.Farms.Add(item);
				}

				return retval;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetFarmsForUser2 Error:" + e.ToString());
			}
            return retval;
        }

        /// <summary>
        /// Variant of GetFarmsForUser2 that also sends a contact ID and fills the same
        /// GetFarmsForUser2Result type from the V2 farm shape.
        /// </summary>
        public GetFarmsForUser2Result GetFarmsForUser3(String UserName, String Password, String ClientDeviceVersion, String contactID)
        {
			var retval = new GetFarmsForUser2Result();
			UserName = dataContext.ICRHttp.UrlEncode(UserName);
            ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

            // contactID is appended as given, while user name and version are encoded first, so
            // the caller must pass text that is already valid in a query string.
            String URL = BaseURL + String.Format("/api1/User/GetFarmsForUser3?username={0}&passwordhash={1}&clientdeviceversion={2}&contactid={3}", UserName, Password, ClientDeviceVersion, contactID);

			try
			{
				//No timeoutsecond override provided.  This is called after the 
				//tables are updated from the server and a necessary step, so 
				//also acts as a final check.
				var r = dataContext.GetRequest<GetFarmsResult_V2>(URL, true, 0);
				var result = (GetFarmsResult_V2)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;

				foreach (var item in result.Farms)
				{
					retval.Farms.Add(item);
				}

				return retval;
			}
			catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetFarmsForUser3 Error:" + e.ToString());
			}
            return retval;
        }

       
        #endregion

        #region 2: Weather

        /// <summary>
        /// Posts a weather request for one field, position and time window, and wraps the server's
        /// V1 result. Unlike the other calls, the success path does not return from inside the try,
        /// so the closing trace lines at the end run after both success and failure.
        /// </summary>
        public GetWeatherDetailsForFieldResult_V1 GetWeatherDetailsForField_V1(IClientDeviceUser clientDeviceUser, Guid fieldID, DateTime start, DateTime end, double latitude, double longitude, String weatherDataSource)
        {
            // Progress is written both to TimeStamped output and to the logger at Error level; the
            // name comes from reflection and reads
            // RenraTec.Sync.CropRecordsServer.GetWeatherDetailsForField_V1.
            TimeStamped.WriteLine(MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": GetWeatherDetailsForField_V1 starting.");
            this.dataContext.Logger.Error(MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": Starting...");

            // Credentials come from the device user: PasswordSHA256 becomes the passwordhash query
            // value, and only the user ID is URL-encoded before going into the URL.
            Guid UserID = clientDeviceUser.UserID;
            String passwordHash = clientDeviceUser.PasswordSHA256;
            String ClientDeviceID = clientDeviceUser.ClientDeviceID.ToString();

            var retval = new GetWeatherDetailsForFieldResult_V1();
            String userName = dataContext.ICRHttp.UrlEncode(UserID.ToString());

            String URL = BaseURL + String.Format("/api1/Weather/GetWeatherDetailsForField_V1?username={0}&passwordhash={1}&clientdeviceid={2}", userName, passwordHash, ClientDeviceID);

            try
            {
                ServerSync_GetWeatherDetailsForField_Request_V1 data = new ServerSync_GetWeatherDetailsForField_Request_V1();
                data.FieldID = fieldID;
                data.Latitude = latitude;
                data.Longitude = longitude;
                // The window is sent three ways: as Ticks, as Newtonsoft JSON text and as DateTime
                // fields. Ticks are 100-nanosecond units (one second is 10,000,000) and do not
                // carry DateTimeKind, so a local value and a UTC value with the same clock reading
                // give the same tick count.
                data.TimeStampStartTicks = start.Ticks;
                data.TimeStampEndTicks = end.Ticks;
                data.Hostname = Hostname.Is();
                data.StartTimeAsJSONString = JsonConvert.SerializeObject(start); //Validated this works on server.. Don't change even if ISO8601 vs Ticks
                data.EndTimeAsJSONString = JsonConvert.SerializeObject(end);   //Validated this works on server.. Don't change even if ISO8601 vs Ticks
                data.StartTime = start;
                data.EndTime = end;
                data.PrimaryWeatherDataSource = weatherDataSource;
                data.TokenIdentifyingADeveloperComputer = Challenge.GenerateTimeBasedChallenge();

				// The three flags here are all false, as in the crop intelligence, company users
				// and logistics posts; the permission, identifier and invoicing posts pass true as
				// the second flag, so changes to one group should not be copied blindly to the
				// other.
				var r = dataContext.PostRequest<ServerSync_GetWeatherDetailsForField_Result_V1>(URL, data, false, false, false);
				var result = (ServerSync_GetWeatherDetailsForField_Result_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				// The payload is stored even when r reports an error, so callers should check
				// Errors before trusting Result, which may be null.
				retval.Result = result;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetWeatherDetailsForField_V1 Error:" + e.ToString());
            }
            // Runs on both paths because the try only falls through; the catch has already logged
            // any exception before this trace.
            TimeStamped.WriteLine(MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": Returning from GetWeatherDetailsForField_V1");
            this.dataContext.Logger.Error(MethodInfo.GetCurrentMethod().DeclaringType.FullName + "." + MethodInfo.GetCurrentMethod().Name + ": All done.");
            return retval;
        }

        /// <summary>
        /// Same request and body as the V1 method, sent to the V2 endpoint and wrapped in the V2
        /// result type, without the start and end traces. Success returns from inside the try.
        /// </summary>
        public GetWeatherDetailsForFieldResult_V2 GetWeatherDetailsForField_V2(IClientDeviceUser clientDeviceUser, Guid fieldID, DateTime start, DateTime end, double latitude, double longitude, String weatherDataSource)
        {
            Guid userID = clientDeviceUser.UserID;
            String passwordHash = clientDeviceUser.PasswordSHA256;
            String clientDeviceID = clientDeviceUser.ClientDeviceID.ToString();

            var retval = new GetWeatherDetailsForFieldResult_V2();

            String userName = dataContext.ICRHttp.UrlEncode(userID.ToString());

            String URL = BaseURL + String.Format("/api1/Weather/GetWeatherDetailsForField_V2?username={0}&passwordhash={1}&clientdeviceid={2}", userName, passwordHash, clientDeviceID);

            try
            {
                ServerSync_GetWeatherDetailsForField_Request_V2 data = new ServerSync_GetWeatherDetailsForField_Request_V2();
                data.FieldID = fieldID;
                data.Latitude = latitude;
                data.Longitude = longitude;
                data.TimeStampStartTicks = start.Ticks;
                data.TimeStampEndTicks = end.Ticks;
                data.Hostname = Hostname.Is();
                data.StartTimeAsJSONString = JsonConvert.SerializeObject(start);
                data.EndTimeAsJSONString = JsonConvert.SerializeObject(end);
                data.StartTime = start;
                data.EndTime = end;
                data.PrimaryWeatherDataSource = weatherDataSource;
                data.TokenIdentifyingADeveloperComputer = Challenge.GenerateTimeBasedChallenge();

				var r = dataContext.PostRequest<ServerSync_GetWeatherDetailsForField_Result_V2>(URL, data, false, false, false);
				var result = (ServerSync_GetWeatherDetailsForField_Result_V2)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetWeatherDetailsForField_V2 Error:" + e.ToString());
            }
            return retval;
        }

        #endregion
        #region 3: Crop Intelligence

        /// <summary>
        /// Posts a field ID and returns that field's crop intelligence data. The URL carries only
        /// username and passwordhash, and the field goes in the POST body.
        /// </summary>
        public GetCropIntelligenceDataForFieldResult GetCropIntelligenceDataForField(RenraTec.Models.IClientDeviceUser clientDeviceUser, Guid fieldID)
        {
            Guid userID = clientDeviceUser.UserID;
            String passwordHash = clientDeviceUser.PasswordSHA256;
            String ClientDeviceID = clientDeviceUser.ClientDeviceID.ToString();

            var retval = new GetCropIntelligenceDataForFieldResult();
            String userName = dataContext.ICRHttp.UrlEncode(userID.ToString());

            String URL = BaseURL + String.Format("/api1/CropIntelligence/GetCropIntelligenceDataForField?username={0}&passwordhash={1}", userName, passwordHash);

            try
            {
                ServerSync_GetCropIntelligenceDataForField_Request_V1 data = new ServerSync_GetCropIntelligenceDataForField_Request_V1();
                data.FieldID = fieldID;

				var r = dataContext.PostRequest<ServerSync_GetCropIntelligenceDataForField_Result_V1>(URL, data, false, false, false);
				var result = (ServerSync_GetCropIntelligenceDataForField_Result_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCropIntelligenceDataForField Error:" + e.ToString());
            }
            return retval;
        }

        /// <summary>
        /// Asks the server for the last known good crop intelligence reading of a field at a given
        /// moment, passing the field and the moment in the POST body.
        /// </summary>
        public GetCropIntelligenceLastKnownGoodReadingForFieldResult GetCropIntelligenceLastKnownGoodReadingForField(RenraTec.Models.IClientDeviceUser clientDeviceUser, Guid fieldID, DateTime dateTime)
        {
            Guid UserID = clientDeviceUser.UserID;
            String passwordHash = clientDeviceUser.PasswordSHA256;
            String ClientDeviceID = clientDeviceUser.ClientDeviceID.ToString();

            var retval = new GetCropIntelligenceLastKnownGoodReadingForFieldResult();
            String userName = dataContext.ICRHttp.UrlEncode(UserID.ToString());

            String URL = BaseURL + String.Format("/api1/CropIntelligence/GetCropIntelligenceLastKnownGoodReadingForField?username={0}&passwordhash={1}", userName, passwordHash);

            try
            {
                ServerSync_GetCropIntelligenceLastKnownGoodReadingForField_Request_V1 data = new ServerSync_GetCropIntelligenceLastKnownGoodReadingForField_Request_V1();
                data.FieldID = fieldID;
                // The moment travels only as Ticks, so its DateTimeKind is not sent and callers
                // must agree with the server on whether the value is local or UTC.
                data.TimeStampTicks = dateTime.Ticks;

				var r = dataContext.PostRequest<ServerSync_GetCropIntelligenceLastKnownGoodReadingForField_Result_V1>(URL, data, false, false, false);
				var result = (ServerSync_GetCropIntelligenceLastKnownGoodReadingForField_Result_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCropIntelligenceLastKnownGoodReadingForField Error:" + e.ToString());
            }
            return retval;
        }

        /// <summary>
        /// Posts a company ID and returns the users of that company wrapped in a
        /// GetCompanyUsersResult.
        /// </summary>
        public GetCompanyUsersResult GetCompanyUsers(Guid userID, String password, String ClientDeviceID, String ClientDeviceVersion, Guid companyID)
        {
            var retval = new GetCompanyUsersResult();
            String userName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            String clientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

            // The URL is built before the try, so a null ClientDeviceID raises a
            // NullReferenceException straight to the caller instead of becoming Errors on the
            // result; calling ToString on a string returns the same text.
            String URL = BaseURL + String.Format("/api1/Company/GetCompanyUsers?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userName, password, ClientDeviceID.ToString(), clientDeviceVersion);

            try
            {
                var data = new ServerSync_GetCompanyUsersRequest_V1();
                data.CompanyID = companyID;

				var r = dataContext.PostRequest<ServerSync_GetCompanyUsersResult_V1>(URL, data, false, false, false);
				var result = (ServerSync_GetCompanyUsersResult_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyUsers Error:" + e.ToString());
            }
            return retval;
        }
        #endregion

        #region 4: Mapping Counting
        /// <summary>
        /// Reads how many fields of the company are still to map, ready, or mapped for a season, by
        /// GET. It passes false and 0 to GetRequest, while the farm fetches pass true and 0.
        /// </summary>
        public GetCompanyMappingStats_Result GetCompanyMappingStats(Guid userID, String passwordHash, String season)
        {
            var retval = new GetCompanyMappingStats_Result();
            String userName = this.dataContext.ICRHttp.UrlEncode(userID.ToString());
            // The season is encoded because it goes in the query string.
            String sea = dataContext.ICRHttp.UrlEncode(season);


            String URL = BaseURL + String.Format("/api1/Company/GetCompanyMappingStats?username={0}&passwordhash={1}&season={2}", userName, passwordHash, sea);

            try
            {
				var r = this.dataContext.GetRequest<ServerSync_GetCompanyMappingStats_Result_V1>(URL, false, 0);
				// When the connection failed, the method returns at once with a fixed message and
				// NoInternetAccess true, leaving Result and the counts unset; callers can tell an
				// offline state apart from a server error this way.
				if(r.CouldNotConnect)
				{
					retval.Errors = true;
					retval.ErrorMessage = "No Internet Access";
					retval.NoInternetAccess = r.CouldNotConnect;
					return retval;
				}
				var result = (ServerSync_GetCompanyMappingStats_Result_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				// The three counts are copied only when a payload arrived; otherwise they keep
				// whatever initial values GetCompanyMappingStats_Result gives them, and Errors
				// from r tells why.
				if (result != null)
				{
					retval.NumToMap = result.NumToMap;
					retval.NumReady = result.NumReady;
					retval.NumMapped = result.NumMapped;
				}

                return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                this.dataContext.Logger.Error("CropRecordsServer-GetCompanyMappingStats Error:" + e.ToString());
            }
            return retval;
        }
        #endregion

        #region 5: Soil Testing

        /// <summary>
        /// Soil testing counterpart of GetCompanyMappingStats: same GET, connection check and null
        /// guard, returning the counts of fields to soil test, ready, and soil tested for the
        /// season.
        /// </summary>
        public GetCompanySoilTestStats_Result GetCompanySoilTestStats(Guid userID, String passwordHash, String season)
        {
            var retval = new GetCompanySoilTestStats_Result();
            String userName = this.dataContext.ICRHttp.UrlEncode(userID.ToString());
            String sea = dataContext.ICRHttp.UrlEncode(season);


            String URL = BaseURL + String.Format("/api1/Company/GetCompanySoilTestStats?username={0}&passwordhash={1}&season={2}", userName, passwordHash, sea);
            try
            {
				var r = this.dataContext.GetRequest<ServerSync_GetCompanySoilTestStatus_Result_V1>(URL, false, 0);
				// Same offline short-circuit as the mapping stats: fixed message, NoInternetAccess
				// true, no payload or counts.
				if (r.CouldNotConnect)
				{
					retval.Errors = true;
					retval.ErrorMessage = "No Internet Access";
					retval.NoInternetAccess = r.CouldNotConnect;
					return retval;
				}
				var result = (ServerSync_GetCompanySoilTestStatus_Result_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				// Counts are copied only from a non-null payload, so a server error does not
				// overwrite them with a null dereference.
				if (result != null)
				{
					retval.NumToSoilTest = result.NumToSoilTest;
					retval.NumReady = result.NumReady;
					retval.NumSoilTested = result.NumSoilTested;
				}

                return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                this.dataContext.Logger.Error("CropRecordsServer-GetCompanySoilTestStats Error:" + e.ToString());
            }
            return retval;
        }

        #endregion

        #region 6: Logistics

        /// <summary>
        /// Posts a crop year and a list of farm IDs and returns the company's logistics report. The
        /// offline check from the stats methods is repeated after the post.
        /// </summary>
        public GetCompanyLogisticsRxReport_Result GetCompanyLogisticsRxReport(Guid userID, String passwordHash, String cropyear, List<Guid> farmIDs)
        {
            var retval = new GetCompanyLogisticsRxReport_Result();
            String userName = this.dataContext.ICRHttp.UrlEncode(userID.ToString());

            String URL = BaseURL + String.Format("/api1/Company/GetCompanyLogisticsRxReport?username={0}&passwordhash={1}", userName, passwordHash);

            try
            {
                var data = new ServerSync_GetCompanyLogisticsRxReport_Request_V1();
                
                Int64 cy = 0;
                // NumberStyles.Any lets padded, grouped or exponent forms parse: " 1,500 " gives
                // 1500, "1e3" gives 1000, and "12.0" gives 12. Text that does not parse, such as
                // "12.5", "abc", empty or null, leaves cy at 0, and that 0 is sent without any
                // error being raised.
                Int64.TryParse(cropyear, NumberStyles.Any, CultureInfo.InvariantCulture, out cy);
                data.CropYear = cy;
                // The caller's list object itself is placed on the request rather than a copy, so
                // it should not be changed while the call is running.
                data.FarmIDs = farmIDs;

				var r = this.dataContext.PostRequest<ServerSync_GetCompanyLogisticsRxReport_Result_V1>(URL, data, false, false, false);
				if(r.CouldNotConnect)
				{
					retval.Errors = true;
					retval.ErrorMessage = "No Internet Access";
					retval.NoInternetAccess = r.CouldNotConnect;
					return retval;
				}
				var result = (ServerSync_GetCompanyLogisticsRxReport_Result_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

                return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                this.dataContext.Logger.Error("CropRecordsServer-GetCompanyLogisticsRxReport Error:" + e.ToString());
            }
            return retval;
        }
        #endregion

        #region 7: Sharing Permissions

        /// <summary>
        /// Posts a farm ID and returns the sharing permissions for that farm's fields. Like the
        /// other farm and company permission calls, it passes true as the second PostRequest flag.
        /// </summary>
        public GetFarmFieldSharingPermissionsResult GetFarmFieldSharingPermissions(Guid userID, String password, String clientDeviceID, String clientDeviceVersion, Guid farmID)
        {
            var retval = new GetFarmFieldSharingPermissionsResult();
            String userName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            String ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // Built outside the try, so a null clientDeviceID reaches the caller as a
            // NullReferenceException rather than as Errors.
            String URL = BaseURL + String.Format("/api1/Farm/GetFarmFieldSharingPermissions?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userName, password, clientDeviceID.ToString(), ClientDeviceVersion);

            try
            {
                var data = new ServerSync_GetFarmFieldSharingPermissionsRequest_V1();
                data.FarmID = farmID;

				var r = dataContext.PostRequest<ServerSync_GetFarmFieldSharingPermissionsResult_V1>(URL, data, false, true, false);
				var result = (ServerSync_GetFarmFieldSharingPermissionsResult_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetFarmFieldSharingPermissions Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Posts a farm ID and returns the company-level permissions on that farm, following the
        /// same URL layout and flags as GetFarmFieldSharingPermissions.
        /// </summary>
        public GetCompanyFarmPermissionsResult GetCompanyFarmPermissions(Guid userID, String password, String ClientDeviceID, String ClientDeviceVersion, Guid FarmID)
        {
			var retval = new GetCompanyFarmPermissionsResult();
			String UserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            String clientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

            String URL = BaseURL + String.Format("/api1/Farm/GetCompanyFarmPermissions?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", UserName, password, ClientDeviceID.ToString(), clientDeviceVersion);

            try
            {
                var data = new ServerSync_GetCompanyFarmPermissionsRequest_V1();
                data.FarmID = FarmID;

				var r = dataContext.PostRequest<ServerSync_GetCompanyFarmPermissionsResult_V1>(URL, data, false, true, false);
				var result = (ServerSync_GetCompanyFarmPermissionsResult_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyFarmPermissions Error:" + e.ToString());
            }

            return retval;
        }

        /// <summary>
        /// Posts a company ID and season and returns that company's responsibilities wrapped in a
        /// GetCompanyResponsibilitiesResult.
        /// </summary>
        public GetCompanyResponsibilitiesResult GetCompanyResponsibilities(Guid userID, String password, String clientDeviceID, String clientDeviceVersion, Guid companyID, String season)
        {
           var retval = new GetCompanyResponsibilitiesResult();
			String userName = dataContext.ICRHttp.UrlEncode(userID.ToString());
            String ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            String URL = BaseURL + String.Format("/api1/Company/GetCompanyResponsibilities?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userName, password, clientDeviceID.ToString(), ClientDeviceVersion);

            try
            {
                var data = new ServerSync_GetCompanyResponsibilitiesRequest_V1();
                data.CompanyID = companyID;
                // Here the season travels in the POST body, so it is not URL-encoded, unlike the
                // stats methods that put it in the query string.
                data.Season = season;

				var r = dataContext.PostRequest<ServerSync_GetCompanyResponsibilitiesResult_V1>(URL, data, false, true, false);
				var result = (ServerSync_GetCompanyResponsibilitiesResult_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
            {
                retval.Errors = true;
                retval.ErrorMessage = e.ToString();
                dataContext.Logger.Error("CropRecordsServer-GetCompanyResponsibilities Error:" + e.ToString());
            }

            return retval;
        }
        #endregion

        #region I: Invoicing

        /// <summary>
        /// Posts a farm ID and returns the company's file sync permissions on that farm, with the
        /// same URL layout and flags as the other farm permission calls.
        /// </summary>
        public GetCompanyFarmFileSyncPermissionsResult GetCompanyFarmFileSyncPermissions(Guid userID, String password, String clientDeviceID, String clientDeviceVersion, Guid farmID)
		{
			var retval = new GetCompanyFarmFileSyncPermissionsResult();
			String userName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String ClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

			String URL = BaseURL + String.Format("/api1/Farm/GetCompanyFarmFileSyncPermissions?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", userName, password, clientDeviceID.ToString(), ClientDeviceVersion);

			try
			{
				var data = new ServerSync_GetCompanyFarmFileSyncPermissionsRequest_V1();
				data.FarmID = farmID;

				var r = dataContext.PostRequest<ServerSync_GetCompanyFarmFileSyncPermissionsResult_V1>(URL, data, false, true, false);
				var result = (ServerSync_GetCompanyFarmFileSyncPermissionsResult_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch(Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetCompanyFarmFileSyncPermissions Error:" + e.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Returns the company identifiers available to the user; it takes no company argument.
		/// </summary>
		public GetCompanyIdentifiersResult GetCompanyIdentifiers(Guid userID, String password, String clientDeviceID, String ClientDeviceVersion)
		{
			var retval = new GetCompanyIdentifiersResult();
			String UserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String URL = BaseURL + String.Format("/api1/Company/GetCompanyIdentifiers?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", UserName, password, clientDeviceID.ToString(), clientDeviceVersion);

			try
			{
				var data = new ServerSync_GetCompanyIdentifiersRequest_V1();
				// The request always carries Guid.Empty as its company, whatever the caller
				// passes.
				data.CompanyID = Guid.Empty;

				var r = dataContext.PostRequest<ServerSync_GetCompanyIdentifiersResult_V1>(URL, data, false, true, false);
				var result = (ServerSync_GetCompanyIdentifiersResult_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetCompanyIdentifiers Error:" + e.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Async form of the company pattern: it posts a company ID and returns that company's
		/// invoicing price lists. Because the method is async, the exception from a null
		/// clientDeviceID while the URL is built does not throw at the call site; it is stored in
		/// the returned Task and surfaces when that Task is awaited.
		/// </summary>
		public async Task<GetCompanyInvoicingPriceListsResult> GetCompanyInvoicingPriceLists(Guid userID, String password, String clientDeviceID, String ClientDeviceVersion, Guid companyID)
		{
			var retval = new GetCompanyInvoicingPriceListsResult();
			String UserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String URL = BaseURL + String.Format("/api1/Company/GetCompanyInvoicingPriceLists?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", UserName, password, clientDeviceID.ToString(), clientDeviceVersion);

			try
			{
				var data = new ServerSync_GetCompanyInvoicingPriceListsRequest_V1();
				data.CompanyID = companyID;

				// ConfigureAwait(false) lets the rest of the method run on a thread-pool thread
				// instead of the caller's context; nothing after the await depends on that
				// context, and exceptions from the awaited post still land in the catch below.
				var r = await dataContext.PostRequestAsync<ServerSync_GetCompanyInvoicingPriceListsResult_V1>(URL, data, false, true, false).ConfigureAwait(false);
				var result = (ServerSync_GetCompanyInvoicingPriceListsResult_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetCompanyInvoicingPriceLists Error:" + e.ToString());
			}

			return retval;
		}

		/// <summary>
		/// Async post of company, grower and season that returns the grower's invoice for new maps
		/// and sampling. It follows the same URL layout, flags and error handling as
		/// GetCompanyInvoicingPriceLists.
		/// </summary>
		public async Task<GetCompanyGrowerNewMapsAndSamplingInvoiceResult> GetCompanyGrowerNewMapsAndSamplingInvoice(Guid userID, String password, String clientDeviceID, String ClientDeviceVersion, Guid companyID, Guid growerID, String season)
		{
			var retval = new GetCompanyGrowerNewMapsAndSamplingInvoiceResult();
			String UserName = dataContext.ICRHttp.UrlEncode(userID.ToString());
			String clientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);

			String URL = BaseURL + String.Format("/api1/Company/GetCompanyGrowerNewMapsAndSamplingInvoice?username={0}&passwordhash={1}&clientdeviceid={2}&clientdeviceversion={3}", UserName, password, clientDeviceID.ToString(), clientDeviceVersion);

			try
			{
				var data = new ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceRequest_V1();
				data.CompanyID = companyID;
				data.GrowerID = growerID;
				// The season is sent as given in the body, and growerID and companyID are passed
				// through untouched.
				data.Season = season;

				// Awaited with ConfigureAwait(false), as in the price list call, so the result
				// copy below may run on a thread-pool thread.
				var r = await dataContext.PostRequestAsync<ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_V1>(URL, data, false, true, false).ConfigureAwait(false);
				var result = (ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_V1)r.Result;
				retval.Errors = r.Errors;
				retval.ErrorMessage = r.ErrorMessage;
				retval.Result = result;

				return retval;
            }
            catch (Exception e)
			{
				retval.Errors = true;
				retval.ErrorMessage = e.ToString();
				dataContext.Logger.Error("CropRecordsServer-GetCompanyGrowerNewMapsAndSamplingInvoice Error:" + e.ToString());
			}

			return retval;
		}

		#endregion
	}
}
