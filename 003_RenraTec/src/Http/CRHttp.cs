/*
 * Exposes HttpUtility.UrlEncode through ICRHttp for URL-encoding text.
 */
using System.Web;

namespace RenraTec.Http
{
	public class CRHttp: ICRHttp
	{
		public CRHttp()
		{

		}

		public string UrlEncode(string str)
		{
			return HttpUtility.UrlEncode(str);
		}
	}
}
