/*
 * Holds an access string and a refresh string, both starting as "Blank" instead of null.
 */
namespace RenraTec.ClimateFieldView
{
    public class ClimateFieldViewToken
    {
        public string Access { get; set; }
        public string Refresh { get; set; }

        public ClimateFieldViewToken()
        {
            Access = "Blank";
            Refresh = "Blank";
        }
    }
}
