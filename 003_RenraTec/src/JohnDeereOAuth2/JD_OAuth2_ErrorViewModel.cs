/*
 * Backs an error page; ShowRequestId is true only when RequestId is neither null nor empty.
 */
namespace RenraTec.JohnDeereOAuth2
{
	public class JD_OAuth2_ErrorViewModel
	{
		public string RequestId { get; set; }

		public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);

		public JD_OAuth2_ErrorViewModel()
		{
		}
	}
}
