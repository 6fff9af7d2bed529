/*
 * Wraps a set of remote server routes as methods on CropRecordsServer: organization, farm, field
 * and map settings under the JohnDeere routes, Lidar tile lookup and cropping, login, weather
 * station upload under the Dravinix routes, geometry operations under the PostGIS routes, and
 * client device registration. Each method URL-encodes the user name, puts it and the password hash
 * into the query string, fills a versioned request object, and sends it through the shared
 * dataContext. The reply is folded into a method-specific result whose Errors flag is the negation
 * of the reply's Success and whose ErrorMessage is copied across. The BaseURL methods read
 * PostRequest's Result inside a try/catch that logs and returns failures, while the ApiURL methods
 * await PostRequestAsync with no catch. The methods share only dataContext, BaseURL and ApiURL, so
 * they can be called in any order.
 */
using RenraTec.Http;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace RenraTec.Sync {
    public partial class CropRecordsServer {

        /// <summary>
        /// John Deere::Get John Deere Organizations
        /// </summary>
        /// <param name="UserName">User Name</param>
        /// <param name="Password">Password</param>
        /// <param name="companyID">companyID</param>
        public async Task<JohnDeere_GetOrganizations_Result> JohnDeereGetOrganizations(
            string UserName, string Password, Guid companyID) {
            // Created up front so that every exit, including the catch, hands the caller a
            // non-null object to inspect through Errors and ErrorMessage.
            JohnDeere_GetOrganizations_Result retval = new JohnDeere_GetOrganizations_Result();

            // The encoded user name and the password hash become the username and passwordhash
            // query parameters, and that same pair authenticates every call in this file.
            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            // Built on BaseURL with the /api1 prefix, like the other BaseURL methods; the ApiURL
            // methods further down carry no /api1 segment.
            string url = BaseURL + string.Format("/api1/JohnDeere/Get_JD_Organizations?username={0}&passwordhash={1}",
                encodedUserName, Password);
            try {
                // CompanyID is the only field set on this request, so every other field keeps the
                // request type's defaults.
                var requestData = new ServerSync_JohnDeere_GetOrganizations_Request_V1();
                requestData.CompanyID = companyID;
                // The value in PostRequest's Result is cast to the V1 result type. A null value
                // makes the next line's data.Success throw NullReferenceException, and a different
                // type throws InvalidCastException; both land in the catch and come back as Errors
                // = true.
                ServerSync_JohnDeere_GetOrganizations_Result_V1 data = (ServerSync_JohnDeere_GetOrganizations_Result_V1)dataContext.PostRequest<ServerSync_JohnDeere_GetOrganizations_Result_V1>(url, requestData).Result;
                // Errors is the inverse of the server's Success flag: a reply with Success = false
                // and message "x" yields Errors = true, ErrorMessage "x", and the whole reply
                // still available in Result.
                retval.Errors = !data.Success;
                retval.ErrorMessage = data.ErrorMessage;
                retval.Result = data;
            } catch (Exception E) {
                // The exception's full ToString text, with type and stack, becomes ErrorMessage
                // and is also logged. Result is left unset on this path.
                retval.Errors = true;
                retval.ErrorMessage = E.ToString();
                dataContext.Logger.Error("CropRecordsServer-JohnDeereGetOrganizations Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// John Deere::Get John Deere Token Statistics
        /// </summary>
        /// <param name="UserName">User Name</param>
        /// <param name="Password">Password</param>
        public async System.Threading.Tasks.Task<JohnDeere_GetStatistics_Result>
            JohnDeereGetStatistics(string UserName, string Password) {
            // Starts as a fresh result, and every branch below fills in Errors and ErrorMessage.
            JohnDeere_GetStatistics_Result retval = new JohnDeere_GetStatistics_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            // Uses ApiURL and no /api1 segment, unlike GetOrganizations. The request also carries
            // no CompanyID.
            string url = ApiURL + string.Format("/JohnDeere/Get_JD_Statistics?username={0}&passwordhash={1}",
                encodedUserName, Password);
            // The request object is posted with none of its fields set.
            ServerSync_JohnDeere_GetStatistics_Request_V1 requestData =
                new ServerSync_JohnDeere_GetStatistics_Request_V1();

            // Awaited with ConfigureAwait(false), so the rest of the method may run on a
            // thread-pool thread rather than the caller's context. With no try/catch here, an
            // exception thrown by the post faults the returned task instead of becoming Errors.
            PostRequestResult data = await dataContext.
                PostRequestAsync<ServerSync_JohnDeere_GetStatistics_Result_V1>(url, requestData).ConfigureAwait(false);
            // Two failure levels are checked. data.Errors reports the post itself failing, and on
            // that path data.Result is never read or cast.
            if (data.Errors) {
                retval.Errors = data.Errors;
                retval.ErrorMessage = data.ErrorMessage;
            } else {
                // Cast only after the post succeeded. A reply of another type throws
                // InvalidCastException out of the method, because nothing catches it here.
                ServerSync_JohnDeere_GetStatistics_Result_V1 result = (ServerSync_JohnDeere_GetStatistics_Result_V1)data.Result;
                // Server-level failure: Success = false gives Errors = true with the server's
                // message, while the reply is still stored in Result below.
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;

                retval.Result = result;
            }

            return retval;
        }

        /// <summary>
        /// John Deere::Get John Deere Status
        /// </summary>
        /// <param name="UserName">User Name</param>
        /// <param name="Password">Password</param>
        public async Task<JohnDeere_GetStatus_Result>
            JohnDeereGetStatus(string UserName, string Password, Guid companyID) {
            // Starts empty, so ValidToken and TokenExpiry keep the result type's defaults whenever
            // the call fails.
            JohnDeere_GetStatus_Result retval = new JohnDeere_GetStatus_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = BaseURL + string.Format("/api1/JohnDeere/Get_JD_Status?username={0}&passwordhash={1}",
                encodedUserName, Password);
            try {
                // The request carries only companyID, set on the next line.
                var requestData = new ServerSync_JohnDeere_GetStatus_Request_V1();
                requestData.CompanyID = companyID;
                // Same read-and-cast as in GetOrganizations: a null or wrongly typed value ends in
                // the catch with Errors = true.
                ServerSync_JohnDeere_GetStatus_Result_V1 data = (ServerSync_JohnDeere_GetStatus_Result_V1)dataContext.PostRequest<ServerSync_JohnDeere_GetStatus_Result_V1>(url, requestData).Result;
                retval.Errors = !data.Success;
                retval.ErrorMessage = data.ErrorMessage;
                // Unlike the sibling methods, the reply is not kept in Result. Callers see the
                // token state only through ValidToken and TokenExpiry, which are copied even when
                // Success is false.
                retval.ValidToken = data.ValidToken;
                retval.TokenExpiry = data.TokenExpiry;
            } catch (Exception E) {
                // On any exception the token fields stay at their defaults, and ErrorMessage holds
                // the exception text.
                retval.Errors = true;
                retval.ErrorMessage = E.ToString();
                dataContext.Logger.Error("CropRecordsServer-JohnDeereGetLoginURL Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// John Deere::Remove Standard Maps
        /// </summary>
        /// <param name="UserName">User Name</param>
        /// <param name="Password">Password</param>
        /// <param name="companyID">companyID</param>
        /// <param name="farmID">farmID</param>
        /// <param name="jdFarmID">jdFarmID</param>
        /// <param name="jdOrgID">jdOrgID</param>
        /// <param name="fieldID">fieldID</param>
        /// <param name="jdFieldID">jdFieldID</param>
        public async Task<JohnDeere_RemoveStandardMaps_Result>
            JohnDeereRemoveStandardMaps(string UserName, string Password, Guid companyID,
                Guid farmID, string jdFarmID, string jdOrgID, Guid fieldID, string jdFieldID) {
            // Fresh result; the catch below guarantees it is returned even when building or
            // sending the request throws.
            JohnDeere_RemoveStandardMaps_Result retval = new JohnDeere_RemoveStandardMaps_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = BaseURL + string.Format("/api1/JohnDeere/JD_RemoveStandardMaps?username={0}&passwordhash={1}",
                encodedUserName, Password);
            try {
                var requestData = new ServerSync_JohnDeere_RemoveStandardMaps_Request_V1();
                requestData.CompanyID = companyID;
                // AllFields = false with exactly one entry in Fields: each call removes maps for a
                // single field, named both by the local fieldID and the remote jdFieldID.
                requestData.AllFields = false;
                requestData.FarmID = farmID;
                requestData.JDFarmID = jdFarmID;
                requestData.JDOrgID = jdOrgID;
                // The one field entry, pairing the local and remote IDs for the same field.
                ServerSync_JohnDeere_RemoveStandardMaps_Field_Request_V1 newField =
                    new ServerSync_JohnDeere_RemoveStandardMaps_Field_Request_V1();
                newField.FieldID = fieldID;
                newField.JDFieldID = jdFieldID;
                // Relies on the request type having created the Fields list. If it were null, Add
                // would throw, and the catch would report Errors.
                requestData.Fields.Add(newField);
                // The reply's Success drives Errors below. A null reply throws at data.Success and
                // is reported through the catch.
                ServerSync_JohnDeere_RemoveStandardMaps_Result_V1 data = (ServerSync_JohnDeere_RemoveStandardMaps_Result_V1)dataContext.PostRequest<ServerSync_JohnDeere_RemoveStandardMaps_Result_V1>(url, requestData).Result;
                retval.Errors = !data.Success;
                retval.ErrorMessage = data.ErrorMessage;
                retval.Result = data;
            } catch (Exception E) {
                retval.Errors = true;
                retval.ErrorMessage = E.ToString();
                dataContext.Logger.Error("CropRecordsServer-JohnDeereRemoveStandardMaps Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// John Deere::Set Field ID
        /// </summary>
        /// <param name="UserName">User Name</param>
        /// <param name="Password">Password</param>
        /// <param name="companyID">companyID</param>
        /// <param name="farmID">farmID</param>
        /// <param name="jdOrgID">jdOrgID</param>
        /// <param name="jdFarmID">jdFarmID</param>
        /// <param name="jdFieldID">jdFieldID</param>
        /// <param name="newFieldID">newFieldID</param>
        public async Task<JohnDeere_SetJDOrgFarmFieldSettings_Result>
            JohnDeereSetJDOrgFarmFieldSettings(string UserName, string Password, Guid companyID,
                Guid farmID, string jdOrgID, string jdFarmID, string jdFieldID, Guid newFieldID) {
            // Fresh result; its Result is filled only when the post returns a usable reply.
            JohnDeere_SetJDOrgFarmFieldSettings_Result retval = new JohnDeere_SetJDOrgFarmFieldSettings_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = BaseURL + string.Format("/api1/JohnDeere/Set_JD_OrgFarmFieldSettings?username={0}&passwordhash={1}",
                encodedUserName, Password);
            try {
                // The setter methods differ by the scope of IDs they send. This one sends org,
                // farm and field plus the local farmID and newFieldID. The jdOrgID parameter comes
                // before jdFarmID here, the reverse of RemoveStandardMaps, so callers must follow
                // each signature.
                var requestData = new ServerSync_JohnDeere_SetJDOrgFarmFieldSettings_Request_V1();
                requestData.CompanyID = companyID;
                requestData.JDOrgID = jdOrgID;
                requestData.JDFarmID = jdFarmID;
                requestData.JDFieldID = jdFieldID;
                requestData.NewFieldID = newFieldID;
                requestData.FarmID = farmID;
                // Same cast-and-map step as the other BaseURL methods. Failures of any kind end in
                // the catch with the exception text as ErrorMessage.
                ServerSync_JohnDeere_SetJDOrgFarmFieldSettings_Result_V1 data = (ServerSync_JohnDeere_SetJDOrgFarmFieldSettings_Result_V1)dataContext.PostRequest<ServerSync_JohnDeere_SetJDOrgFarmFieldSettings_Result_V1>(url, requestData).Result;
                retval.Errors = !data.Success;
                retval.ErrorMessage = data.ErrorMessage;
                retval.Result = data;
            } catch (Exception E) {
                retval.Errors = true;
                retval.ErrorMessage = E.ToString();
                dataContext.Logger.Error("CropRecordsServer-JohnDeereSetJDOrgFarmFieldSettings Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// John Deere::Set Farm ID
        /// </summary>
        /// <param name="UserName">User Name</param>
        /// <param name="Password">Password</param>
        /// <param name="companyID">companyID</param>
        /// <param name="jdOrgID">jdOrgID</param>
        /// <param name="jdFarmID">jdFarmID</param>
        /// <param name="newFarmID">newFarmID</param>
        public async Task<JohnDeere_SetJDOrgFarmSettings_Result>
            JohnDeereSetJDOrgFarmSettings(string UserName, string Password, Guid companyID,
                string jdOrgID, string jdFarmID, Guid newFarmID) {
            // Fresh result; Errors is set on both the success and the exception paths below.
            JohnDeere_SetJDOrgFarmSettings_Result retval = new JohnDeere_SetJDOrgFarmSettings_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = BaseURL + string.Format("/api1/JohnDeere/Set_JD_OrgFarmSettings?username={0}&passwordhash={1}",
                encodedUserName, Password);
            try {
                // Farm scope: sends the remote org and farm IDs with the local NewFarmID, and no
                // field data.
                var requestData = new ServerSync_JohnDeere_SetJDOrgFarmSettings_Request_V1();
                requestData.CompanyID = companyID;
                requestData.JDOrgID = jdOrgID;
                requestData.JDFarmID = jdFarmID;
                requestData.NewFarmID = newFarmID;
                // A null or wrongly typed reply throws inside the try and is reported as Errors =
                // true.
                ServerSync_JohnDeere_SetJDOrgFarmSettings_Result_V1 data = (ServerSync_JohnDeere_SetJDOrgFarmSettings_Result_V1)dataContext.PostRequest<ServerSync_JohnDeere_SetJDOrgFarmSettings_Result_V1>(url, requestData).Result;
                retval.Errors = !data.Success;
                retval.ErrorMessage = data.ErrorMessage;
                retval.Result = data;
            } catch (Exception E) {
                retval.Errors = true;
                retval.ErrorMessage = E.ToString();
                dataContext.Logger.Error("CropRecordsServer-JohnDeereSetJDOrgFarmSettings Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// John Deere::Set John Deere Settings
        /// </summary>
        /// <param name="UserName">User Name</param>
        /// <param name="Password">Password</param>
        /// <param name="companyID">companyID</param>
        /// <param name="jdOrgID">jdOrgID</param>
        /// <param name="newCompanyID">newCompanyID</param>
        public async Task<JohnDeere_SetJDOrgSettings_Result>
            JohnDeereSetJDOrgSettings(string UserName, string Password, Guid companyID,
                string jdOrgID, Guid newCompanyID) {
            // Fresh result returned on every path.
            JohnDeere_SetJDOrgSettings_Result retval = new JohnDeere_SetJDOrgSettings_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = BaseURL + string.Format("/api1/JohnDeere/Set_JD_OrgSettings?username={0}&passwordhash={1}",
                encodedUserName, Password);
            try {
                // Org scope: only JDOrgID and NewCompanyID are sent besides CompanyID, the
                // narrowest request of the three setters.
                var requestData = new ServerSync_JohnDeere_SetJDOrgSettings_Request_V1();
                requestData.CompanyID = companyID;
                requestData.JDOrgID = jdOrgID;
                requestData.NewCompanyID = newCompanyID;
                // Cast as in the sibling setters. A reply with Success = false comes back as
                // Errors = true, with the reply kept in Result.
                ServerSync_JohnDeere_SetJDOrgSettings_Result_V1 data =
                    (ServerSync_JohnDeere_SetJDOrgSettings_Result_V1)dataContext.PostRequest<ServerSync_JohnDeere_SetJDOrgSettings_Result_V1>(url, requestData).Result;
                retval.Errors = !data.Success;
                retval.ErrorMessage = data.ErrorMessage;
                retval.Result = data;
            } catch (Exception E) {
                retval.Errors = true;
                retval.ErrorMessage = E.ToString();
                dataContext.Logger.Error("CropRecordsServer-JohnDeereSetJDOrgSettings Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// John Deere::Upload Standard Maps
        /// </summary>
        /// <param name="UserName">User Name</param>
        /// <param name="Password">Password</param>
        /// <param name="companyID">companyID</param>
        /// <param name="farmID">farmID</param>
        /// <param name="jdFarmID">jdFarmID</param>
        /// <param name="jdOrgID">jdOrgID</param>
        /// <param name="fieldID">fieldID</param>
        /// <param name="jdFieldID">jdFieldID</param>
        public async Task<JohnDeere_UploadStandardMaps_Result>
            JohnDeereUploadStandardMaps(string UserName, string Password, Guid companyID,
                Guid farmID, string jdFarmID, string jdOrgID, Guid fieldID, string jdFieldID) {
            // Fresh result, filled in the try or the catch below.
            JohnDeere_UploadStandardMaps_Result retval = new JohnDeere_UploadStandardMaps_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = BaseURL + string.Format("/api1/JohnDeere/JD_UploadStandardMaps?username={0}&passwordhash={1}",
                encodedUserName, Password);
            try {
                // Same shape as RemoveStandardMaps, posted to the upload route instead: one field,
                // AllFields = false, with local and remote IDs for the farm and field.
                var requestData = new ServerSync_JohnDeere_UploadStandardMaps_Request_V1();
                requestData.CompanyID = companyID;
                requestData.AllFields = false;
                requestData.FarmID = farmID;
                requestData.JDFarmID = jdFarmID;
                requestData.JDOrgID = jdOrgID;
                ServerSync_JohnDeere_UploadStandardMaps_Field_Request_V1 newField =
                    new ServerSync_JohnDeere_UploadStandardMaps_Field_Request_V1();
                newField.FieldID = fieldID;
                newField.JDFieldID = jdFieldID;
                // Depends on Fields already existing on the new request; a null list would throw
                // and be caught below.
                requestData.Fields.Add(newField);
                // Read and cast like the other BaseURL calls, so transport and cast failures both
                // surface as Errors through the catch.
                ServerSync_JohnDeere_UploadStandardMaps_Result_V1 data = (ServerSync_JohnDeere_UploadStandardMaps_Result_V1)dataContext.PostRequest<ServerSync_JohnDeere_UploadStandardMaps_Result_V1>(url, requestData).Result;
                retval.Errors = !data.Success;
                retval.ErrorMessage = data.ErrorMessage;
                retval.Result = data;
            } catch (Exception E) {
                retval.Errors = true;
                retval.ErrorMessage = E.ToString();
                dataContext.Logger.Error("CropRecordsServer-JohnDeereUploadStandardMaps Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// Lidar::Get Lidar (tiff) file from server, cropped to extents
        /// </summary>
        public async System.Threading.Tasks.Task<Lidar_GetCroppedTile_Result>
            Lidar_GetCroppedTile(string UserName, string Password, string tilePath,
            double maxX, double minX, double maxY, double minY) {
            // Fresh result; this method has no try/catch, so exceptions propagate to the awaiting
            // caller.
            Lidar_GetCroppedTile_Result retval = new Lidar_GetCroppedTile_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            // ApiURL-based like GetStatistics, with no /api1 prefix.
            string url = ApiURL + string.Format("/Lidar/GetLidarCroppedTile?username={0}&passwordhash={1}",
                encodedUserName, Password);
            ServerSync_Lidar_GetCroppedTile_Request_V1 requestData =
                new ServerSync_Lidar_GetCroppedTile_Request_V1();
            // Exactly one tile path goes into the request's list. This relies on the request type
            // having created that list; a null list throws out of the method.
            requestData.hugeTiles__filenamePath.Add(tilePath);
            // The bounds are copied in the caller's order max X, min X, max Y, min Y. Nothing here
            // checks that max is at least min, so swapped arguments reach the server unchanged.
            requestData.croppedBoundary_maxX__4326 = maxX;
            requestData.croppedBoundary_minX__4326 = minX;
            requestData.croppedBoundary_maxY__4326 = maxY;
            requestData.croppedBoundary_minY__4326 = minY;

            // A failed post is reported through data.Errors before any cast is attempted.
            PostRequestResult data = await dataContext.
                PostRequestAsync<ServerSync_Lidar_GetCroppedTile_Result_V1>(url, requestData).ConfigureAwait(false);
            if (data.Errors) {
                retval.Errors = data.Errors;
                retval.ErrorMessage = data.ErrorMessage;
            } else {
                // Cast only on the success branch; a mismatched reply type throws
                // InvalidCastException to the caller.
                ServerSync_Lidar_GetCroppedTile_Result_V1 result = (ServerSync_Lidar_GetCroppedTile_Result_V1)data.Result;
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;

                retval.Result = result;
            }
            return retval;
        }

        /// <summary>
        /// Lidar::Get Lidar (tiff) file from server, cropped to extents (Version 2)
        /// </summary>
        public async System.Threading.Tasks.Task<Lidar_GetCroppedTile_V2_Result>
            Lidar_GetCroppedTile_V2(string UserName, string Password, string tilePath,
            double maxX, double minX, double maxY, double minY, Boolean generateADMSFriendlyTiles, int epsgprojection) {
            // Fresh V2 result; like V1, there is no catch, so exceptions fault the returned task.
            Lidar_GetCroppedTile_V2_Result retval = new Lidar_GetCroppedTile_V2_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format("/Lidar/GetLidarCroppedTile_V2?username={0}&passwordhash={1}",
                encodedUserName, Password);
            ServerSync_Lidar_GetCroppedTile_Request_V2 requestData =
                new ServerSync_Lidar_GetCroppedTile_Request_V2();
            // Same single-path list and bound fields as V1.
            requestData.hugeTiles__filenamePath.Add(tilePath);
            requestData.croppedBoundary_maxX__4326 = maxX;
            requestData.croppedBoundary_minX__4326 = minX;
            requestData.croppedBoundary_maxY__4326 = maxY;
            requestData.croppedBoundary_minY__4326 = minY;
            // The two V2 additions are passed through as given. The bounds still go into the
            // fields suffixed __4326 whatever epsgprojection holds.
            requestData.generateADMSFriendlyTiles = generateADMSFriendlyTiles;
            requestData.epsgprojection = epsgprojection;

            // Posts to the V2 route and expects the V2 result type. Pairing it with a V1 result
            // type would fail the cast further down.
            PostRequestResult data = await dataContext.
                PostRequestAsync<ServerSync_Lidar_GetCroppedTile_Result_V2>(url, requestData).ConfigureAwait(false);
            if (data.Errors) {
                retval.Errors = data.Errors;
                retval.ErrorMessage = data.ErrorMessage;
            } else {
                // The V2 reply is stored whole in Result after Errors is derived from its Success.
                ServerSync_Lidar_GetCroppedTile_Result_V2 result = (ServerSync_Lidar_GetCroppedTile_Result_V2)data.Result;
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;

                retval.Result = result;
            }
            return retval;
        }

        /// <summary>
        /// Lidar::Get Lidar Tile Path'es given WKT
        /// </summary>
        public async System.Threading.Tasks.Task<Lidar_GetLidarTilesGivenWKT_Result>
            Lidar_GetLidarTilesGivenWKT(string UserName, string Password, string wkt) {
            // Fresh result; exceptions are not caught in this method.
            Lidar_GetLidarTilesGivenWKT_Result retval = new Lidar_GetLidarTilesGivenWKT_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format("/Lidar/GetLidarTilesGivenWKT?username={0}&passwordhash={1}",
                encodedUserName, Password);
            ServerSync_Lidar_GetLidarTilesGivenWKT_Request_V1 requestData =
                new ServerSync_Lidar_GetLidarTilesGivenWKT_Request_V1();
            // The WKT text is sent as given; it is not parsed or checked here.
            requestData.wkt = wkt;

            // Transport failure is reported through data.Errors, and only a successful post
            // reaches the cast.
            PostRequestResult data = await dataContext.
                PostRequestAsync<ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V1>(url, requestData).ConfigureAwait(false);
            if (data.Errors) {
                retval.Errors = data.Errors;
                retval.ErrorMessage = data.ErrorMessage;
            } else {
                // Server failure becomes Errors = true with the server's message, and the reply is
                // still kept in Result.
                ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V1 result = (ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V1)data.Result;
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;

                retval.Result = result;
            }
            return retval;
        }

        /// <summary>
        /// Lidar::Get Lidar Tile Path'es given WKT  (Version 2.0)
        /// </summary>
        public async System.Threading.Tasks.Task<Lidar_GetLidarTilesGivenWKT_V2_Result>
            Lidar_GetLidarTilesGivenWKT_V2(string UserName, string Password, string wkt, Boolean GenerateADMSFriendlyTiles) {
            // Fresh V2 result, built the same way as the V1 lookup.
            Lidar_GetLidarTilesGivenWKT_V2_Result retval = new Lidar_GetLidarTilesGivenWKT_V2_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format("/Lidar/GetLidarTilesGivenWKT_V2?username={0}&passwordhash={1}",
                encodedUserName, Password);
            ServerSync_Lidar_GetLidarTilesGivenWKT_Request_V2 requestData =
                new ServerSync_Lidar_GetLidarTilesGivenWKT_Request_V2();
            requestData.wkt = wkt;
            // The only difference from V1 is the GenerateADMSFriendlyTiles flag, copied into the
            // V2 request.
            requestData.GenerateADMSFriendlyTiles = GenerateADMSFriendlyTiles;

            // Awaited with ConfigureAwait(false) and no catch, like the other ApiURL methods.
            PostRequestResult data = await dataContext.
                PostRequestAsync<ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V2>(url, requestData).ConfigureAwait(false);
            if (data.Errors) {
                retval.Errors = data.Errors;
                retval.ErrorMessage = data.ErrorMessage;
            } else {
                // A successful post with a reply of another type throws here to the caller.
                ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V2 result = (ServerSync_Lidar_GetLidarTilesGivenWKT_Result_V2)data.Result;
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;

                retval.Result = result;
            }
            return retval;
        }

        /// <summary>
        /// Login::Get Users Record (original version)
        /// </summary>
        public LoginResultEnum LogIn(string UserNameOrID, string Password, string ClientDeviceVersion) {
            // Starts at Failure, so only an exact success reply flips it. Every other outcome,
            // exceptions included, returns Failure.
            LoginResultEnum retval = LoginResultEnum.Failure;

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserNameOrID);
            // The client version is encoded as well and sent as the third query parameter.
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format("/api1/Login/Login?username={0}&passwordhash={1}&clientdeviceversion={2}",
                encodedUserName, Password, encodedClientDeviceVersion);
            try {
                // Uses a GET rather than a POST and treats the reply as plain text. A non-string
                // Result throws InvalidCastException, which the catch absorbs.
                string data = (string)dataContext.GetRequest<string>(url).Result;
                // LoginResultEnum.Success.ToString() yields the member name "Success", and ==
                // compares with case sensitivity. Replies such as "success", "Success " or null
                // all leave Failure.
                if (data == LoginResultEnum.Success.ToString()) {
                    retval = LoginResultEnum.Success;
                }
            } catch (Exception E) {
                // Exceptions are only logged, so the caller gets Failure for both unreachable
                // servers and rejected credentials.
                dataContext.Logger.Error("CropRecordsServer-LogIn Error:" + E.ToString());
            }
            return retval;
        }


        /// <summary>
        /// Login::Get Users Record (Version 2 -- now uses JSON messages)
        /// </summary>
        public Login2_Result LogIn2(string UserNameOrID, string Password, string ClientDeviceVersion, int timeout = 0) {
            // Fresh result; the fields below are filled only on the branch that runs.
            Login2_Result retval = new Login2_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserNameOrID);
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(ClientDeviceVersion);
            string url = BaseURL + string.Format("/api1/Login/Login2?username={0}&passwordhash={1}&clientdeviceversion={2}",
                encodedUserName, Password, encodedClientDeviceVersion);

            try {
                // Passes false and the caller's timeout into GetRequest. The timeout defaults to
                // 0, and what 0 means is decided inside GetRequest.
                GetRequestResult data = dataContext.GetRequest<Login2Result>(url, false, timeout);
                // Connectivity is checked before Result is touched, so an unreachable server never
                // reaches the cast below.
                if (data.CouldNotConnect) {
                    retval.Errors = true;
                    retval.ErrorMessage = "No Internet Access";
                    // NoInternetAccess mirrors CouldNotConnect, which is true on this branch.
                    // ErrorMessage carries the fixed text set just above.
                    retval.NoInternetAccess = data.CouldNotConnect;
                } else {
                    // A null or wrongly typed Result throws at the cast or at result.success, and
                    // the catch only logs it.
                    Login2Result result = (Login2Result)data.Result;
                    retval.Result = result;
                    // Maps the boolean to the enum: true gives Success and false gives Failure.
                    // UserID and UserName are copied whatever success holds.
                    retval.ResultStatus = result.success ? LoginResultEnum.Success : LoginResultEnum.Failure;
                    retval.UserID = result.userid;
                    retval.UserName = result.userName;
                }
            } catch (Exception E) {
                // Only logging happens here. retval is returned with whatever fields had been set
                // before the throw.
                dataContext.Logger.Error("CropRecordsServer-LogIn2 Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// Dravinix::Upload Weather Station Configuration Details
        /// </summary>
        /// <param name="clientDeviceUser">ClientDeviceUser</param>
        /// <param name="fieldID">FieldID</param>
        /// <param name="stationID">StationID</param>
        /// <param name="stationKey">StationKey</param>
        /// <param name="lat">Latitude</param>
        /// <param name="lon">Longitude</param>
        /// <param name="elevation__feet">Elevation</param>
        public async Task<Dravinix_UploadWeatherStationConfigurationDetails_Result_V01>
            UploadWeatherStationConfigurationDetails_V01(
            Models.IClientDeviceUser clientDeviceUser, Guid companyID, Guid fieldID, string stationID, string stationKey,
            double lat, double lon, double elevation__feet) {

            // The credentials come from the client device user: UserID as text serves as the user
            // name, and PasswordSHA256 as the hash.
            Guid UserID = clientDeviceUser.UserID;
            string PasswordSHA256 = clientDeviceUser.PasswordSHA256;
            string ClientID = clientDeviceUser.ClientDeviceID.ToString();

            Dravinix_UploadWeatherStationConfigurationDetails_Result_V01 retval =
                new Dravinix_UploadWeatherStationConfigurationDetails_Result_V01();

            // The Guid's string form is URL-encoded like any user name before going into the
            // query.
            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserID.ToString());
            string url = BaseURL + string.Format("/api1/Dravinix/UploadWeatherStationConfigurationDetails_V01?username={0}&passwordhash={1}",
                encodedUserName, PasswordSHA256);
            try {
                ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V1 requestData =
                    new ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V1();
                // The station is tied to a company and a field, with location and elevation in
                // feet, all copied as given.
                requestData.CompanyID = companyID;
                requestData.FieldID = fieldID;
                requestData.StationID = stationID;
                requestData.StationKey = stationKey;
                requestData.Latitude = lat;
                requestData.Longitude = lon;
                requestData.Elevation__feet = elevation__feet;
                // A fresh value from Helper.Challenge.GenerateTimeBasedChallenge is placed in
                // every request, so each call carries its own.
                requestData.TokenIdentifyingADeveloperComputer = Helper.Challenge.GenerateTimeBasedChallenge();
                // This PostRequest overload takes three false flags and 60000 besides the URL and
                // body, unlike the other BaseURL calls in this file.
                ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V1 data =
                    (ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V1)
                    dataContext.PostRequest<ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V1>(url,
                    requestData, false, false, false, 60000).Result;
                // A null reply becomes an exception, so it takes the same catch path as every
                // other failure.
                if (data == null) {
                    throw new Exception("No Fields Returned");
                }
                retval.Errors = !data.Success;
                retval.ErrorMessage = data.ErrorMessage;
                retval.Result = data;
                // A server-reported failure is rethrown with the server's message. The catch then
                // replaces ErrorMessage with the exception's ToString, so "Bad key" reaches the
                // caller as "System.Exception: Bad key" plus stack text, while Result keeps the
                // raw reply.
                if (retval.Errors) {
                    throw new Exception(data.ErrorMessage);
                }
            } catch (Exception E) {
                // Errors is true on every failure path, and each one is logged under the Dravinix_
                // prefix.
                retval.Errors = true;
                retval.ErrorMessage = E.ToString();
                dataContext.Logger.Error("Dravinix_UploadWeatherStationConfigurationDetails Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// Dravinix::Upload Weather Station Configuration Details V02
        /// </summary>
        /// <param name="clientDeviceUser">ClientDeviceUser</param>
        /// <param name="stationName">Station Name</param>
        /// <param name="stationID">StationID</param>
        /// <param name="stationKey">StationKey</param>
        /// <param name="lat">Latitude</param>
        /// <param name="lon">Longitude</param>
        /// <param name="elevation__feet">Elevation</param>
        public async Task<Dravinix_UploadWeatherStationConfigurationDetails_Result_V02>
            UploadWeatherStationConfigurationDetails_V02(
            Models.IClientDeviceUser clientDeviceUser, Guid companyID, string stationName, string stationID, string stationKey,
            double lat, double lon, double elevation__feet) {

            // Same credential source as V01: the user's Guid as the name and the stored SHA-256
            // hash as the password.
            Guid UserID = clientDeviceUser.UserID;
            string PasswordSHA256 = clientDeviceUser.PasswordSHA256;
            string ClientID = clientDeviceUser.ClientDeviceID.ToString();

            Dravinix_UploadWeatherStationConfigurationDetails_Result_V02 retval =
                new Dravinix_UploadWeatherStationConfigurationDetails_Result_V02();

            // The encoded Guid and the hash form the query, and the route ends in _V02.
            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserID.ToString());
            string url = BaseURL + string.Format("/api1/Dravinix/UploadWeatherStationConfigurationDetails_V02?username={0}&passwordhash={1}",
                encodedUserName, PasswordSHA256);
            try {
                ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V2 requestData =
                    new ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V2();
                // Null, empty or whitespace-only names become "UNKNOWN", so StationName is never
                // blank. For example "  " becomes "UNKNOWN", while " North" is sent untrimmed.
                if (string.IsNullOrWhiteSpace(stationName)) {
                    requestData.StationName = "UNKNOWN";
                } else {
                    requestData.StationName = stationName;
                }
                // Unlike V01 there is no FieldID; the station is described by name and company
                // instead.
                requestData.CompanyID = companyID;
                requestData.StationID = stationID;
                requestData.StationKey = stationKey;
                requestData.Latitude = lat;
                requestData.Longitude = lon;
                requestData.Elevation__feet = elevation__feet;
                // A new challenge value per call, as in V01.
                requestData.TokenIdentifyingADeveloperComputer = Helper.Challenge.GenerateTimeBasedChallenge();
                // Same overload and flags as V01, with the V2 request and result types.
                ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V2 data =
                    (ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V2)
                    dataContext.PostRequest<ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V2>(url,
                    requestData, false, false, false, 60000).Result;
                // A null reply is turned into an exception and reported by the catch.
                if (data == null) {
                    throw new Exception("No Fields Returned");
                }
                retval.Errors = !data.Success;
                retval.ErrorMessage = data.ErrorMessage;
                retval.Result = data;
                // Rethrows so that a server failure gets the same logging and ErrorMessage
                // handling as local exceptions, with the reply still kept in Result.
                if (retval.Errors) {
                    throw new Exception(data.ErrorMessage);
                }
            } catch (Exception E) {
                retval.Errors = true;
                retval.ErrorMessage = E.ToString();
                // Logs with the same text as V01, so the log line alone does not show which
                // version failed.
                dataContext.Logger.Error("Dravinix_UploadWeatherStationConfigurationDetails Error:" + E.ToString());
            }
            return retval;
        }

        /// <summary>
        /// PostGIS::ST_Contains
        /// </summary>
        public async System.Threading.Tasks.Task<PostGIS_ST_Contains_Result>
            PostGIS_ST_Contains(string UserName, string Password, string wkt_A, string wkt_B) {
            // Fresh result; with no catch, exceptions propagate to the awaiting caller.
            PostGIS_ST_Contains_Result retval = new PostGIS_ST_Contains_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            // ApiURL-based like the Lidar calls; the operation name is the last path segment.
            string url = ApiURL + string.Format("/PostGIS/ST_Contains?username={0}&passwordhash={1}",
                encodedUserName, Password);
            ServerSync_PostGIS_ST_Contains_Request_V1 requestData =
                new ServerSync_PostGIS_ST_Contains_Request_V1();
            // The two WKT strings go into wkt_A and wkt_B in the order given, unparsed. Swapping
            // the arguments swaps the fields sent.
            requestData.wkt_A = wkt_A;
            requestData.wkt_B = wkt_B;

            // A failed post shows up in data.Errors and skips the cast entirely.
            PostRequestResult data = await dataContext.
                PostRequestAsync<ServerSync_PostGIS_ST_Contains_Result_V1>(url, requestData).ConfigureAwait(false);
            if (data.Errors) {
                retval.Errors = data.Errors;
                retval.ErrorMessage = data.ErrorMessage;
            } else {
                // The reply is cast only after a successful post, then Errors is derived from its
                // Success.
                ServerSync_PostGIS_ST_Contains_Result_V1 result = (ServerSync_PostGIS_ST_Contains_Result_V1)data.Result;
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;

                retval.Result = result;
            }
            return retval;
        }

        /// <summary>
        /// PostGIS::ST_Difference
        /// </summary>
        public async System.Threading.Tasks.Task<PostGIS_ST_Difference_Result>
            PostGIS_ST_Difference(string UserName, string Password, string wkt_A, string wkt_B) {
            // Fresh result; the structure matches PostGIS_ST_Contains.
            PostGIS_ST_Difference_Result retval = new PostGIS_ST_Difference_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format("/PostGIS/ST_Difference?username={0}&passwordhash={1}",
                encodedUserName, Password);
            ServerSync_PostGIS_ST_Difference_Request_V1 requestData =
                new ServerSync_PostGIS_ST_Difference_Request_V1();
            // The argument order carries over into wkt_A and wkt_B as given.
            requestData.wkt_A = wkt_A;
            requestData.wkt_B = wkt_B;

            // Awaited without a catch, so errors thrown by the post reach the caller as a faulted
            // task.
            PostRequestResult data = await dataContext.
                PostRequestAsync<ServerSync_PostGIS_ST_Difference_Result_V1>(url, requestData).ConfigureAwait(false);
            if (data.Errors) {
                retval.Errors = data.Errors;
                retval.ErrorMessage = data.ErrorMessage;
            } else {
                // A mismatched reply type throws InvalidCastException here rather than setting
                // Errors.
                ServerSync_PostGIS_ST_Difference_Result_V1 result = (ServerSync_PostGIS_ST_Difference_Result_V1)data.Result;
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;

                retval.Result = result;
            }
            return retval;
        }

        /// <summary>
        /// PostGIS::ST_Union
        /// </summary>
        public async System.Threading.Tasks.Task<PostGIS_ST_Union_Result>
            PostGIS_ST_Union(string UserName, string Password, string wkt_A, string wkt_B) {
            // Fresh result; the last of the three geometry wrappers, all built the same way.
            PostGIS_ST_Union_Result retval = new PostGIS_ST_Union_Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(UserName);
            string url = ApiURL + string.Format("/PostGIS/ST_Union?username={0}&passwordhash={1}",
                encodedUserName, Password);
            ServerSync_PostGIS_ST_Union_Request_V1 requestData =
                new ServerSync_PostGIS_ST_Union_Request_V1();
            // Both geometries are copied unchecked into the request.
            requestData.wkt_A = wkt_A;
            requestData.wkt_B = wkt_B;

            // Transport failure and server failure are told apart by the branch below.
            PostRequestResult data = await dataContext.
                PostRequestAsync<ServerSync_PostGIS_ST_Union_Result_V1>(url, requestData).ConfigureAwait(false);
            if (data.Errors) {
                retval.Errors = data.Errors;
                retval.ErrorMessage = data.ErrorMessage;
            } else {
                // A server-side Success = false gives Errors = true with its message, while the
                // reply is still stored.
                ServerSync_PostGIS_ST_Union_Result_V1 result = (ServerSync_PostGIS_ST_Union_Result_V1)data.Result;
                retval.Errors = !result.Success;
                retval.ErrorMessage = result.ErrorMessage;

                retval.Result = result;
            }
            return retval;
        }

        /// <summary>
        /// Sync::Register Client Device
        /// </summary>
        /// <param name="userName">User Name</param>
        /// <param name="password">Password</param>
        /// <param name="clientDeviceId">Client Device ID</param>
        /// <param name="clientDeviceDescription">Client Description</param>
        /// <param name="clientDeviceVersion">Client Version</param>
        /// <param name="syncType">Sync Type: Bidirectional or Mobile2Cloud</param>
        /// <param name="syncAllFarms">Sync All Farms</param>
        /// <param name="contactID">Contact ID</param>
        /// <param name="farmIDs">List of Farm IDs to sync (if not syncAllFarms)</param>
        public RegisterClientDevice2Result RegisterClientDevice2(string userName, string password,
            string clientDeviceId, string clientDeviceDescription, string clientDeviceVersion,
            string syncType, Boolean syncAllFarms, Guid contactID, System.Collections.Generic.List<string> farmIDs) {

            // Starts empty and is returned unchanged when the reply is null or anything throws.
            RegisterClientDevice2Result retval = new RegisterClientDevice2Result();

            string encodedUserName = dataContext.ICRHttp.UrlEncode(userName);
            // Only the user name and the version are passed through UrlEncode before going into
            // the query.
            string encodedClientDeviceVersion = dataContext.ICRHttp.UrlEncode(clientDeviceVersion);

            // The device description, sync settings, farm list and contact travel in the body. The
            // farmIDs list reference is assigned as given, whatever syncAllFarms holds.
            ServerSync_RegisterClientDevice_Request_V1 requestData = new ServerSync_RegisterClientDevice_Request_V1() {
                ClientDeviceDescription = clientDeviceDescription,
                SyncType = syncType,
                SyncAllFarms = syncAllFarms,
                FarmIDs = farmIDs,
                ContactID = contactID
            };
            // Query order is username, passwordhash, clientdeviceid and clientdeviceversion,
            // joined by concatenation rather than string.Format.
            string url = BaseURL + "/api1/Sync/RegisterClientDevice2?username=" + encodedUserName + "&passwordhash=" + password + "&clientdeviceid=" + clientDeviceId + "&clientdeviceversion=" + encodedClientDeviceVersion;
            try {
                // Unlike the other BaseURL methods, the returned object is kept in x, and its
                // Result is tested before any cast.
                var x = dataContext.PostRequest<ServerSync_RegisterClientDevice_Result_V1>(url, requestData);
                // A null Result skips the copy, so retval keeps its defaults instead of throwing.
                if (x.Result != null) {
                    ServerSync_RegisterClientDevice_Result_V1 dataReturned = (ServerSync_RegisterClientDevice_Result_V1)x.Result;
                    // Only Success, UserID and ContactID are taken from the reply.
                    retval.Success = dataReturned.Success;
                    retval.UserID = dataReturned.UserID;
                    retval.ContactID = dataReturned.ContactID;
                }
            } catch (Exception E) {
                // Failures are only logged; the caller sees the untouched result, with no error
                // text.
                dataContext.Logger.Error("CropRecordsServer-RegisterClientDevice2 Error:" + E.ToString());
            }
            return retval;
        }
    }
}
