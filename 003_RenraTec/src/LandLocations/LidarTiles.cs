/*
 * Declares a class with no members beyond an empty constructor.
 */
namespace RenraTec.LandLocations
{
	public class LidarTiles
	{
		public LidarTiles()
		{
		}
	}
}
