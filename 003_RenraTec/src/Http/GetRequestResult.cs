/*
 * Holds a GET call's untyped result, plus two flags and a message that describe whether and how
 * the call failed.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace RenraTec.Http
{
	public class GetRequestResult
	{
		public object Result;
		public bool Errors = false;
		public bool CouldNotConnect = false;
		public string ErrorMessage = "";

		public GetRequestResult()
		{

		}
	}
}
