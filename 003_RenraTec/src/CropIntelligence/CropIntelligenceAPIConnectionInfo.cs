namespace RenraTec.CropIntelligence
{
    public class CropIntelligenceAPIConnectionInfo
    {
        private string _cropIntelligenceClientID = "";
        private string _apiServer = "";
        private string _applicationSecret = "";
        private const string Https = "https://";
        /// <summary>
        /// Unlike the other fields, this one has no empty default; CallbackUrlBase calls ToLower on
        /// it and would throw if it were null.
        /// </summary>
        private string _cropRecordsAPIServer;

        public string CropIntelligenceClientID
        {
            get { return _cropIntelligenceClientID; }
        }

        public string APIServer
        {
            get { return Https + _apiServer; }
        }

        public string ApplicationSecret
        {
            get { return _applicationSecret; }
        }

        public string CropRecordsAPIServer
        {
            get
            {
                return _cropRecordsAPIServer;
            }
        }

        public CropIntelligenceAPIConnectionInfo(string cropRecordsAPIServer, string clientID, string apiServer, string applicationSecret)
        {
            _cropRecordsAPIServer = cropRecordsAPIServer;
            _cropIntelligenceClientID = clientID;
            _apiServer = apiServer;
            _applicationSecret = applicationSecret;
        }

        public string CallbackUrlBase
        {
            get
            {
                var endpoint = CropRecordsAPIServer.ToLower().Contains("localhost") ? "api" : "api1";
                return Https + CropRecordsAPIServer + "/" + endpoint + "/CropIntelligence/cropintelligenceoauth2callback";
            }
        }
    }
}
