namespace RenraTec.Models
{
    public static class ISoilTestReport_Manager
    {
        /// <summary>
        /// The heading of a column that has no description of its own: its name.
        /// </summary>
        public static string GetSoilTestColumnDescription(string columnName)
        {
            return columnName;
        }
    }
}
