/*
 * Abstract base for layer load requests, carrying only an Editable flag.
 */
namespace BelroVan
{
    public abstract class Generic_Map_LoadLayer_Request
    {
        public bool Editable;

        protected Generic_Map_LoadLayer_Request() { }
    }
}
