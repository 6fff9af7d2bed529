/*
 * Carries an Urho resource cache, context and technique to each quad's Initialize, which receives
 * them typed as the empty TileTreeOptions base.
 */
using Urho;
using Urho.Resources;


namespace RenraTec.TD
{
    public class TileTreeUrhoOptions : TileTreeOptions
    {
        public TileTreeUrhoOptions(ResourceCache resourceCache,Context context,Technique technique)
        {                      
            ResourceCache = resourceCache;
            Context = context;
            Technique = technique;
        }
        public ResourceCache ResourceCache { get; set; }
        public Context Context { get; set; }
        public Technique Technique { get; set; }
    }
}
