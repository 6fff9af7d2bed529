/*
 * Keeps one shared, lazily filled table of per-crop root-distribution parameters and answers
 * lookups on it by crop type. Every getter first calls populateRootDistributionData, so callers
 * need no separate setup step. Each getter then returns one field of the first record whose
 * val_type equals the requested type. The records are plain holders whose fields are copied
 * straight from their constructor arguments. RootTotalDepth reads da, c and dmax from this table
 * for its root-fraction formula, and reads dmaxReported for its growth cap.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Helper
{
    public class RootDistribution
    {
        /// <summary>
        /// The list is static and public, so it is shared process-wide. If anything adds to it
        /// before the first lookup, the Count check skips the built-in rows entirely.
        /// </summary>
        public static List<RootDistributionData> rootDistributionData = new List<RootDistributionData>();

        /// <summary>
        /// Fills the table only while it is empty. Repeated calls from every getter therefore cost
        /// one Count check and never add duplicate rows.
        /// </summary>
        public static void populateRootDistributionData()
        {
            if (rootDistributionData.Count == 0)
            {
                // The argument order is type, name, da, c, dmax, d50, d95, NSE, dmaxReported,
                // author, source. For wheat that gives da 17.2, c -1.286, dmax 150.4, d50 16.8,
                // d95 103.8, NSE 0.899 and dmaxReported 300. The c value is negative in every row,
                // so (x/da)^c shrinks as depth grows. Every row's dmaxReported is larger than its
                // dmax.
                RootDistributionData wh = new RootDistributionData(Crop.CropTypes.Wheat, "Wheat", 17.2, -1.286, 150.4, 16.8, 103.8, 0.899, 300, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData ma = new RootDistributionData(Crop.CropTypes.Maize, "Maize", 14.9, -1.151, 118.3, 14.4, 88.9, 0.853, 240, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData oa = new RootDistributionData(Crop.CropTypes.Oat, "Oat", 12, -0.924, 97.2, 11.2, 77.7, 0.894, 180, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData ba = new RootDistributionData(Crop.CropTypes.Barley, "Barley", 11.8, -1.06, 146.1, 11.5, 99.6, 0.717, 170, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                // The group rows (Cereals, Pulse crops, Oilseed crops, All crops) carry
                // 9.999999999e+9 as dmaxReported. At 2 cm per day, getMaxRootDepth_cm would reach
                // that cap only after about 5e9 days, so their growth is in practice never capped
                // there.
                RootDistributionData ce = new RootDistributionData(Crop.CropTypes.Cereals, "Cereals", 14.5, -1.165, 128.1, 14.1, 92.9, 0.857, 9.999999999e+9, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData pe = new RootDistributionData(Crop.CropTypes.Pea, "Pea", 18.9, -1.394, 111.3, 18.2, 85, 0.87, 160, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData cp = new RootDistributionData(Crop.CropTypes.Chickpea, "Chickpea", 19.3, -1.014, 101, 17.4, 84.8, 0.897, 180, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData le = new RootDistributionData(Crop.CropTypes.Lentil, "Lentil", 11.9, -0.98, 92.9, 11.2, 73.7, 0.805, 100, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData pu = new RootDistributionData(Crop.CropTypes.Pulse_crops, "Pulse crops", 16.2, -1.115, 104.8, 15.3, 83.6, 0.859, 9.999999999e+9, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData so = new RootDistributionData(Crop.CropTypes.Soybean, "Soybean", 11.6, -0.626, 172.1, 10.9, 138, 0.583, 180, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData ca = new RootDistributionData(Crop.CropTypes.Canola, "Canola", 9.9, -0.473, 105.6, 8.4, 90.2, 0.626, 160, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData oi = new RootDistributionData(Crop.CropTypes.Oilseed_crops, "Oilseed crops", 10, -0.671, 133, 9.4, 106.3, 0.577, 9.999999999e+9, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData al = new RootDistributionData(Crop.CropTypes.Alfalfa, "Alfalfa", 20.7, -1.032, 176.8, 19.8, 135.6, 0.907, 370, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData fe = new RootDistributionData(Crop.CropTypes.Fescue, "Fescue", 13.7, -1.144, 78.4, 12.8, 63.7, 0.796, 120, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");
                RootDistributionData al2 = new RootDistributionData(Crop.CropTypes.All_crops, "All crops", 15, -1.117, 141.9, 14.6, 102.7, 0.838, 9.999999999e+9, "Fan, J., et al., Root distribution by depth for temperate agricultural crops. Field Crops Res. (2016)", "dx.doi.org/10.1016/j.fcr.2016.02.013");

                // The Add order fixes the list order that Find scans. If a type were ever added
                // twice, only the earlier row would be returned.
                rootDistributionData.Add(wh);
                rootDistributionData.Add(ma);
                rootDistributionData.Add(oa);
                rootDistributionData.Add(ba);
                rootDistributionData.Add(ce);
                rootDistributionData.Add(pe);
                rootDistributionData.Add(cp);
                rootDistributionData.Add(le);
                rootDistributionData.Add(pu);
                rootDistributionData.Add(so);
                rootDistributionData.Add(ca);
                rootDistributionData.Add(oi);
                rootDistributionData.Add(al);
                rootDistributionData.Add(fe);
                rootDistributionData.Add(al2);
            }
        }

        public static void getRootDistribution(Crop type, double startDepth, double endDepth)
        {
            populateRootDistributionData();
        }

        /// <summary>
        /// Returns the same field as get_dmaxReported. The type must be one of the fifteen rows:
        /// otherwise Find returns null and reading the field throws a NullReferenceException.
        /// </summary>
        public static double getMaxDeclaredRootDepth( Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_dmaxReported_cm;
        }

        /// <summary>
        /// Every getter below follows the same pattern: populate if empty, find the first matching
        /// row, and return one field. All of them share the same precondition on the type.
        /// </summary>
        public static double get_da(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_da_cm;
        }
        public static double get_c(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_c_nounits;
        }
        /// <summary>
        /// dmax is the depth at which the fraction formula in RootTotalDepth sums to exactly 1.
        /// That code also caps the current rooting depth at this value.
        /// </summary>
        public static double get_dmax(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_dmax_cm;
        }
        public static double get_d50(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_d50_cm;
        }
        /// <summary>
        /// This is the depth holding 95 % of cumulative root biomass, per the constructor comment.
        /// It is not recomputed from da and c here; the value is simply stored.
        /// </summary>
        public static double get_d95(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_d95_cm;
        }
        public static double get_NSE(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_NSE_nounits;
        }
        /// <summary>
        /// This value differs from dmax. RootTotalDepth uses it only to cap the linear growth of
        /// rooting depth with age.
        /// </summary>
        public static double get_dmaxReported(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_dmaxReported_cm;
        }
        /// <summary>
        /// All fifteen rows carry the same author text and the same source text.
        /// </summary>
        public static string get_authorOrPublication(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_authorOrPublication;
        }
        public static string get_source(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_source;
        }
        public static string get_seedName(Crop.CropTypes type)
        {
            populateRootDistributionData();

            return rootDistributionData.Find(x => x.val_type.Equals(type)).val_seedName;
        }
        
    }

    /// <summary>
    /// A mutable record with public fields. Each field's suffix gives its unit as recorded in the
    /// constructor comments.
    /// </summary>
    public class RootDistributionData
    {
        public Crop.CropTypes val_type;
        public string val_seedName;
        public double val_da_cm;
        public double val_c_nounits;
        public double val_dmax_cm;
        public double val_d50_cm;
        public double val_d95_cm;
        public double val_NSE_nounits;
        public double val_dmaxReported_cm;
        public string val_authorOrPublication;
        public string val_source;
        /// <summary>
        /// The arguments are stored unchanged and without checks. A positive c or a zero da, for
        /// example, is kept exactly as passed.
        /// </summary>
        public RootDistributionData(Crop.CropTypes CropType, string SeedStringName, double da, double c, double dmax_cm, double d50_cm, double d95_cm, double NSE, double dmaxReported, string AuthorOrPublication, string Source)
        {
            val_type = CropType;
            val_seedName = SeedStringName;
            val_da_cm = da; //cm
            val_c_nounits = c; //no units
            val_dmax_cm = dmax_cm; //cm
            val_d50_cm = d50_cm;  //cm
            val_d95_cm = d95_cm; //cm  the vertical depth below ground level for which cumulative root biomass is 95 % of the total
            val_NSE_nounits = NSE; //no units
            val_dmaxReported_cm = dmaxReported; //cm
            val_authorOrPublication = AuthorOrPublication;
            val_source = Source;
        }
    }
}
