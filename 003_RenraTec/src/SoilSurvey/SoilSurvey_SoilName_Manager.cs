/*
 * Expands a dotted abbreviation at the end of a soil name into words. The last space-separated
 * token is used when it splits on "." into exactly two parts: the first is a subgroup prefix and
 * the second a great-group code. Each part is looked up in its own table, and the token is
 * replaced by the two names joined with a space. If the tail has any other form, or either lookup
 * finds nothing, the name is returned unchanged. For example, "Foo O.BC" becomes "Foo Orthic Brown
 * Chernozem".
 */
using System;
using System.Linq;

namespace RenraTec.SoilSurvey
{
	public static class SoilSurvey_SoilName_Manager
	{
		public static String ReplaceSoilNameAbbreviations( String soilName )
		{
			String retVal = soilName;
			String process = GetSoilNameAbbreviation( soilName );
			if ( process != "" )
			{
				String replace = ProcessSoilNameAbbreviation( process );
				if ( replace != "" )
				{
					// String.Replace changes every occurrence of the token in the name, not only
					// the one at the end.
					retVal = retVal.Replace( process, replace );
				}
			}
			return retVal;
		}

		private static String GetSoilNameAbbreviation( String soilName )
		{
			String retVal = "";
			// Split always returns at least one element, so a tail exists; a trailing space makes
			// the tail empty, and the result is then "".
			var components = soilName.Split( new Char[] { ' ' } );
			if ( components.Length > 0 )
			{
				String tail = components[ components.Length - 1 ];
				if ( tail.Contains( "." ) )
				{
					var subComponents = tail.Split( new Char[] { '.' } );
					// "O.BC." splits into three parts and is rejected, while "O." splits into two
					// parts and passes here but then fails the lookup.
					if ( subComponents.Length == 2 )
					{
						retVal = tail;
					}
				}
			}
			return retVal;
		}

		private static String ProcessSoilNameAbbreviation( String soilNameAbbreviation )
		{
			String retVal = "";
			var components = soilNameAbbreviation.Split( new Char[] { '.' } );
				if ( components.Length == 2 )
				{
					// The part before the dot uses the prefix table and the part after it uses the
					// great-group table, so "GL" reads as Gleyed in front of the dot and as Gray
					// Luvisol after it.
					String ls = LookupLSGroup( components[ 0 ] );
					String lg = LookupLGGroup( components[ 1 ] );
					if ( ls != "" && lg != "" )
					{
						retVal = String.Format( "{0} {1}", ls, lg );
					}
				}
			return retVal;
		}

		/// <summary>
		/// Matching is exact and case-sensitive, and unknown codes give "".
		/// </summary>
		private static String LookupLGGroup( String lg )
		{
			switch ( lg )
			{
				case "BC":
					return "Brown Chernozem";
				case "BLC":
					return "Black Chernozem";
				case "DBC":
					return "Dark Brown Chernozem";
				case "DGC":
					return "Dark Gray Chernozem";
				case "EB":
					return "Eutric Brunisol";
				case "F":
					return "Fibrisol";
				case "G":
					return "Gleysol";
				case "GL":
					return "Gray Luvisol";
				case "H":
					return "Humisol";
				case "HG":
					return "Humic Gleysol";
				case "HR":
					return "Humic Regosol";
				case "LG":
					return "Luvic Gleysol";
				case "M":
					return "Mesisol";
				case "R":
					return "Regosol";
				case "SO":
					return "Solod";
				case "SS":
					return "Solodized Solonetz";
				case "SZ":
					return "Solonetz";
				case "V":
					return "Vertisol";
				case "GBL":
					return "Gray Brown Luvisol";
				case "FO":
					return "Folisol";
			}
			return "";
		}

		private static String LookupLSGroup( String lg )
		{
			switch ( lg )
			{
				case "B":
					return "Brown";
				case "BL":
					return "Black";
				case "BR":
					return "Brunisolic";
				case "CA":
					return "Calcareous";
				case "CU":
					return "Cumulic";
				case "D":
					return "Dark";
				case "DB":
					return "Dark Brown";
				case "DG":
					return "Dark Gray";
				case "E":
					return "Eluviated";
				case "FI":
					return "Fibric";
				case "G":
					return "Gray";
				case "GL":
					return "Gleyed";
				case "GLB":
					return "Gleyed Brown";
				case "GLBL":
					return "Gleyed Black";
				case "GLC":
					return "Gleysolic";
				case "GLCA":
					return "Gleyed Calcareous";
				case "GLCU":
					return "Gleyed Cumulic";
				case "GLD":
					return "Gleyed"; 
				case "GLDB":
					return "Gleyed Dark Brown";
				case "GLDG":
					return "Gleyed Dark Gray";
				case "GLE":
					return "Gleyed Eluviated";
				case "GLR":
					return "Gleyed Rego";
				case "GLSZ":
					return "Gleyed Solonetzic";
				case "HU":
					return "Humic";
				case "HY":
					return "Hydric";
				case "LM":
					return "Limnic";
				case "ME":
					return "Mesic";
				case "O":
					return "Orthic";
				case "R":
					return "Rego";
				case "SZ":
					return "Solonetzic";
				case "T":
					return "Terric";
				case "TFI":
					return "Terric Fibric";
				case "TY":
					return "Typic";
			}
			return "";
		}
	}
}
