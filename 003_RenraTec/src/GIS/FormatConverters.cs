/*
 * Converts single geometries between GeoJSON and WKT with GeoLibrary, using Newtonsoft.Json to
 * pull the geometry out of a Feature or wrap one around it.
 */
using System;
using System.Dynamic;
using System.Collections.Generic;
using Newtonsoft.Json;
using GeoLibrary.Model;
using GeoLibrary.IO.Wkt;

namespace RenraTec.GIS
{
    public static class FormatConverters
    {
        /// <summary>
        /// Expects a GeoJSON object with a "geometry" member, such as a Feature; only that member
        /// is re-serialised and parsed, so properties and id are dropped.
        /// </summary>
        public static String GetWKTFromGeoJson(string geoJson)
        {
            //Parse the geoJson string
            dynamic results = JsonConvert.DeserializeObject<ExpandoObject>(geoJson);

            //Get the 'geometry' node
            var geometryNode = JsonConvert.SerializeObject(results.geometry);

            //Create the geometry from the geoJson
            var geometry = GeoLibrary.Model.Geometry.FromGeoJson(geometryNode);

            //Return the WKT
            return GeoLibrary.IO.Wkt.WktWriter.ToWkt(geometry);
        }
        /// <summary>
        /// Wraps the geometry in a Feature with a new random GUID as id, so repeated calls give
        /// different ids. Each property is written as a JSON string with key and value placed
        /// between quotes as given; an empty dictionary gives "properties":{}.
        /// </summary>
        public static string GetGeoJsonFromWKT(string wkt, Dictionary<string, string> properties)
        {
            string json = GeoLibrary.IO.GeoJson.GeoJsonWriter.ToGeoJson(GeoLibrary.Model.Geometry.FromWkt(wkt));
            string output = "{";
            output += "\"id\": \"" + System.Guid.NewGuid().ToString() + "\",";
            output += "\"type\": \"Feature\",";
            output += "\"geometry\":";
            output += json;
            output += ",";
            output += "\"properties\":";
            output += "{";
            string po = string.Empty;
            foreach (KeyValuePair<string, string> kvp in properties)
            {
                // po is empty only until the first pair is added, so a comma goes before every
                // pair but the first.
                if (!string.IsNullOrWhiteSpace(po))
                {
                    po += ",";
                }
                po += "\"" + kvp.Key + "\": \"" + kvp.Value + "\"";
            }
            output += po;
            output += "}";
            output += "}";
            return output;
        }
    }
}
