/*
 * Holds one logged field-operation record: position, machine and implement identity, status flags,
 * many measured or target values and a list of per-section readings, plus a per-section offset
 * type. Records go to JSON and back through Json.NET with IgnoreAndPopulate, so members still at
 * their default, such as the many zero-defaulted values, are left out of the text and refilled on
 * reading. Clone is built on that same round trip. Every serialization also runs a callback that
 * pushes the record's configuration ID and processing data onto a static queue shared by all
 * instances, whenever a nonempty ID differs from the one seen in the previous serialization.
 */
using RenraTec.GIS;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RenraTec.ADAPT
{
    /// <summary>
    /// Json.NET writes public instance fields as well as properties, and of the instance members
    /// only ProcessingData is excluded, so it alone is lost when a record is cloned.
    /// </summary>
    public class FieldOperationData
    {
        /// <summary>
        /// Public fields rather than properties; Json.NET still writes them, so Clone carries the
        /// offsets over.
        /// </summary>
        public CRPoint3D machineOffset;
        public CRPoint3D implementOffset;

        /// <summary>
        /// Guid.Empty marks a record with no configuration; OnSerializedMethod never enqueues such
        /// a record, and the empty value is not written to JSON.
        /// </summary>
        public Guid OperationConfigurationID { get; set; } = Guid.Empty;
        public string fileID { get; set; }
        public DateTime dt { get; set; }
        /// <summary>
        /// Set to 1.14 by the constructor and never zero there, so it is always written; a version
        /// present in the JSON replaces it when reading.
        /// </summary>
        public float version { get; set; }
        public string adaptSource { get; set; }

        public double controllerLatitude { get; set; }
        public double controllerLongitude { get; set; }
        public double headerLatitude { get; set; }
        public double headerLongitude { get; set; }
        public double altitude { get; set; }

        public string operationType { get; set; }
        public string seedType { get; set; }

        public string MachineSerialNumber { get; set; }
        public string ImplementSerialNumber { get; set; }
        public string MachineUUID { get; set; }
        public string ImplementUUID { get; set; }

        public string CropName { get; set; }
        public string dtHeaderStatusName { get; set; }
        public string dtHeaderStatusNameDescription { get; set; }
        public bool dtHeaderIsDownAndHarvesting { get; set; }
        public string dtRecordingStatusName { get; set; }
        public string dtRecordingStatusNameDescription { get; set; }
        public bool dtIsRecordingStatus { get; set; }

        public int sectionNumber { get; set; }
        public int totalSections { get; set; }

        /// <summary>
        /// Excluded from JSON, so a clone's ProcessingData is null; the object leaves the record
        /// only through the OperationConfigurations queue when the record is serialized.
        /// </summary>
        [JsonIgnore]
        public object ProcessingData { get; set; }

        /// <summary>
        /// DefaultValue(0d) lets IgnoreAndPopulate drop this member from the JSON while it is 0 and
        /// set it back to 0 when it is absent; the same rule holds for each zero-defaulted value
        /// below, keeping records with few active readings short.
        /// </summary>
        [System.ComponentModel.DefaultValue(0d)]
        public double totalSectionWidthInMeters { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrRelativeHumidity_percent { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrAirTemperature_degC { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrWindSpeed_degC { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrVehicleSpeed_km_per_h { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrHeading_arcdeg { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrHarvestMoisture_percent { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldWetVolumePerArea_bu_per_ac { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldWetMassFlow_mg_per_sec { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldVolumePerArea_bu_per_ac { get; set; }

        /// <summary>
        /// Eleven calibration slots, each under the same zero-omitted rule.
        /// </summary>
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration1_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration2_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration3_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration4_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration5_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration6_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration7_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration8_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration9_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration10_unitless { get; set; }
        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldCalibration11_unitless { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrWheelSpeed_km_per_hr { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrRadarSpeed_km_per_hr { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldWetMass_kg { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSoilTemperature_degC { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrHeaderHoursActual_hr { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeparatorHoursActual_hr { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrProductIndex_count { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrAppRateVolumeActual_ml_per_ha { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrAppRateVolumeTarget_ml_per_ha { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrAppRateMassTarget_g_per_ha { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrAppRateMassSetPoint_g_per_ha { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrAppRateMassActual_g_per_ha { get; set; }

        /// <summary>
        /// Integer codes with a zero default; a 0 is omitted from the JSON like the doubles.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        public int dtApplicationMethod { get; set; }

        [System.ComponentModel.DefaultValue(0)]
        public int dtSeedingApplicationMethod { get; set; }

        /// <summary>
        /// No DefaultValue attribute, but a null string is still omitted, since Json.NET falls back
        /// to the type's default of null.
        /// </summary>
        public string dtSoilMoisture { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrAppHeightTarget_cm { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrFuelRatePerHour { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrDistanceTraveled_m { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrDeltaT { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedRateMassTarget_g_per_ha { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedRateMassActual_g_per_ha { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedDepthTarget_cm { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrTillageDepthTarget_cm { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double AppliedLatency { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedRateSeedsTarget_seeds_per_acre { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedRateSeedsActual_seeds_per_acre { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedRateSeedsSetPoint_seeds_per_acre { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double sectionWidthInM { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double offsetXInM { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double offsetYInM { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double offsetZInM { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrElevation_m { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrEquipmentLogFrequency_points_per_sec { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrDeltaArea_m2 { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrYieldVolume_bu_per_ac { get; set; }

        /// <summary>
        /// Starts as an empty list so sections can be added to a new record without a null check;
        /// an empty list is not null and is written as an empty array.
        /// </summary>
        public List<FieldOperationDataSection> sections = new List<FieldOperationDataSection>();

        [System.ComponentModel.DefaultValue(0d)]
        public double vrDownForceApplied_kg { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrDownForceMargin_kg { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrGroundContact_pct { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrRideQuality_pct { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrPlantingSkips_pct { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrPlantingDoubles_pct { get; set; }

        [System.ComponentModel.DefaultValue(0d)]
        public double vrPlantingSingulation_pct { get; set; }

        /// <summary>
        /// Shared by all instances and threads: the ID seen by the most recent serialization of any
        /// record, so a run of records with the same configuration enqueues it only once.
        /// </summary>
        private static Guid lastOperationConfigurationID = Guid.Empty;
        /// <summary>
        /// Each entry pairs a configuration ID with the ProcessingData of the record that
        /// introduced it; ConcurrentQueue lets serializing threads enqueue while another thread
        /// dequeues without extra locking.
        /// </summary>
        public static ConcurrentQueue<(Guid OperationConfigurationID, object ProcessingData)> OperationConfigurations = new ConcurrentQueue<(Guid OperationConfigurationID, object ProcessingData)>();

        public FieldOperationData()
        {
            version = 1.14f;
        }

        /// <summary>
        /// Deep copy by JSON round trip: sections and offsets are rebuilt from text rather than
        /// shared, zero and null members come back at their defaults, and because it serializes,
        /// cloning can also enqueue onto OperationConfigurations.
        /// </summary>
        public FieldOperationData Clone()
        {
            return JsonConvert.DeserializeObject<FieldOperationData>(JSONSerializeObject(), new JsonSerializerSettings { DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate });
        }

        /// <summary>
        /// Same IgnoreAndPopulate settings as Clone, so default-valued members are absent from the
        /// output; each call also fires OnSerializedMethod.
        /// </summary>
        public string JSONSerializeObject()
        {
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings { DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate });
        }

        /// <summary>
        /// Json.NET calls methods marked OnSerialized after it has written the object, including
        /// non-public ones.
        /// </summary>
        [OnSerialized]
        internal void OnSerializedMethod(StreamingContext context)
        {
            // Example: serializing records with IDs A, A, B, Empty, A enqueues A, B, A; the empty
            // ID adds nothing but resets the last-seen value, so the next A counts as new.
            if (OperationConfigurationID != Guid.Empty && OperationConfigurationID != lastOperationConfigurationID)
            {
                OperationConfigurations.Enqueue((OperationConfigurationID, ProcessingData));
            }
            lastOperationConfigurationID = OperationConfigurationID;
        }
    }

    /// <summary>
    /// Readings for one implement section, held as public fields so Json.NET writes them under the
    /// parent's zero-omitting settings.
    /// </summary>
    public class FieldOperationDataSection
    {
        /// <summary>
        /// No DefaultValue attribute, but an Id of 0 is still omitted, as 0 is the int default.
        /// </summary>
        public int Id;

        [System.ComponentModel.DefaultValue(0d)]
        public double WidthInM;

        [System.ComponentModel.DefaultValue(0d)]
        public double offsetXInM;

        [System.ComponentModel.DefaultValue(0d)]
        public double offsetYInM;

        [System.ComponentModel.DefaultValue(0d)]
        public double offsetZInM;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrDeltaArea_m2;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrAppRateVolumeActual_ml_per_ha;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrAppRateMassActual_g_per_ha;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedRateSeedsTarget_seeds_per_acre;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedRateSeedsActual_seeds_per_acre;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedRateMassTarget_g_per_ha;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSeedRateMassActual_g_per_ha;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrDownForceApplied_kg;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrDownForceMargin_kg;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrPlantingSkips_pct;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrPlantingDoubles_pct;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrPlantingSingulation_pct;

        [System.ComponentModel.DefaultValue(0d)]
        public double FurrowMoisture_pct;

        [System.ComponentModel.DefaultValue(0d)]
        public double UniformFurrow_pct;

        [System.ComponentModel.DefaultValue(0d)]
        public double CleanFurrow_pct;

        [System.ComponentModel.DefaultValue(0d)]
        public double OrganicMatter_pct;

        [System.ComponentModel.DefaultValue(0d)]
        public double CEC_pct;

        [System.ComponentModel.DefaultValue(0d)]
        public double vrSoilTemperature_degC;

        /// <summary>
        /// A false value is omitted from the JSON in the same way.
        /// </summary>
        public bool dtIsRecordingStatus;
    }

    /// <summary>
    /// Inline, lateral and vertical offset plus width for one section, all starting at zero.
    /// </summary>
    public class SectionOffset
    {
        public double vrInlineOffset; //double as we need it converted into the x coordinate of the application map
        public double vrLateralOffset; //double as we need it converted into the y coordinate of the application map
        public double vrZOffset; //double as we need it converted into the z coordinate of the application map

        public double sectionWidthInM;

        /// <summary>
        /// Assigns zeros that the fields would already hold after construction.
        /// </summary>
        public SectionOffset()
        {
            vrInlineOffset = 0;
            vrLateralOffset = 0;
            vrZOffset = 0;

            sectionWidthInM = 0;
        }
    }
}
