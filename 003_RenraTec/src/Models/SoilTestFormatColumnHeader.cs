namespace RenraTec.Models
{
    /// <summary>
    /// A column of an imported soil test file: its heading, the soil test value it holds and its
    /// index in each row of the file.
    /// </summary>
    public class SoilTestFormatColumnHeader
    {
        public string ColumnName { get; set; }
        public SoilTestDBColumn SoilTestDBColumn { get; set; }
        public int ColumnInFile { get; set; }

        public SoilTestFormatColumnHeader(string columnName, SoilTestDBColumn soilTestDBColumn, int columnInFile)
        {
            ColumnName = columnName;
            SoilTestDBColumn = soilTestDBColumn;
            ColumnInFile = columnInFile;
        }
    }
}
