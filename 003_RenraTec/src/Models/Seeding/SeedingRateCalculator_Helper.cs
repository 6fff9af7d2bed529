/*
 * Works out a seeding quantity from thousand-kernel weight, a target plant stand, and germination
 * and mortality percentages. It scales the stand up by the surviving share, and divides by 43560
 * when the stand is given per acre.
 */
namespace RenraTec.Models.Seeding
{
    public static class SeedingRateCalculator_Helper
    {
        public static double CalculateSeedingRate(double tkw, double desiredPlantStand, string desiredPlantStandUnit, double germination, double mortality)
        {
            double quantity = 0;
            // Returns 0 when mortality is 100 or germination is 0. Germination at or below
            // mortality also ends at 0, because the adjusted stand stays 0.
            if (mortality != 100 && germination != 0)
            {
                double factor = 1;
                //A plant stand per acre is divided by the 43560 square feet in an acre
                if (desiredPlantStandUnit == "plants/acre")
                {
                    factor = 43560;
                }
                //Calculate quantity value
                double modifiedGermination = germination - mortality;
                double modifiedDesiredPlantStand = 0;
                if (modifiedGermination > 0)
                {
                    modifiedDesiredPlantStand = desiredPlantStand * 100 / (modifiedGermination);
                }
                // Example: tkw 5, stand 10, germination 90 and mortality 10 give an adjusted stand
                // of 12.5, then 12.5*43.56*5/453.592 ≈ 6.0 with factor 1.
                quantity = (modifiedDesiredPlantStand * 43.56 * tkw / 453.592) / factor;
            }
            return quantity;
        }
    }
}
