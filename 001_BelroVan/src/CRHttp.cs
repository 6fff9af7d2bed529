/*
 * Provides URL encoding for ICRHttp by delegating to System.Web.HttpUtility.UrlEncode.
 */
using RenraTec.Http;

namespace BelroVan
{
    public class CRHttp : ICRHttp
    {
        public string UrlEncode(string str)
        {
            return System.Web.HttpUtility.UrlEncode(str);
        }
    }
}
