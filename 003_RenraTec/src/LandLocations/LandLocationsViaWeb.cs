/*
 * Looks up geographic data through synchronous HTTP calls to one fixed server. Each query method
 * builds a path and a query string, fetches the reply text with HttpGet, and deserializes it with
 * Json.NET into a nested result class that carries Success and ErrorMessage. Point queries send a
 * latitude and a longitude; the others send a land-location string or a bounding box. Every call
 * blocks until the whole reply is read. Network and JSON errors are not caught here, so they reach
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using Newtonsoft.Json;

namespace RenraTec.LandLocations
{
	public class LandLocationsViaWeb
	{
		// The server expects WGS84 coords that are decimal degrees (57.22)


		public static readonly string serverToUse = "https://geo-lookup-test.example";


		/// <summary>
		/// Its lasting effect is raising ServicePointManager.DefaultConnectionLimit, a process-wide
		/// setting that covers service points created after the call, not only those of this class.
		/// </summary>
		public void Version()
		{
			var assembly = Assembly.GetExecutingAssembly();
			FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
			System.Net.ServicePointManager.DefaultConnectionLimit = 100;	// Added for performance. Makes a BIG difference
		}


		/// <summary>
		/// Prints a status line and returns without making any lookup.
		/// </summary>
		static void Main ( string[] args )
		{

			Console.WriteLine ( "Getting LandLocationsViaWeb Data..." );

		}


		public LandLocationsViaWeb()
		{
		}

		public class JSONLandLocationsCountry
		{
			public bool Success { get; set; }
			public string LandLocationsCountry { get; set; }
			public string ErrorMessage { get; set; }
		}

		public class JSONLandLocationsState
		{
			public bool Success { get; set; }
			public string LandLocationsState { get; set; }
			public string ErrorMessage { get; set; }
		}

		public class JSONLandLocationsTownship
		{
			public bool Success { get; set; }
			public string Township { get; set; }
			public string ErrorMessage { get; set; }
		}

		public class JSONLandLocationsFieldWKT
		{
			public bool Success { get; set; }
			public string LandLocationsFieldWKT { get; set; }	// if the result is more than 1 row, this will be ""
			public string ErrorMessage { get; set; }
		}

		public class JSONLandLocationsFieldWKB
		{
			public bool Success { get; set; }
			public string LandLocationsFieldWKB { get; set; }   // if the result is more than 1 row, this will be ""
			public string ErrorMessage { get; set; }
		}

		/// <summary>
		/// Reads the whole reply body as text through WebClient.OpenRead. An HTTP error status
		/// makes WebClient throw a WebException before any text is read.
		/// </summary>
		public string HttpGet ( string URI )
		{
			WebClient webClient = new WebClient ();
			Stream inputStream = webClient.OpenRead ( URI );
			StreamReader stream = new StreamReader ( inputStream );

			string data = stream.ReadToEnd ();

			inputStream.Close();
			stream.Close();
			webClient.Dispose();

			return data;
		}

		public JSONLandLocationsCountry WhatCountryAmIIn ( double latitude, double longitude )
		{
			// Each point method sends the two values as Lat and Lon query parameters using default
			// double formatting; the five point lookups differ only in their endpoint path and
			// result type.
			string command = "/api/country" + "?Lat=" + latitude.ToString() + "&Lon=" + longitude.ToString();
			string url = serverToUse + command;
			return JsonConvert.DeserializeObject<JSONLandLocationsCountry>(HttpGet (url));
		}

		public JSONLandLocationsState WhatStateAmIIn ( double latitude, double longitude )
		{
			string command = "/api/state" + "?Lat=" + latitude.ToString() + "&Lon=" + longitude.ToString();
			string url = serverToUse + command;
			return JsonConvert.DeserializeObject<JSONLandLocationsState> ( HttpGet ( url ) );
		}

		public JSONLandLocationsTownship WhatTownshipAmIIn ( double latitude, double longitude )
		{
			string command = "/api/Township" + "?Lat=" + latitude.ToString() + "&Lon=" + longitude.ToString();
			string url = serverToUse + command;
			return JsonConvert.DeserializeObject<JSONLandLocationsTownship> ( HttpGet ( url ) );
		}

		public JSONLandLocationsFieldWKT WhatWKTFieldAmIIn ( double latitude, double longitude )
		{
			string command = "/api/FieldWKT" + "?Lat=" + latitude.ToString() + "&Lon=" + longitude.ToString();
			string url = serverToUse + command;
			return JsonConvert.DeserializeObject<JSONLandLocationsFieldWKT> ( HttpGet ( url ) );
		}

		public JSONLandLocationsFieldWKB WhatWKBFieldAmIIn ( double latitude, double longitude )
		{
			string command = "/api/FieldWKB" + "?Lat=" + latitude.ToString() + "&Lon=" + longitude.ToString();
			string url = serverToUse + command;
			return JsonConvert.DeserializeObject<JSONLandLocationsFieldWKB> ( HttpGet ( url ) );
		}

		/// <summary>
		/// LandLocationString is URL-encoded so that spaces and reserved characters such as &amp;
		/// cannot split the query; Country and MaxRows are appended as given.
		/// </summary>
		public JSONFieldDetailsFromLandLocationString GetFieldDetailsFromLandLocationString ( string Country, string LandLocationString, int MaxRows )
		{
			string command = "/api/GetFieldDetailsFromLandLocationString" + "?Country=" + Country + "&LandLocationString=" + System.Web.HttpUtility.UrlEncode(LandLocationString) + "&MaxRows=" + MaxRows.ToString();
			string url = serverToUse + command;
			return JsonConvert.DeserializeObject<JSONFieldDetailsFromLandLocationString> ( HttpGet ( url ) );
		}

		/// <summary>
		/// The constructor defaults mean that a reply with no results key gives an empty list
		/// rather than null, and a missing Success reads as false.
		/// </summary>
		public class JSONFieldDetailsFromLandLocationString
		{
			public bool Success { get; set; }
			public List<JSONFieldDetailsFromLandLocationStringField> results { get; set; }
			public string ErrorMessage { get; set; }

			public JSONFieldDetailsFromLandLocationString()
			{
				Success = false;
				results = new List<JSONFieldDetailsFromLandLocationStringField>();
				ErrorMessage = null;
			}
		}
		public class JSONFieldDetailsFromLandLocationStringField
		{
			public string Country { get; set; }
			public string State { get; set; }
			public string LegalDescription { get; set; }
			public string Centerpoint_Latitude { get; set; }
			public string Centerpoint_Longitude { get; set; }
			public string Shape { get; set; }
		}

		/// <summary>
		/// Sends the two corners of a latitude/longitude box. The corners are not reordered, so
		/// callers must pass them as bottom-left and top-right.
		/// </summary>
		public JSONLegalLandLocationsAndShapes LegalLandLocationsAndShapes ( double bottomLeftlatitude, double bottomLeftlongitude, double topRightlatitude, double topRightlongitude )
		{
			string command = "/api/LegalLandLocationsAndShapes" + "?bottomLeftlatitude=" + bottomLeftlatitude.ToString() + "&bottomLeftlongitude=" + bottomLeftlongitude.ToString() + "&topRightlatitude=" + topRightlatitude.ToString() + "&topRightlongitude=" + topRightlongitude.ToString();
			string url = serverToUse + command;
			return JsonConvert.DeserializeObject<JSONLegalLandLocationsAndShapes> ( HttpGet ( url ) );
		}
		/// <summary>
		/// The same defaults as the field-details result: a missing results key gives an empty
		/// list.
		/// </summary>
		public class JSONLegalLandLocationsAndShapes
		{
			public bool Success { get; set; }
			public List<JSONLandLocationAndShape> results { get; set; }      // The results will be the list of fields, with shapes and AIs, that intersects the location provided
			public string ErrorMessage { get; set; }

			public JSONLegalLandLocationsAndShapes()
			{
				Success = false;
				results = new List<JSONLandLocationAndShape>();
				ErrorMessage = null;
			}
		}
		public class JSONLandLocationAndShape
		{
			public string PropertyID { get; set; }
			public string Shape { get; set; }
		}
	}
}
