/*
 * Holds the default body font size (8pt) and column widths for a fertility report, every width
 * starting at 20.
 */
using System;

namespace RenraTec.Reports {
    internal class FertilityReportBodyStyle {
        public String FontSize = "8pt";
        public int FieldNameColumnWidth = 20;
        public int AcresWidth = 20;
        public int CropYearWidths = 20;
        public int BlendWidth = 20;
        public int NPKSWidth = 20;
        public int CostWidth = 20;
    }

}
