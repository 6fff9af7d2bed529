using System;
namespace RenraTec.Combyne
{
    public class CombyneAPIConnectionInfo
    {
        
        private const string Https = "https://";

        private string _welteToAPIServer;
        /// <summary>
        /// The prefix is added on every read, so _apiServer must be stored without a scheme.
        /// </summary>
        public string APIServer { 
            get{
                return Https + _apiServer;
            }
        }

        public string ClientID { 
            get{
                return _clientID;
            }
        }

        public string ApplicationSecret { 
            get{
                return _applicationSecret;
            }
        }

        public string WelteToAPIServer 
        { 
            get
            {
                return _welteToAPIServer;
            }
        }
        
        private string _apiServer = "";
        private string _clientID = "";
        private string _applicationSecret = "";


        /// <summary>
        /// A null, empty or whitespace welteToAPIServer falls back to a fixed default host. The
        /// other arguments are stored as given, without any check.
        /// </summary>
        public CombyneAPIConnectionInfo(string welteToAPIServer, string apiServer, string clientID, string applicationSecret)
        {
            
            if(string.IsNullOrWhiteSpace(welteToAPIServer))
                _welteToAPIServer = "test7.fieldledger.example";
            else
                _welteToAPIServer = welteToAPIServer;
                
            _apiServer = apiServer;
            _clientID = clientID;
            _applicationSecret = applicationSecret;
        }


        public string CallbackUrlBase
        {
            get
            {
                string v = WelteToAPIServer.ToLower().Contains("localhost") ? "api" : "api1";

                return Https + WelteToAPIServer + "/" + v + "/Combyne/redirectcallback";
            }
        }

    }
}
