/*
 * Lists four page sizes; Letter is zero, so default yields Letter.
 */
namespace RenraTec.Reports
{
    public enum XSLFO_PageSize
    {
        Letter = 0,     // default
        Legal = 1,
        Tabloid = 2,
        A4 = 3
    }
}
