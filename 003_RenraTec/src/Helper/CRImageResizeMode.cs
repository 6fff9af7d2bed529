/*
 * Two resize modes; Normal is 0 and so is the default value.
 */
namespace RenraTec.Helper
{
    public enum CRImageResizeMode
    {
        Normal,
        CenterZoomAndFill
    }
}
