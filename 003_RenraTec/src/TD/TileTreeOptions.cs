/*
 * Empty options base that tile tree nodes pass to Quad.Initialize.
 */
using Urho;
using Urho.Resources;


namespace RenraTec.TD
{
	public class TileTreeOptions
	{
		public TileTreeOptions () {}

	}
}
