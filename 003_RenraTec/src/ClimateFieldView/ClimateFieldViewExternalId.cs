/*
 * Plain settable holder for a provider, a source category and a key.
 */
namespace RenraTec.ClimateFieldView
{
    public class ClimateFieldViewExternalId
    {
        public string Provider { get; set; }
        public string SourceCategory { get; set; }
        public string Key { get; set; }
    }
}
