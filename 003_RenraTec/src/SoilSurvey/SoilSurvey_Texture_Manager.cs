/*
 * Classifies a soil texture from sand, clay and silt percentages by testing regions of the texture
 * triangle in a fixed order. The first region that matches wins, and "Unknown" is returned when
 * none does. The eight-argument overload first gets that class. For Sand, Loamy Sand and Sandy
 * Loam only, it then uses the five sand-fraction percentages to fill DetailedTexture; every other
 * class keeps an empty DetailedTexture. The three refinement helpers also test in order and return
 * "" when no branch matches.
 */
using System;

namespace RenraTec.SoilSurvey
{
	public class SoilTextureTriangle
	{
		public static SoilTexture GetTexture( Double sand, Double clay, Double silt )
		{
			String txt = "Unknown";
			// Only silt and clay decide the first two classes. For example, sand 90, clay 3, silt
			// 7 gives 7 + 4.5 = 11.5, which is below 15, so Sand.
			if ( silt + 1.5 * clay < 15 )
			{
				txt = "Sand";
			}
			else if ( silt + 1.5 * clay >= 15 && silt + 2 * clay < 30 )
			{
				// For example, sand 80, clay 5, silt 15: 15 + 7.5 = 22.5 is at least 15, and 15 +
				// 10 = 25 is under 30, so Loamy Sand.
				txt = "Loamy Sand";
			}
			else if ( (clay >= 7 && clay < 20 && sand > 52 && (silt + 2 * clay) >= 30) ||
					 (clay < 7 && silt < 50 && (silt + 2 * clay) >= 30 ) )
			{
				// For example, sand 65, clay 10, silt 25: silt plus twice clay is 45, clay lies in
				// 7 to 20 and sand exceeds 52, so Sandy Loam.
				txt = "Sandy Loam";
			}
			else if ( (clay >= 7 && clay < 27) && silt >= 28 && silt < 50 && sand <= 52 )
			{
				// For example, sand 40, clay 20, silt 40 fails the Sandy Loam test because sand is
				// not above 52, so it lands here as Loam.
				txt = "Loam";
			}
			else if ( (silt >= 50 && (clay >= 12 && clay < 27)) ||
					 (silt >= 50 && silt < 80 && clay < 12) )
			{
				txt = "Silt Loam";
			}
			else if ( silt >= 80 && clay < 12 )
			{
				txt = "Silt";
			}
			else if ( clay >= 20 && clay < 35 && silt < 28 && sand > 45 )
			{
				// For example, sand 60, clay 25, silt 15 has too little silt for Loam, so it
				// reaches this test and is Sandy Clay Loam.
				txt = "Sandy Clay Loam";
			}
			else if ( clay >= 27 && clay < 40 && sand > 20 && sand <= 45 )
			{
				txt = "Clay Loam";
			}
			else if ( clay >= 27 && clay < 40 && sand <= 20 )
			{
				txt = "Silty Clay Loam";
			}
			else if ( clay >= 35 && sand > 45 )
			{
				txt = "Sandy Clay";
			}
			else if ( clay >= 40 && silt >= 40 )
			{
				txt = "Silty Clay";
			}
			else if ( clay >= 40 && sand <= 45 && silt < 40 )
			{
				txt = "Clay";
			}


			return new SoilTexture() { Texture = txt, DetailedTexture = "" };
		}

		public static SoilTexture GetTexture( Double sand, Double clay, Double silt,
			Double veryCoarseSand, Double coarseSand, Double mediumSand, Double fineSand, Double veryFineSand )
		{
			SoilTexture retVal = GetTexture( sand, clay, silt );
			// Texture is matched by exact string, so these names must stay in step with the ones
			// set in the three-argument GetTexture.
			if ( retVal.Texture == "Sand" )
			{
				retVal.DetailedTexture = GetSandTexture( veryCoarseSand, coarseSand, mediumSand, fineSand, veryFineSand );
			}
			else if ( retVal.Texture == "Loamy Sand" )
			{
				retVal.DetailedTexture = GetLoamSandTexture( veryCoarseSand, coarseSand, mediumSand, fineSand, veryFineSand );
			}
			else if ( retVal.Texture == "Sandy Loam" )
			{
				retVal.DetailedTexture = GetSandyLoamTexture( veryCoarseSand, coarseSand, mediumSand, fineSand, veryFineSand );
			}

			return retVal;
		}

		/// <summary>
		/// For example, very coarse 10, coarse 20, medium 30, fine 30, very fine 10: very coarse
		/// plus coarse is 30, at least 25, and no other fraction reaches 50, so Coarse Sand.
		/// </summary>
		private static String GetSandTexture( Double veryCoarseSand, Double coarseSand, Double mediumSand, Double fineSand, Double veryFineSand )
		{
			if ( veryCoarseSand + coarseSand >= 25 &&
				mediumSand < 50 &&
				fineSand < 50 &&
				veryFineSand < 50 )
			{
				return "Coarse Sand";
			}
			else if ( veryCoarseSand + coarseSand + mediumSand >= 25 &&
				veryCoarseSand + coarseSand < 25 &&
				fineSand < 50 &&
				veryFineSand < 50 )
			{
				return "Sand";
			}
			else if ( veryCoarseSand + coarseSand >= 25 && mediumSand >= 50 )
			{
				return "Sand";
			}
			else if ( fineSand >= 50 && fineSand > veryFineSand )
			{
				return "Fine Sand";
			}
			else if ( veryCoarseSand + coarseSand + mediumSand < 25 && veryFineSand < 50 )
			{
				return "Fine Sand";
			}
			else if ( veryFineSand >= 50 )
			{
				return "Very Fine Sand";
			}
			return "";
		}

		private static String GetLoamSandTexture( Double veryCoarseSand, Double coarseSand, Double mediumSand, Double fineSand, Double veryFineSand )
		{
			if ( veryCoarseSand + coarseSand >= 25 &&
				mediumSand < 50 &&
				fineSand < 50 &&
				veryFineSand < 50 )
			{
				return "Loamy Coarse Sand";
			}
			else if ( veryCoarseSand + coarseSand + mediumSand >= 25 &&
				veryCoarseSand + coarseSand < 25 &&
				fineSand < 50 &&
				veryFineSand < 50 )
			{
				return "Loamy Sand";
			}
			else if ( veryCoarseSand + coarseSand >= 25 && mediumSand >= 50 )
			{
				return "Loamy Sand";
			}
			else if ( fineSand >= 50 )
			{
				// Unlike the matching branch in GetSandTexture, this one does not compare fine
				// with very fine sand. So fine 50 and very fine 50 give Loamy Fine Sand here,
				// where GetSandTexture gives Very Fine Sand.
				return "Loamy Fine Sand";
			}
			else if ( veryCoarseSand + coarseSand + mediumSand < 25 && veryFineSand < 50 )
			{
				return "Loamy Fine Sand";
			}
			else if ( veryFineSand >= 50 )
			{
				return "Loamy Very Fine Sand";
			}
			return "";
		}

		private static String GetSandyLoamTexture( Double veryCoarseSand, Double coarseSand, Double mediumSand, Double fineSand, Double veryFineSand )
		{
			if ( veryCoarseSand + coarseSand >= 25 &&
				mediumSand < 50 &&
				fineSand < 50 &&
				veryFineSand < 50 )
			{
				return "Coarse Sandy Loam";
			}
			else if ( veryCoarseSand + coarseSand + mediumSand >= 30 &&
					  veryFineSand >= 30 &&
					  veryFineSand < 50 )
			{
				return "Coarse Sandy Loam";
			}
			else if ( veryCoarseSand + coarseSand + mediumSand >= 30 &&
					  veryCoarseSand + coarseSand < 25 &&
					  fineSand < 30 &&
					  veryFineSand < 30 )
			{
				return "Sandy Loam";
			}
			else if ( veryCoarseSand + coarseSand + mediumSand <= 15 &&
					  fineSand  < 30 &&
					  veryFineSand < 30 &&
					  fineSand + veryFineSand < 40 )
			{
				return "Sandy Loam";
			}
			else if ( veryCoarseSand + coarseSand >= 25 && mediumSand >= 50 )
			{
				return "Sandy Loam";
			}
			else if ( fineSand >= 30 && veryFineSand < 30 && veryCoarseSand + coarseSand < 25 )
			{
				// For example, very coarse 5, coarse 10, medium 20, fine 40, very fine 10: the
				// coarser sands total 35, which clears 30, but fine sand is not under 30, so the
				// earlier branches miss and this one gives Fine Sandy Loam.
				return "Fine Sandy Loam";
			}
			else if ( veryCoarseSand + coarseSand + mediumSand >= 15 && veryCoarseSand + coarseSand + mediumSand < 30 && veryCoarseSand + coarseSand < 25 )
			{
				return "Fine Sandy Loam";
			}
			else if ( fineSand + veryFineSand >= 40 && fineSand >= veryFineSand && veryCoarseSand + coarseSand + mediumSand <= 15 )
			{
				return "Fine Sandy Loam";
			}
			else if ( veryCoarseSand + coarseSand >= 25 && fineSand >= 50 )
			{
				return "Fine Sandy Loam";
			}
			else if ( veryFineSand >= 30 && veryCoarseSand + coarseSand + mediumSand < 15 && veryFineSand > fineSand )
			{
				return "Very Fine Sandy Loam";
			}
			else if ( fineSand + veryFineSand >= 40 && veryFineSand > fineSand && veryCoarseSand + coarseSand + mediumSand < 15 )
			{
				return "Very Fine Sandy Loam";
			}
			else if ( veryCoarseSand + coarseSand >= 25 && veryFineSand >= 50 )
			{
				return "Very Fine Sandy Loam";
			}
			else if ( veryCoarseSand + coarseSand + mediumSand >= 30 && veryFineSand >= 50 )
			{
				return "Very Fine Sandy Loam";
			}
			return "";
		}
	}

	public class SoilTexture
	{
		public String Texture = "";
		public String DetailedTexture = "";
	}
}
