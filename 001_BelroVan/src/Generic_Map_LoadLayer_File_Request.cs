/*
 * Abstract base for file-based layer requests; it adds nothing to its parent.
 */
namespace BelroVan
{
    public abstract class Generic_Map_LoadLayer_File_Request : Generic_Map_LoadLayer_Request
    {
        protected Generic_Map_LoadLayer_File_Request() { }
    }
}
