namespace RenraTec.Helper
{
    /// <summary>
    /// Crop kinds of the root-depth tables.
    /// </summary>
    public class Crop
    {
        public enum CropTypes
        {
            UNKNOWN,
            Wheat,
            Maize,
            Oat,
            Barley,
            Cereals,
            Pea,
            Chickpea,
            Lentil,
            Pulse_crops,
            Soybean,
            Canola,
            Oilseed_crops,
            Alfalfa,
            Fescue,
            All_crops
        }
    }
}
