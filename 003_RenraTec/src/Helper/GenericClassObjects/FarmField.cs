/*
 * Plain holder for a farm's location and source details; every field is a string that starts empty
 * rather than null.
 */
namespace RenraTec.Helper.GenericClassObjects
{
    public class FarmField
    {

        public FarmField()
        {
        }

        public string Farm = string.Empty;
        public string Field = string.Empty;
        public string Country = string.Empty;
        public string State = string.Empty;
        public string Source = string.Empty;
        public string Swatbox = string.Empty;
    }

  
}
