/*
 * Writes the collected image rows to a CSV file at the export path. It adds the All_Weeds summary
 * column first, so that column appears in both the headings and the rows.
 */
using RenraTec.CSV;

namespace RenraTec.GIS.SybebexCam
{
    public class SYBEBEXCamImageExporterCSV :SYBEBEXCamImageExporter
    {
        private CRCSV csv;

        public SYBEBEXCamImageExporterCSV(string exportPath) : base(exportPath)
        {
            this.csv = new CRCSV();
        }

        public override void Export()
        {
            this.AddSummaryColumns();
            this.csv.AddHeadings(this.GetColumnHeadings());
            var rows = this.GetRows();
            foreach(var row in rows)
            {
                this.csv.AddRows(row);
            }

            this.csv.Save(this.exportPath);
        }
    }
}
