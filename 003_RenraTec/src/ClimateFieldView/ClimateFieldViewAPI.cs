/*
 * Exchanges an OAuth authorization code for a token pair. The redirect URI is built from the
 * connection info's callback base with the company-or-farm ID appended. The work is passed to
 * ClimateFieldViewAuthorizationClient.Authorize, using that class's fixed ClientId and the secret
 * stored here, and the two strings that come back are wrapped in a ClimateFieldViewToken.
 */
using System;
using System.Threading.Tasks;
using NLog;

namespace RenraTec.ClimateFieldView
{
    public class ClimateFieldViewAPI
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public ClimateFieldViewAPIConnectionInfo cfvAPIConnectionInfo;

        public string ClientSecret { get; set; }


        public ClimateFieldViewAPI(
            ClimateFieldViewAPIConnectionInfo cfvAPIConnectionInfo,
            string clientSecret)
        {
            this.cfvAPIConnectionInfo = cfvAPIConnectionInfo;
            this.ClientSecret = clientSecret;
        }



        public async Task<ClimateFieldViewToken> ExchangeRequestTokenForAccessTokenAsync(string code, string cof)
        {
            //Use cof (Company or Farm ID) as the query state and final URL when it comes back
            string redirectURI = cfvAPIConnectionInfo.CallbackUrlBase + cof;
            // Guid.Parse throws a FormatException when cof is not a GUID, and this happens before
            // any HTTP request is sent.
            Guid companyOrFarmID = Guid.Parse(cof);

            // The user object from the token response is thrown away; only the access and refresh
            // tokens are kept.
            var (accessToken, refreshToken, _) = await ClimateFieldViewAuthorizationClient.Authorize(ClimateFieldViewAuthorizationClient.ClientId, ClientSecret, code, redirectURI, companyOrFarmID);
            
            var token = new ClimateFieldViewToken()
            {
                Access = accessToken,
                Refresh = refreshToken
            };

            return token;
        }

        public enum ActivityType
        {
            Applying,
            Planting,
            Harvesting,
        }
    }
}
