/*
 * Tests whether a point lies inside a polygon by ray crossing. Each edge, from the previous vertex
 * a to the current vertex b, toggles the result when it crosses a horizontal ray running right
 * from the test point. Fewer than three vertices always gives false.
 */
namespace RenraTec.GIS
{
	public static class CRPointD_Manager
	{
		public static bool IsInPolygon(CRPointD[] vertices, CRPointD testPoint)
		{
			int Count = vertices.Length;
			if (Count < 3) return false;

			bool result = false;
			CRPointD a = vertices[Count - 1];

			for (int i = 0; i < Count; i++)
			{
				CRPointD b = vertices[i];

				if (IsBetween(testPoint.Y, a.Y, b.Y))
				{
					// Finds the edge's X at the test point's Y; the edge toggles the result if
					// that X is at or right of the point.
					if ((testPoint.Y - a.Y) / ((double)b.Y - a.Y) * ((double)b.X - a.X) + a.X >= testPoint.X)
						result = !result;
				}
				else
				{
					// When the test Y equals an endpoint, the edge counts only if that endpoint is
					// right of the point and the other end has a greater Y.
					if (testPoint.Y == a.Y && testPoint.X < a.X &&
						b.Y > testPoint.Y)
						result = !result;

					if (testPoint.Y == b.Y && testPoint.X < b.X &&
						a.Y > testPoint.Y)
						result = !result;
				}

				a = b;
			}

			return result;
		}


		/// <summary>
		/// True only when x lies strictly between a and b in either order. x=5, a=2, b=8 gives
		/// 3·(-3)=-9, so true. An x equal to either end gives 0, so false.
		/// </summary>
		private static bool IsBetween(double x, double a, double b)
		{
			return ((x - a) * (x - b) < 0);
		}
	}

}
