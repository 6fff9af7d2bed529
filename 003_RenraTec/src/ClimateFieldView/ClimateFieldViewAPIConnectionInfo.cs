using System;
namespace RenraTec.ClimateFieldView
{
    public class ClimateFieldViewAPIConnectionInfo
    {

        #region Variables 
        public readonly string cfvProtocol = "https://";
        public readonly string welteToProtocol = "https://";

        private string cfvServer = "";
        private string applicationKey = "";
        private string applicationSecret = "";
        private string contributionDefinitionForUploads = "";

        private string welteToAPIServer = "";

        #endregion



        #region Setters and Getters 

        public string CFVServer
        {
            get
            {
                return cfvServer;
            }
        }

        public string CFVServerBasePath
        {
            get
            {
                return cfvProtocol + CFVServer;
            }
        }

        /// <summary>
        /// Always returns the fixed sandbox host and ignores cfvServer.
        /// </summary>
        public string CFVServerBasePathSandbox
        {
            get
            {
                return cfvProtocol + "sandboxapi.deere.com";
            }
        }

        public string ApplicationKey
        {
            get
            {
                return applicationKey;
            }
        }

        public string ApplicationSecret
        {
            get
            {
                return applicationSecret;
            }
        }

        public string ContributionDefinitionForUploads
        {
            get
            {
                return contributionDefinitionForUploads;
            }
        }

        public string WelteToAPIServer
        {
            get
            {
                return welteToAPIServer;
            }
        }

        public string WelteToAPIServerPath
        {
            get
            {
                return "https://" + welteToAPIServer;
            }
        }

        #endregion

        /// <summary>
        /// Only the three arguments come from the caller; applicationKey and
        /// contributionDefinitionForUploads are fixed constants. No argument is checked, so a null
        /// welteToAPIServer makes CallbackUrlBase throw when it calls ToLower.
        /// </summary>
        public ClimateFieldViewAPIConnectionInfo(
            string welteToAPIServer,
            string cfvServer,
            string applicationSecret)
        {
            this.welteToAPIServer = welteToAPIServer;
            this.cfvServer = cfvServer;
            this.applicationKey = "YOUR_CLIMATE_API_KEY";
            this.applicationSecret = applicationSecret;
            this.contributionDefinitionForUploads = "YOUR_CONTRIBUTION_DEFINITION_ID";
        }

        public string CallbackUrlBase
        {
            get
            {
                var v = welteToAPIServer.ToLower().Contains("localhost") ? "api" : "api1";

                return welteToProtocol + welteToAPIServer + "/"+ v + "/ClimateFieldView/cfvpost/?cof=";
            }
        }

    }
}
