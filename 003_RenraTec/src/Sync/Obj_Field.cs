/*
 * Defines five successive JSON shapes of a field record, V1 through V5, each repeating every
 * property of the one before and adding more: V2 adds a sync directory name, VR warnings and a
 * test flag, V3 adds LandForms, V4 a soil survey polygon ID and V5 an acres unit. Opt-in
 * serialization writes only [JsonProperty] members, so RowID, which aliases FieldID, never appears
 * in the JSON. Each constructor gives every property a non-null default. Newtonsoft.Json runs that
 * parameterless constructor before copying JSON values in, so keys missing from an older payload
 * keep those defaults.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 1 of the Obj_Field class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_Field_V1 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldID; } set { FieldID = value; } }


        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string FieldName { get; set; }

        [JsonProperty]
        public string LandLocation { get; set; }

        /// <summary>
        /// Acreage travels as text rather than as a number; the constructor seeds "0.0" here and
        /// "0" in AcresNominal, so neither is null or empty on a new instance.
        /// </summary>
        [JsonProperty]
        public string AcresGPS { get; set; }

        [JsonProperty]
        public string AcresNominal { get; set; }

        /// <summary>
        /// Sets every property so a fresh V1 serializes with empty strings instead of nulls;
        /// FieldID stays Guid.Empty until the caller assigns a real ID.
        /// </summary>
        public Obj_Field_V1()
        {
            FieldID = Guid.Empty;
            FieldName = "";
            LandLocation = "";
            AcresGPS = "0.0";
            AcresNominal = "0";
        }
    }


    /// <summary>
    /// Represents version 2 of the Obj_Field class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_Field_V2 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldID; } set { FieldID = value; } }


        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string FieldName { get; set; }

        [JsonProperty]
        public string LandLocation { get; set; }

        [JsonProperty]
        public string AcresGPS { get; set; }

        [JsonProperty]
        public string AcresNominal { get; set; }

        /// <summary>
        /// First of three properties new in V2; a V1 payload deserialized into V2 leaves all three
        /// at the constructor's defaults, empty text for the two strings and false for TestField.
        /// </summary>
        [JsonProperty]
        public string FileSyncDirectoryName { get; set; }

        [JsonProperty]
        public string VRWarnings { get; set; }

        [JsonProperty]
        public bool TestField { get; set; }

        /// <summary>
        /// Repeats the V1 defaults and adds empty text for the directory name and the warnings, and
        /// false for TestField.
        /// </summary>
        public Obj_Field_V2()
        {
            FieldID = Guid.Empty;
            FieldName = "";
            LandLocation = "";
            AcresGPS = "0.0";
            AcresNominal = "0";
            FileSyncDirectoryName = "";
            VRWarnings = "";
            TestField = false;
        }
    }


    /// <summary>
    /// Represents version 3 of the Obj_Field class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_Field_V3 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldID; } set { FieldID = value; } }


        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string FieldName { get; set; }

        [JsonProperty]
        public string LandLocation { get; set; }

        [JsonProperty]
        public string AcresGPS { get; set; }

        [JsonProperty]
        public string AcresNominal { get; set; }

        [JsonProperty]
        public string FileSyncDirectoryName { get; set; }

        [JsonProperty]
        public string VRWarnings { get; set; }

        [JsonProperty]
        public bool TestField { get; set; }

        /// <summary>
        /// Added in V3; JSON written from V1 or V2 has no such key, so it stays the empty string
        /// set in the constructor.
        /// </summary>
        [JsonProperty]
        public string LandForms { get; set; }

        public Obj_Field_V3()
        {
            FieldID = Guid.Empty;
            FieldName = "";
            LandLocation = "";
            AcresGPS = "0.0";
            AcresNominal = "0";
            FileSyncDirectoryName = "";
            VRWarnings = "";
            TestField = false;
            LandForms = "";
        }
    }


    /// <summary>
    /// Represents version 4 of the Obj_Field class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_Field_V4 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldID; } set { FieldID = value; } }


        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string FieldName { get; set; }

        [JsonProperty]
        public string LandLocation { get; set; }

        [JsonProperty]
        public string AcresGPS { get; set; }

        [JsonProperty]
        public string AcresNominal { get; set; }

        [JsonProperty]
        public string FileSyncDirectoryName { get; set; }

        [JsonProperty]
        public string VRWarnings { get; set; }

        [JsonProperty]
        public bool TestField { get; set; }

        [JsonProperty]
        public string LandForms { get; set; }

        /// <summary>
        /// Added in V4 as a 64-bit number; payloads from earlier versions leave it at 0, which the
        /// constructor also sets explicitly.
        /// </summary>
        [JsonProperty]
        public long SoilSurveyPolygonID { get; set; }



        public Obj_Field_V4()
        {
            FieldID = Guid.Empty;
            FieldName = "";
            LandLocation = "";
            AcresGPS = "0.0";
            AcresNominal = "0";
            FileSyncDirectoryName = "";
            VRWarnings = "";
            TestField = false;
            LandForms = "";
            SoilSurveyPolygonID = 0;
        }
    }



    /// <summary>
    /// Represents version 5 of the Obj_Field class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_Field_V5 : ISyncObject
    {
        /// <summary>
        /// Required by the Sync Framework.
        /// </summary>
        public Guid RowID { get { return FieldID; } set { FieldID = value; } }


        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string FieldName { get; set; }

        [JsonProperty]
        public string LandLocation { get; set; }

        [JsonProperty]
        public string AcresGPS { get; set; }

        [JsonProperty]
        public string AcresNominal { get; set; }

        [JsonProperty]
        public string FileSyncDirectoryName { get; set; }

        [JsonProperty]
        public string VRWarnings { get; set; }

        [JsonProperty]
        public bool TestField { get; set; }

        [JsonProperty]
        public string LandForms { get; set; }

        [JsonProperty]
        public long SoilSurveyPolygonID { get; set; }

        /// <summary>
        /// Added in V5 as free text with no fixed set of values in this class; it starts empty, so
        /// payloads from V1 to V4 give an empty unit beside the acreage strings.
        /// </summary>
        [JsonProperty]
        public string AcresUnit { get; set; }



        /// <summary>
        /// Same defaults as V4 plus an empty AcresUnit; because every property is set here,
        /// serializing a new V5 yields no null values.
        /// </summary>
        public Obj_Field_V5()
        {
            FieldID = Guid.Empty;
            FieldName = "";
            LandLocation = "";
            AcresGPS = "0.0";
            AcresNominal = "0";
            FileSyncDirectoryName = "";
            VRWarnings = "";
            TestField = false;
            LandForms = "";
            SoilSurveyPolygonID = 0;
            AcresUnit = "";
        }
    }

    /*end class definitions*/

}
