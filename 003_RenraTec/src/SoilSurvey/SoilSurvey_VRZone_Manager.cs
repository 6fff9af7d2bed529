/*
 * Maps a soil order name and a subgroup to a zone string such as "3-6" or "9,10". Chernozemic and
 * Regosolic results depend on the subgroup, five other orders always give "9,10", and any other
 * order gives "".
 */
using System;

namespace RenraTec.SoilSurvey
{
	public static class SoilSurvey_VRZone_Manager
	{
		public static String VRZoneFromSoilOrderAndSubGroup( String order, String subGroup )
		{
			switch (order)
			{
				case "Chernozemic":
					return VRZoneForChernozem( subGroup );
				case "Regosolic":
					return VRZoneForRegosol( subGroup );
				case "Vertisolic":
				case "Solonetzic":
				case "Gleysolic":
				case "Organic":
				case "Luvisolic":
					return "9,10";
				default:
					return "";
			}
		}

		private static String VRZoneForChernozem( String subGroup )
		{
			var components = subGroup.Split( new Char[] { ' ' } );
			// The first known word decides, so "Gleyed Orthic" gives "9,10" and "Orthic Dark
			// Brown" gives "3-6".
			foreach (String contributor in components)
			{
				switch( contributor )
				{
					case "Orthic":
						return "3-6";
					case "Rego":
						return "1,2";
					case "Calcareous":
						return "1-3,9,10";
					case "Eluviated":
						return "7-10";
					case "Solonetzic":
					case "Vertic":
					case "Gleyed":
						return "9,10";
				}
			}
			return "";
		}

		private static String VRZoneForRegosol( String subGroup )
		{
			// Regosols need the whole subgroup to match exactly, unlike the word-by-word scan for
			// Chernozems.
			switch ( subGroup )
			{
				case "Orthic":
					return "1-8";
				case "Cumulic":
					return "3-8";
				case "Gleyed":
				case "Gleyed Cumulic":
					return "9,10";
				default:
					return "";
			}
		}
	}
}
