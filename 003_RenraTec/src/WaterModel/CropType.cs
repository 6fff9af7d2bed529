/*
 * Holds one crop type's coefficients and limits as plain public fields: three Kcb values, a height
 * per growth stage, a pair of rooting-depth bounds, a depletion factor, several salinity-related
 * numbers and a text rating.
 */
using System;

namespace RenraTec.WaterModel
{
    public class CropType
    {
        public string cropType = String.Empty;
        /// <summary>
        /// All doubles start as NaN and strings as empty; the constructor overwrites every one, so
        /// NaN survives only when passed in.
        /// </summary>
        public double value_Kcb_ini = Double.NaN;
        public double value_Kcb_mid = Double.NaN;
        public double value_Kcb_end = Double.NaN;
        public double heightInitialStage = Double.NaN;
        public double heightCropDevelopmentStage = Double.NaN;
        public double heightMidSeasonStage = Double.NaN;
        public double heightLateSeasonStage = Double.NaN;
        public double rootingDepthMinOfMax = Double.NaN;
        public double rootingDepthMaxOfMax = Double.NaN;
        public double depletionFactor = Double.NaN;
        public double electricalConductivityOfSaturatedSolution__dS_per_m = Double.NaN;
        public double slope__percent_per_dS_per_m = Double.NaN;
        /// <summary>
        /// Free text; the code does not restrict it to the codes spelled out in the field name.
        /// </summary>
        public string ratings_T_is_Tolerant_MT_is_ModeratelyTolerant_MS_is_ModeratelySensitive_S_is_Sensitive = String.Empty;
        public double salinityYieldFactor = Double.NaN;
        public double assumedEC = Double.NaN;
        /// <summary>
        /// Assigns the sixteen arguments in declaration order with no range checks, so for example
        /// a rootingDepthMinOfMax above rootingDepthMaxOfMax is kept as given. Because the first
        /// parameter is named CropType like the class, the body refers to it by that name when
        /// filling the cropType field.
        /// </summary>
        public CropType(
        string CropType,
        double Kcb_ini,
        double Kcb_mid,
        double Kcb_end,
        double HeightInitialStage,
        double HeightCropDevelopmentStage,
        double HeightMidSeasonStage,
        double HeightLateSeasonStage,
        double RootingDepthMinOfMax,
        double RootingDepthMaxOfMax,
        double DepletionFactor,
        double ElectricalConductivityOfSaturatedSolution__dS_per_m,
        double Slope__percent_per_dS_per_m,
        string Ratings_T_is_Tolerant_MT_is_ModeratelyTolerant_MS_is_ModeratelySensitive_S_is_Sensitive,
        double SalinityYieldFactor,
        double AssumedEC)
        {
            cropType = CropType;
            value_Kcb_ini = Kcb_ini;
            value_Kcb_mid = Kcb_mid;
            value_Kcb_end = Kcb_end;
            heightInitialStage = HeightInitialStage;
            heightCropDevelopmentStage = HeightCropDevelopmentStage;
            heightMidSeasonStage = HeightMidSeasonStage;
            heightLateSeasonStage = HeightLateSeasonStage;
            rootingDepthMinOfMax = RootingDepthMinOfMax;
            rootingDepthMaxOfMax = RootingDepthMaxOfMax;
            depletionFactor = DepletionFactor;
            electricalConductivityOfSaturatedSolution__dS_per_m = ElectricalConductivityOfSaturatedSolution__dS_per_m;
            slope__percent_per_dS_per_m = Slope__percent_per_dS_per_m;
            ratings_T_is_Tolerant_MT_is_ModeratelyTolerant_MS_is_ModeratelySensitive_S_is_Sensitive = Ratings_T_is_Tolerant_MT_is_ModeratelyTolerant_MS_is_ModeratelySensitive_S_is_Sensitive;
            salinityYieldFactor = SalinityYieldFactor;
            assumedEC = AssumedEC;
        }
    }
}
