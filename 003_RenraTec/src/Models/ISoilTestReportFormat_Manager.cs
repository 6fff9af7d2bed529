using System.Collections.Generic;
using System.Linq;
using RenraTec.Reports;

namespace RenraTec.Models
{
    public static class ISoilTestReportFormat_Manager
    {
        /// <summary>
        /// The format's columns (version 1 or 2 data) as report columns; each column's row is its
        /// line. A format with no data gives no columns.
        /// </summary>
        public static List<SoilTestReportColumn> ReportColumns(ISoilTestReportFormat soilTestReportFormat)
        {
            var data = soilTestReportFormat.ISoilTestReportFormat_Data;
            var columns = (data as SoilTestReportFormat_Data_V2)?.Columns ?? (data as SoilTestReportFormat_Data_V1)?.Columns ?? new List<SoilTestReportFormat_Column_V1>();
            return columns.Select(c => new SoilTestReportColumn(c.ColumnName, c.ColumnDescription, c.ColumnWidth, c.ColumnDisplayFormat, c.ColumnGraphStyle, c.Row)).ToList();
        }

        /// <summary>
        /// The report comment of version 2 data; older versions have none.
        /// </summary>
        public static string GetReportComment(ISoilTestReportFormat soilTestReportFormat)
        {
            return (soilTestReportFormat.ISoilTestReportFormat_Data as SoilTestReportFormat_Data_V2)?.ReportComment ?? "";
        }
    }
}
