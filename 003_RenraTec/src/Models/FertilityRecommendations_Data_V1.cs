namespace RenraTec.Protocol
{
    public class FertilityRecommendations_Data_V1
    {
        /// <summary>
        /// What an air-cart tank holds; VRMRProduct.TankOperation keeps its name.
        /// </summary>
        public enum FRTankOperation
        {
            Seed
        }
    }
}
