/*
 * Holds one report column's settings: its name, description, width, display format, graph style
 * and a line number, all set together through the constructor and left mutable through the
 * properties.
 */
namespace RenraTec.Reports
{
    public class SoilTestReportColumn
    {
        public int ColumnWidth { get; set; }
        public string ColumnName { get; set; } = string.Empty;
        public string ColumnDescription { get; set; } = string.Empty;
        public string ColumnDisplayFormat { get; set; } = string.Empty;
        public string ColumnGraphStyle { get; set; } = string.Empty;
        public int Line { get; set; }

        /// <summary>
        /// The only constructor assigns every property from its arguments, so the empty-string
        /// defaults are always replaced, even by null.
        /// </summary>
        public SoilTestReportColumn(string name, string description, int width, string displayFormat, string graphStyle, int line)
        {
            ColumnName = name;
            ColumnDescription = description;
            ColumnWidth = width;
            Line = line;
            ColumnDisplayFormat = displayFormat;
            ColumnGraphStyle = graphStyle;
        }
    }
}
