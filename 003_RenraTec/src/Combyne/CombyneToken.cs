/*
 * Holds an access and refresh token pair; a new instance starts with both set to "Blank".
 */
namespace RenraTec.Combyne
{
    public class CombyneToken
    {
        public CombyneToken()
        {
            Access = "Blank";
            Refresh = "Blank";
        }

        public string Access { get; set; }

        public string Refresh { get; set; }
    }
}
