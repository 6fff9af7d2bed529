/*
 * Holds the fields of an OAuth 2.0 token response and prints the whole object as JSON through
 * Newtonsoft.Json.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;

namespace RenraTec.JohnDeereOAuth2
{
	public class JD_OAuth2_Token
	{
		public string AccessToken { get; set; }
		public string TokenType { get; set; }
		public int ExpiresInThisManySeconds { get; set; }
		public string RefreshToken { get; set; }
		public string WellKnown { get; set; }

		public JD_OAuth2_Token():base()
		{
			this.AccessToken = String.Empty;
			this.TokenType = String.Empty;
			// -1 marks an expiry that has not been set yet.
			this.ExpiresInThisManySeconds = -1;
			this.RefreshToken = String.Empty;
			this.WellKnown = String.Empty;
		}

		public override string ToString()
		{
			// Serializes every public property, AccessToken and RefreshToken included, so the text
			// carries the raw token values.
			return JsonConvert.SerializeObject(this);
		}
	}
}
