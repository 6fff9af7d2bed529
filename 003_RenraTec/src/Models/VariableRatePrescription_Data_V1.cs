/*
 * Stores a version 1 variable-rate prescription: crop details, per-zone acres and yield goals, and
 * five tank products, with acre-weighted averages computed on read. Only [JsonProperty] members
 * are serialized, so ReportDataVersion and the computed properties never reach JSON. ToJson writes
 * the object, and the manager's FromJson reads it back, returning null instead of throwing on bad
 * input. The averages walk the first NumberOfZones entries of ZoneAcres, YieldGoals and each
 * product's ZoneRates, so those arrays must be at least that long.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;

namespace RenraTec.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public class VariableRatePrescription_Data_V1: IVariableRatePrescription_Data
    {
        //
        // version
        //
        public string ReportDataVersion { set; get; }

        //
        // Prescription Information
        //
        [JsonProperty(DefaultValueHandling=DefaultValueHandling.Ignore), DefaultValue(10)]
        public int NumberOfZones { set; get; }
        /// <summary>
        /// With Ignore, a value equal to its DefaultValue is left out when writing, so a
        /// NumberOfZones of 10 and an empty LegendColors are omitted; on reading, the constructor's
        /// values remain.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue("")]
        public string LegendColors { set; get; } //"# name,rrggbb,#e0b895;# name,rrggbb,#214e03;....."
        [JsonProperty] public string Crop { set; get; }
        [JsonProperty] public string LastCrop { set; get; }
        [JsonProperty] public string YieldGoal { set; get; }
        [JsonProperty] public string ProteinGoal { set; get; }
        [JsonProperty] public string Notes { set; get; }
        [JsonProperty] public string MachineController { set; get; }
        [JsonProperty] public string PrescriptionFile { set; get; }
        [JsonProperty] public double[] ZoneAcres { set; get; }
        [JsonProperty] public int[] YieldGoals { set; get; }
        [JsonProperty] public VRMRProduct[] Products { set; get; }

        //
        // Calculated Values
        //
        public double TotalAcres
        {
            // Returns 0 when ZoneAcres is null; otherwise sums only the first NumberOfZones
            // entries.
            get
            {
                double totalacres = 0.0;
                if( ZoneAcres != null )
                    for (int i = 0; i < NumberOfZones; i++)
                        totalacres += ZoneAcres[i];
                return totalacres;
            }
        }

        public VariableRatePrescription_Data_V1()
        {
            ReportDataVersion = "1.0.0.0";

            NumberOfZones = 10;
            LegendColors = "";
            Crop = "";
            LastCrop = "";
            YieldGoal = "";
            ProteinGoal = "";
            Notes = "";
            MachineController = "";
            PrescriptionFile = "";
            ZoneAcres = new double[NumberOfZones];
            YieldGoals = new int[NumberOfZones];
            for (int i = 0; i > 10; i++)
            {
                ZoneAcres[i] = 0.0;
                YieldGoals[i] = 0;
            }

            // Five products are created; ProductAverages reads indices 0 to 4 without checking the
            // length.
            Products = new VRMRProduct[5];
            for( int i = 0; i < 5; i++ )
                Products[i] = new VRMRProduct();
        }

        //
        // JSON methods for serializing and deserializing current object
        //
        public string ToJson()
        {
            //
            // JSON serialization of this class object
            //
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Acre-weighted mean: goals 40 and 60 on 30 and 10 acres give (1200 + 600) / 40 = 45; zero
        /// total acres yields 0 rather than a division by zero.
        /// </summary>
        public double YieldGoalAverage
        {
            get
            {
                double yieldgoal = 0.0;
                for (int i = 0; i < NumberOfZones; i++)
                    yieldgoal += Convert.ToDouble(YieldGoals[i]) * ZoneAcres[i];
                if (TotalAcres > 0.0)
                    yieldgoal /= TotalAcres;
                else
                    yieldgoal = 0.0;
                return yieldgoal;
            }
        }

        public double[] ProductAverages
        {
            get
            {
                double totalacres = TotalAcres;
                double[] averagerates = new double[5];
                double[] product_acres = new double[5];
                for (int p = 0; p < 5; p++)
                    averagerates[p] = 0.0;

                for (int z = 0; z < NumberOfZones; z++)
                {
                    double zoneacres = ZoneAcres[z];

                    for( int p = 0; p < 5; p++ )
                    {
                        double productrate = Products[p].ZoneRates[z];
                        // Rates of exactly 1.0, -10000.0 and -10001.0 add nothing to the product
                        // total, yet their zone's acres still count in the divisor: rates 1.0 and
                        // 200 on 30 and 10 acres average 2000 / 40 = 50.
                        if (productrate == 1.0) productrate = 0.0;
                        if (productrate == -10000.0) productrate = 0.0;
                        if (productrate == -10001.0) productrate = 0.0;
                        product_acres[p] += productrate * zoneacres;
                    }
                }

                // Each average is the product total over all prescription acres; for example,
                // rates 100 and 200 on 30 and 10 acres give 5000 / 40 = 125.
                for (int p = 0; p < 5; p++)
                {
                    if (totalacres > 0.0)
                        averagerates[p] = product_acres[p] / totalacres;
                    else
                        averagerates[p] = 0.0;
                }

                return averagerates;
            }
        }
    }

    public static class VariableRatePrescription_Data_V1_Manager
    {
        //
        // Create an object of this class type from JSON
        //
        public static VariableRatePrescription_Data_V1 FromJson(string Json)
        {
            VariableRatePrescription_Data_V1 jsonclass = null;
            try
            {
                // Any deserialization exception is swallowed and reported as null, so callers must
                // test the result before using it.
                jsonclass = JsonConvert.DeserializeObject<VariableRatePrescription_Data_V1>(Json);
            } catch (Exception)
            {
                jsonclass = null;
            }
            return jsonclass;
        }

    }
}
