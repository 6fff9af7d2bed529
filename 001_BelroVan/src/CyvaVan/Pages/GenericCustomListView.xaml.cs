/*
 * Enums for drag behavior: which axes a drag allows, and whether it uses touch or long press.
 */
namespace CyvaVan.Pages
{
    public enum DragDirectionType { All, Vertical, Horizontal }

    public enum DragMode { Touch, LongPress }
}
