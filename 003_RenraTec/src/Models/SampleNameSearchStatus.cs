/*
 * Reports a sample name search result as Found, a duplicate name or not found, numbered 0 to 2.
 */
namespace RenraTec.Models
{
    public enum SampleNameSearchStatus
    {
        Found                               = 0,
        DuplicateSampleName                 = 1,
        NotFound                            = 2
    }
}
