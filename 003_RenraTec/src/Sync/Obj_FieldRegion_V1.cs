/*
 * Describes one region inside a field for JSON sync, with a type label, a shape string paired with
 * a ShapeFormat string, and an Obsolete flag.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_FieldRegion class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldRegion_V1 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldRegionID; } set { FieldRegionID = value; } }


        [JsonProperty]
        public Guid FieldRegionID { get; set; }

        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public string FieldRegionType { get; set; }

        [JsonProperty]
        public string Shape { get; set; }

        [JsonProperty]
        public string ShapeFormat { get; set; }

        [JsonProperty]
        public bool Obsolete { get; set; }


        public Obj_FieldRegion_V1()
        {
            FieldRegionID = Guid.Empty;
            FieldID = Guid.Empty;
            Description = "";
            FieldRegionType = "";
            Shape = "";
            ShapeFormat = "";
            // Unlike the other values set here, Obsolete starts true, so a new region carries that
            // flag until a caller or incoming JSON sets it to false.
            Obsolete = true;
        }
    }


    /*end class definitions*/

}
