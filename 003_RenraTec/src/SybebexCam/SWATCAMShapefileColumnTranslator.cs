/*
 * Converts weed and crop column names between their display form and the short names stored in
 * shapefiles, with one method for each direction. Both methods match exact, case-sensitive strings
 * and throw on any name that has no mapping.
 */
using System;

namespace RenraTec.SybebexCam
{
    public class SWATCAMShapefileColumnTranslator
	{
		public static string translateVisibleColumnName(string colName)
		{
			// Checks run top to bottom and the first match wins, so "Broadleaf Weeds" gives
			// "BroadLeafW".
			if (colName == "Broadleaf Weeds") return "BroadLeafW";
			if (colName == "Kochia Weeds") return "Kochia_LAI";
			if (colName == "Grassy Weeds") return "GrassyW_LAI";
			if (colName == "Future Weeds") return "FutureW_LAI";
			if (colName == "Crop") return "Crop";
			if (colName == "Narrowleaf Weeds") return "NarrowLeaf";
			if (colName == "Kochia") return "Kochia";
			if (colName == "All Weeds") return "All_Weeds";
			if (colName == "All Plants") return "All_Plants";
			if (colName == "Crop2") return "Crop2";
			if (colName == "Vegetation") return "Vegetation";
			if (colName == "Canola") return "Canola";
			if (colName == "Canola2") return "Canola2";
			if (colName == "Broadleaf Weeds") return "BroadLeaf";

			// The message includes the unmatched name. A null input also ends here, since null
			// equals none of the literals.
			throw new Exception("Error dNZiqo5cZWB9oA2t79Fy: New visible column name of '" + colName + "' present, but a translation for this is not in place, it needs to be added.");
		}

		public static string translateRealColumnName(string colName)
		{
			// Several real names share one display name: Crop_LAI and Crop both give "Crop", and
			// BroadLeafW and BroadLeaf both give "Broadleaf Weeds". Translating back yields Crop
			// and BroadLeafW, so a round trip starting from Crop_LAI or BroadLeaf does not return
			// the starting name.
			if (colName == "Kochia_LAI") return "Kochia Weeds";
			if (colName == "GrassyW_LAI") return "Grassy Weeds";
			if (colName == "FutureW_LAI") return "Future Weeds";
			if (colName == "Crop_LAI") return "Crop";
			if (colName == "Crop") return "Crop";
			if (colName == "NarrowLeaf") return "Narrowleaf Weeds";
			if (colName == "Kochia") return "Kochia";
			if (colName == "All_Weeds") return "All Weeds";
			if (colName == "All_Plants") return "All Plants";
			if (colName == "Crop2") return "Crop2";
			if (colName == "Vegetation") return "Vegetation";
			if (colName == "Canola") return "Canola";
			if (colName == "Canola2") return "Canola2";
			if (colName == "BroadLeafW") return "Broadleaf Weeds";
			if (colName == "BroadLeaf") return "Broadleaf Weeds";

			throw new Exception("Error M6PF6r8JBl3WR4jHoP2Y: New real column name of " + colName + " present, but a translation for this is not in place, it needs to be added.");
		}
	}
}
