/*
 * Holds one crop's split of the growing season into initial, development, mid-season and
 * late-season stages, both as fractions and as day counts, together with the season's total
 * length.
 */
using System;

namespace RenraTec.WaterModel
{
    public class CropDevelopmentStage
    {
        public string cropType = String.Empty;
        public string simplifiedName = String.Empty;
        /// <summary>
        /// The NaN defaults are overwritten by the only constructor, which sets every field; a
        /// caller passing NaN keeps that marker, and NaN then spreads through any arithmetic.
        /// </summary>
        public double intialStageFraction = Double.NaN;
        public double cropDevelopmentStageFraction = Double.NaN;
        public double midSeasonDevelopmentStageFraction = Double.NaN;
        public double lateSeasonDevelopmentStageFraction = Double.NaN;
        public double initialStage__Days = Double.NaN;
        public double cropDevelopmentStage__Days = Double.NaN;
        public double midSeasonDevelopmentStage__Days = Double.NaN;
        public double lateSeasonDevelopmentStage__Days = Double.NaN;
        public double seasonTotalLength__Days = Double.NaN;
        /// <summary>
        /// Copies each argument into its field without checks, so nothing enforces that the
        /// fractions sum to one or that the stage days add up to seasonTotalLength__Days.
        /// </summary>
        public CropDevelopmentStage(string CropType, string SimplifiedName, double IntialStageFraction, 
            double CropDevelopmentStageFraction, double MidSeasonDevelopmentStageFraction,
            double LateSeasonDevelopmentStageFraction, double InitialStage__Days, double CropDevelopmentStage__Days,
            double MidSeasonDevelopmentStage__Days, double LateSeasonDevelopmentStage__Days, double SeasonTotalLength__Days)
        {
            cropType = CropType;
            simplifiedName = SimplifiedName;
            intialStageFraction = IntialStageFraction;
            cropDevelopmentStageFraction = CropDevelopmentStageFraction;
            midSeasonDevelopmentStageFraction = MidSeasonDevelopmentStageFraction;
            lateSeasonDevelopmentStageFraction = LateSeasonDevelopmentStageFraction;
            initialStage__Days = InitialStage__Days;
            cropDevelopmentStage__Days = CropDevelopmentStage__Days;
            midSeasonDevelopmentStage__Days = MidSeasonDevelopmentStage__Days;
            lateSeasonDevelopmentStage__Days = LateSeasonDevelopmentStage__Days;
            seasonTotalLength__Days = SeasonTotalLength__Days;
        }
    }
}
