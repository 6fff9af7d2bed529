namespace RenraTec.Models
{
    public static class IPlantStandObservation_Manager
    {
        /// <summary>
        /// The unit for a planting's plant stand when the observation names none: the company's
        /// default plant stand unit.
        /// </summary>
        public static string GetPlantStandUnit(ICropPlanting cropPlanting, ICompany company)
        {
            return company.DefaultPlantStandUnit;
        }
    }
}
