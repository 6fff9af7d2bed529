/*
 * Pairs a nutrient's display name with its value, both as text; the constructor sets them and they
 * can be changed afterwards.
 */
namespace BelroVan
{
    public class SoilTest_Nutrient
    {
        public string NutrientName { get; set; }
        public string NutrientValue { get; set; }

        public SoilTest_Nutrient(string nutrientName, string nutrientValue)
        {
            NutrientName = nutrientName;
            NutrientValue = nutrientValue;
        }
    }
}
