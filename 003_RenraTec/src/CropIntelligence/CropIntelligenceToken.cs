/*
 * Holds an access and refresh token pair, each set to the literal text "Blank" until it is
 * assigned.
 */
namespace RenraTec.CropIntelligence
{
    public class CropIntelligenceToken
    {
        public string Access { get; set; } = "Blank";
        public string Refresh { get; set; } = "Blank";
    }
}
