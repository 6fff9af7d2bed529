/*
 * Builds an XSL-FO stylesheet for a portrait soil test report and saves it to a file at letter
 * page size. SaveAs first assembles fixed parts: a page footer, a logo-and-title header and a
 * comment block. It then adds one for-each over Report/Fields/Field whose body is a per-field
 * table. GenerateFieldTable fills that table with one zone data table per distinct column line,
 * and GenerateGraphTable appends a three-column graph grid built through CreateGraphColumn,
 * CreateColumnTable and CreateExternalGraphicTableCell. The only thing passed between these
 * methods is the FieldTable, so the order in which SaveAs adds rows is their order on the page.
 */
using System.Collections.Generic;
using RenraTec.Models;

namespace RenraTec.Reports
{
    /// <summary>
    /// Holds no state, so every call to SaveAs builds a new stylesheet tree from scratch.
    /// </summary>
    public class SoilTestReportStyleSheet
    {
        /// <summary>
        /// ReportColumns decides which soil test columns appear in each field's zone tables and how
        /// they are grouped into lines. The report values themselves are not passed in; they come
        /// from XPath expressions evaluated against the report XML when the stylesheet is applied.
        /// </summary>
        public void SaveAs(string FileName, List<SoilTestReportColumn> ReportColumns, string ReportComment)
        {
            var doc = new XSLFO_StyleSheet { Portrait = true };

            // The footer's three columns sum to 253 (84 + 85 + 84), the same total used by the
            // comment table and each per-field table.
            var pageFooterTable = new XSLFO_Table();
            pageFooterTable.TableLayout = "fixed";
            pageFooterTable.bordertopcolor = "black";
            pageFooterTable.bordertopstyle = "solid";
            pageFooterTable.bordertopwidth = "thick";
            pageFooterTable.Columns.Add(new XSLFO_TableColumn(84));
            pageFooterTable.Columns.Add(new XSLFO_TableColumn(85));
            pageFooterTable.Columns.Add(new XSLFO_TableColumn(84));

            var pageFooterTableRow = new XSLFO_TableRow();
            var leftCell = new XSLFO_TableCell();
            leftCell.TextAlign = "left";
            var leftBlock = new XSLFO_Block();
            leftBlock.paddingtop = "1pt";
            // The date is read from the report XML at transform time rather than taken from a
            // parameter.
            leftBlock.Items.Add(new XSLFO_ValueOf("Report/ReportHeader/Date"));
            leftCell.Blocks.Add(leftBlock);
            pageFooterTableRow.Cells.Add(leftCell);

            var centerCell = new XSLFO_TableCell();
            pageFooterTableRow.Cells.Add(centerCell);
            centerCell.TextAlign = "center";
            var centerBlock = new XSLFO_Block();
            centerCell.Blocks.Add(centerBlock);
            centerBlock.paddingtop = "1pt";
            centerBlock.Items.Add(new XSLFO_String("Page "));
            // The page number and total page count are filled in by the formatter, giving text
            // such as "Page 2 of 5".
            centerBlock.Items.Add(new XSLFO_PageNumber());
            centerBlock.Items.Add(new XSLFO_String(" of "));
            centerBlock.Items.Add(new XSLFO_TotalPages());

            var firmCell = new XSLFO_TableCell();
            pageFooterTableRow.Cells.Add(firmCell);

            // A nested one-column table stacks the two consultant info lines, both right-aligned,
            // inside the third footer cell.
            var firmTable = new XSLFO_Table();
            firmCell.Items.Add(firmTable);
            firmTable.Columns.Add(new XSLFO_TableColumn(84));
            var firmRow1 = new XSLFO_TableRow();
            firmTable.Rows.Add(firmRow1);
            var firmLine1Cell = new XSLFO_TableCell();
            firmLine1Cell.TextAlign = "right";
            var firmLine1Block = new XSLFO_Block();
            firmLine1Block.paddingtop = "1pt";
            firmLine1Block.Items.Add(new XSLFO_ValueOf("Report/ReportHeader/ConsultantInfoLine1"));
            firmLine1Cell.Blocks.Add(firmLine1Block);
            firmRow1.Cells.Add(firmLine1Cell);
            var firmRow2 = new XSLFO_TableRow();
            firmTable.Rows.Add(firmRow2);
            var firmLine2Cell = new XSLFO_TableCell();
            firmLine2Cell.TextAlign = "right";
            var firmLine2Block = new XSLFO_Block();
            firmLine2Block.Items.Add(new XSLFO_ValueOf("Report/ReportHeader/ConsultantInfoLine2"));
            firmLine2Cell.Blocks.Add(firmLine2Block);
            firmRow2.Cells.Add(firmLine2Cell);

            pageFooterTable.Rows.Add(pageFooterTableRow);
            // The footer table goes into the page footer region, not the report body.
            doc.PageFooter.Items.Add(pageFooterTable);

            // The header is two columns: 60 wide for the logo and 190 wide for the heading.
            var reportHeadTable = new XSLFO_Table();
            reportHeadTable.SpaceAfterOptimum = "15pt";
            reportHeadTable.TableLayout = "fixed";
            reportHeadTable.Columns.Add(new XSLFO_TableColumn(60));
            reportHeadTable.Columns.Add(new XSLFO_TableColumn(190));

            var reportColumnTableRow = new XSLFO_TableRow();
            var logoCell = new XSLFO_TableCell();
            logoCell.DisplayAlign = "center";
            var logoBlock = new XSLFO_Block();
            logoBlock.textalign = "center";
            // The braces make the logo source an XSLT attribute value template, so the image path
            // is read from the ConsultantLogo element at transform time.
            var logo = new XSLFO_ExternalGraphic("{Report/ReportHeader/ConsultantLogo}");
            logo.Height = "25mm";
            logo.ContentHeight = "25mm";
            logo.ContentWidth = "auto";
            // Height is fixed at 25mm and width is automatic with uniform scaling, so logos of any
            // aspect ratio keep their proportions at that height.
            logo.Scaling = "uniform";
            logoBlock.Items.Add(logo);
            logoCell.Blocks.Add(logoBlock);
            reportColumnTableRow.Cells.Add(logoCell);

            var headingCell = new XSLFO_TableCell();

            // The heading cell holds its own two-column table (120 + 70), which places the title
            // and the farm name side by side above a thick bottom rule.
            var headingTable = new XSLFO_Table();
            headingTable.TableLayout = "fixed";
            headingTable.borderbottomcolor = "black";
            headingTable.borderbottomstyle = "solid";
            headingTable.borderbottomwidth = "thick";
            headingTable.Columns.Add(new XSLFO_TableColumn(120));
            headingTable.Columns.Add(new XSLFO_TableColumn(70));
            var headingTableRow = new XSLFO_TableRow();

            var reportCell = new XSLFO_TableCell();
            var reportBlock = new XSLFO_Block();
            reportBlock.fontsize = "14pt";
            reportBlock.fontfamily = "sans-serif";
            reportBlock.fontweight = "bold";
            reportBlock.lineheight = "40pt";
            reportBlock.textalign = "center";
            reportBlock.paddingbottom = "1pt";
            reportBlock.paddingtop = "40pt";
            reportBlock.Items.Add(new XSLFO_String("Soil Test Report"));
            reportCell.Blocks.Add(reportBlock);

            var farmNameCell = new XSLFO_TableCell();
            var farmNameBlock = new XSLFO_Block();
            // The farm name is set at 18pt, larger than the 14pt title, and uses the same 40pt
            // line height and padding as the title block.
            farmNameBlock.fontsize = "18pt";
            farmNameBlock.fontfamily = "sans-serif";
            farmNameBlock.fontweight = "bold";
            farmNameBlock.lineheight = "40pt";
            farmNameBlock.textalign = "center";
            farmNameBlock.paddingbottom = "1pt";
            farmNameBlock.paddingtop = "40pt";
            farmNameBlock.Items.Add(new XSLFO_ValueOf("Report/ReportHeader/FarmName"));
            farmNameCell.Blocks.Add(farmNameBlock);

            headingTableRow.Cells.Add(reportCell);
            headingTableRow.Cells.Add(farmNameCell);
            headingTable.Rows.Add(headingTableRow);

            headingCell.Items.Add(headingTable);
            reportColumnTableRow.Cells.Add(headingCell);

            reportHeadTable.Rows.Add(reportColumnTableRow);

            doc.ReportBody.Items.Add(reportHeadTable);

            // A 2-wide empty spacer column indents the comment within the 253 total (2 + 251).
            var reportCommentTable = new XSLFO_Table();
            reportCommentTable.Columns.Add(new XSLFO_TableColumn(2));
            reportCommentTable.Columns.Add(new XSLFO_TableColumn(251));

            var reportCommentRow = new XSLFO_TableRow();
            var reportCommentSpaceCell = new XSLFO_TableCell();
            var reportCommentSpaceBlock = new XSLFO_Block();
            reportCommentSpaceCell.Blocks.Add(reportCommentSpaceBlock);
            reportCommentRow.Cells.Add(reportCommentSpaceCell);

            var reportCommentRowValueCell = new XSLFO_TableCell();
            reportCommentRowValueCell.FontSize = "8pt";
            reportCommentRowValueCell.TextAlign = "left";
            var reportCommentRowValueBlock = new XSLFO_Block();
            reportCommentRowValueBlock.paddingtop = "1pt";
            reportCommentRowValueBlock.paddingbottom = "10pt";
            XSLFO_ValueOf valueReportComment = new XSLFO_ValueOf();
            // The comment text comes from the Report/ReportComment element of the XML.
            valueReportComment.Tag = "Report/ReportComment";
            reportCommentRowValueBlock.Items.Add(valueReportComment);

            reportCommentRowValueCell.Blocks.Add(reportCommentRowValueBlock);
            reportCommentRow.Cells.Add(reportCommentRowValueCell);
            reportCommentTable.Rows.Add(reportCommentRow);
            doc.ReportBody.Items.Add(reportCommentTable);

            // Everything added to fieldForEach repeats once per Field element. Paths inside it
            // that start with .// or lack a leading Report/ are evaluated relative to that Field.
            var fieldForEach = new XSLFO_ForEach();
            fieldForEach.Select = "Report/Fields/Field";

            var FieldTable = new XSLFO_Table();
            FieldTable.SpaceAfterOptimum = "5pt";
            FieldTable.Columns.Add(new XSLFO_TableColumn(253));
            // Setting keep-together to always asks the formatter not to split one field's table
            // across pages.
            FieldTable.keepTogether = "always";

            var FieldNameRow = new XSLFO_TableRow();
            FieldNameRow.FontWeight = "bold";
            FieldNameRow.FontSize = "8pt";
            FieldNameRow.TextAlign = "center";
            // prevent page break between field name and soil test data
            FieldNameRow.KeepWithNext = "always";
            var FieldCell = new XSLFO_TableCell();
            var FieldNameBlock = new XSLFO_Block();
            FieldNameBlock.paddingbottom = "2pt";
            FieldNameBlock.paddingtop = "2pt";
            FieldNameBlock.fontsize = "10pt";
            FieldNameBlock.fontweight = "bold";
            FieldNameBlock.textalign = "left";
            XSLFO_ValueOf f = new XSLFO_ValueOf();
            // .//FieldName matches a FieldName element anywhere under the current Field.
            f.Tag = ".//FieldName";
            FieldNameBlock.Items.Add(f);
            FieldCell.Blocks.Add(FieldNameBlock);

            var SoilTestDateBlock = new XSLFO_Block();
            SoilTestDateBlock.paddingbottom = "2pt";
            SoilTestDateBlock.paddingtop = "2pt";
            SoilTestDateBlock.fontsize = "8pt";
            SoilTestDateBlock.textalign = "left";
            XSLFO_ValueOf sampledate = new XSLFO_ValueOf();
            sampledate.Tag = ".//MostRecentSoilTestDate";
            SoilTestDateBlock.Items.Add(new XSLFO_String("Soil Test Date: "));
            SoilTestDateBlock.Items.Add(sampledate);
            FieldCell.Blocks.Add(SoilTestDateBlock);


            FieldNameRow.Cells.Add(FieldCell);

            FieldTable.Rows.Add(FieldNameRow);

            // Adds one conditional row per distinct column line; each row holds a zone data table.
            GenerateFieldTable(ReportColumns, FieldTable);

            // An empty row separates the zone tables from the graph section; XSL-FO allows no
            // row without a cell, so it holds one empty cell.
            FieldTable.Rows.Add(new XSLFO_TableRow() { Cells = { new XSLFO_TableCell() { Blocks = { new XSLFO_Block() } } } });

            // The graph section follows the spacer row and is left out entirely for a field that
            // has no graphs.
            GenerateGraphTable(FieldTable);

            fieldForEach.Items.Add(FieldTable);

            doc.ReportBody.Items.Add(fieldForEach);

            // The whole tree is written out only here, at letter page size.
            doc.SaveAs(FileName, XSLFO_PageSize.Letter);
        }

        /// <summary>
        /// Turns the column setup into one zone data table per Line value and appends each to
        /// FieldTable as a row wrapped in an XSLT if. Columns listed in SubSoilExclusions are
        /// dropped first. Only the first line's table gets the Zone and Depth columns; later lines
        /// start with just the 14-wide leading column. If no columns remain after filtering,
        /// nothing is added.
        /// </summary>
        static void GenerateFieldTable(List<SoilTestReportColumn> reportColumns, XSLFO_Table FieldTable)
        {
            //Remove columns that we don't want on the report.

            var includeReportColumns = new List<SoilTestReportColumn>();
            foreach (SoilTestReportColumn reportColumn in reportColumns)
            {
                // Exclusion matches on ColumnName alone, so an excluded name is dropped from every
                // line it appears on.
                if (!SoilTestReportXML.SubSoilExclusions.Contains(reportColumn.ColumnName))
                {
                    includeReportColumns.Add(reportColumn);
                }
            }

            //Get a list of all lines on the column setup.
            var lines = new List<int>();
            foreach (SoilTestReportColumn reportColumn in includeReportColumns)
            {
                if (!lines.Contains(reportColumn.Line))
                {
                    lines.Add(reportColumn.Line);
                }
            }

            //Loop through the lines and create columns. If there are no columns for a particular line we still need to
            //add a white space so when we create the rows they will be aligned correctly.
            var firstLine = true;

            foreach (var line in lines)
            {
                // columnWidth totals the widths laid out for this line, so that a filler column
                // can bring the total up to 253.
                int columnWidth = 0;

                XSLFO_Table FieldAreaTable = new XSLFO_Table();

                XSLFO_TableColumn FieldAreaColumn0 = new XSLFO_TableColumn(14);
                FieldAreaTable.Columns.Add(FieldAreaColumn0);
                columnWidth += 14;
                // First-line example: the fixed 14 + 27 + 16, plus columns of 40 and 50, gives
                // 147, so a filler of 253 - 147 = 106 is added. Later lines skip the 27 and 16.
                if (firstLine)
                {
                    XSLFO_TableColumn FieldAreaColumn1 = new XSLFO_TableColumn(27);
                    FieldAreaTable.Columns.Add(FieldAreaColumn1);
                    columnWidth += 27;
                    XSLFO_TableColumn FieldAreaColumn3 = new XSLFO_TableColumn(16);
                    FieldAreaTable.Columns.Add(FieldAreaColumn3);
                    columnWidth += 16;
                }

                foreach (SoilTestReportColumn r in includeReportColumns)
                {
                    if (r.Line == line)
                    {
                        XSLFO_TableColumn FieldAreaColumns = new XSLFO_TableColumn(r.ColumnWidth);
                        FieldAreaTable.Columns.Add(FieldAreaColumns);
                        columnWidth += r.ColumnWidth;
                    }
                }

                int w = 253;

                bool dummyCol = false;
                // When the total is 253 or more, no filler is added and the widths are left as
                // they are.
                if (columnWidth < w)
                {
                    FieldAreaTable.Columns.Add(new XSLFO_TableColumn(w - columnWidth));
                    dummyCol = true;
                }

                FieldAreaTable.Body.BackgroundColor = "#DCDCDC";
                FieldAreaTable.Body.BorderColor = "black";
                FieldAreaTable.Body.BorderStyle = "solid";
                FieldAreaTable.Body.BorderWidth = "thin";

                FieldAreaTable.SpaceAfterOptimum = "5pt";

                XSLFO_ForEach FieldLevelForEach = new XSLFO_ForEach();
                // The selection is relative to the current Field, so each FieldArea of that field
                // becomes one data row.
                FieldLevelForEach.Select = "FieldAreas/FieldArea";

                XSLFO_TableRow FieldAreaTableRow = new XSLFO_TableRow();

                XSLFO_TableCell FieldAreaTableCell = new XSLFO_TableCell();

                    // The data table repeats the same column widths in the same order, filler
                    // included, so that header and data cells line up with its column list.
                    XSLFO_Table FieldAreaDataTable = new XSLFO_Table();
                    FieldAreaDataTable.TableLayout = "fixed";

                    FieldAreaDataTable.Body.BorderColor = "black";
                    FieldAreaDataTable.Body.BorderStyle = "solid";
                    FieldAreaDataTable.Body.BorderWidth = "thin";
                    FieldAreaDataTable.FontSize = "10pt";

                    XSLFO_TableColumn FieldAreaDataTableColumn0 = new XSLFO_TableColumn(14);
                    FieldAreaDataTable.Columns.Add(FieldAreaDataTableColumn0);
                    if (firstLine)
                    {
                        XSLFO_TableColumn FieldAreaDataTableColumn1 = new XSLFO_TableColumn(27);
                        FieldAreaDataTable.Columns.Add(FieldAreaDataTableColumn1);

                        XSLFO_TableColumn FieldAreaDataTableColumn3 = new XSLFO_TableColumn(16);
                        FieldAreaDataTable.Columns.Add(FieldAreaDataTableColumn3);
                    }

                    foreach (SoilTestReportColumn r in includeReportColumns)
                    {
                        if (r.Line == line)
                        {
                            XSLFO_TableColumn FieldAreaDataTableColumnCols = new XSLFO_TableColumn(r.ColumnWidth);
                            FieldAreaDataTable.Columns.Add(FieldAreaDataTableColumnCols);
                        }
                    }

                    if (dummyCol)
                    {
                        // dummyCol is true only when columnWidth was below 253, so w - columnWidth
                        // is positive here.
                        FieldAreaDataTable.Columns.Add(new XSLFO_TableColumn(w - columnWidth));
                    }

                    XSLFO_TableHeader FieldAreaDataHeader = new XSLFO_TableHeader();
                    XSLFO_TableRow FieldAreaDataHeaderRow = new XSLFO_TableRow();
                FieldAreaDataTable.Header = FieldAreaDataHeader;
                    FieldAreaDataHeader.Items.Add(FieldAreaDataHeaderRow);
                    FieldAreaDataHeaderRow.FontSize = "10pt";
                    FieldAreaDataHeaderRow.TextAlign = "center";
                    // This empty header cell sits over the 14-wide leading column.
                    XSLFO_TableCell FieldAreaDataHeaderCellDate = new XSLFO_TableCell();
                    XSLFO_Block FieldAreaDataDateBlock = new XSLFO_Block();
                    FieldAreaDataHeaderCellDate.Blocks.Add(FieldAreaDataDateBlock);
                    FieldAreaDataHeaderRow.Cells.Add(FieldAreaDataHeaderCellDate);

                FieldAreaDataTable.SpaceAfterOptimum = "5pt";

                if (firstLine)
                    {
                        XSLFO_TableCell FieldAreaDataHeaderCellZone = new XSLFO_TableCell();
                        FieldAreaDataHeaderCellZone.TextAlign = "left";
                        XSLFO_Block FieldAreaDataZoneBlock = new XSLFO_Block();
                        FieldAreaDataZoneBlock.paddingtop = "3pt";
                        FieldAreaDataZoneBlock.paddingbottom = "3pt";


                        FieldAreaDataHeaderCellZone.Blocks.Add(FieldAreaDataZoneBlock);
                        FieldAreaDataZoneBlock.Items.Add(new XSLFO_String("Zone"));
                        FieldAreaDataHeaderRow.Cells.Add(FieldAreaDataHeaderCellZone);


                        XSLFO_TableCell FieldAreaDataHeaderCellDepth = new XSLFO_TableCell();
                        FieldAreaDataHeaderCellDepth.TextAlign = "left";

                        XSLFO_Block FieldAreaDataDepthBlock = new XSLFO_Block();
                        FieldAreaDataDepthBlock.paddingtop = "3pt";
                        FieldAreaDataDepthBlock.paddingbottom = "3pt";
                        FieldAreaDataHeaderCellDepth.Blocks.Add(FieldAreaDataDepthBlock);
                        FieldAreaDataDepthBlock.Items.Add(new XSLFO_String("Depth"));
                        FieldAreaDataHeaderRow.Cells.Add(FieldAreaDataHeaderCellDepth);
                    }

                    FieldAreaDataHeader.BackgroundColor = "#DCDCDC";
                    FieldAreaDataHeader.BorderColor = "black";
                    FieldAreaDataHeader.BorderStyle = "solid";
                    FieldAreaDataHeader.BorderWidth = "thin";

                    foreach (SoilTestReportColumn r in includeReportColumns)
                    {
                        if (r.Line == line)
                        {
                            XSLFO_TableCell FieldAreaDataHeaderCellName = new XSLFO_TableCell();

                            XSLFO_Block FieldAreaDataNameBlock = new XSLFO_Block();
                            FieldAreaDataNameBlock.paddingtop = "3pt";
                            FieldAreaDataNameBlock.paddingbottom = "3pt";
                            string colDesc = r.ColumnDescription;
                            // An empty description falls back to a lookup by ColumnName. A
                            // description of exactly "Space" becomes a blank heading, while the
                            // column still gets its value cell below.
                            if (colDesc == "")
                            {
                                colDesc = ISoilTestReport_Manager.GetSoilTestColumnDescription(r.ColumnName);
                            }
                            if (colDesc == "Space")
                                colDesc = "";
                            FieldAreaDataNameBlock.Items.Add(new XSLFO_String(colDesc));
                            FieldAreaDataHeaderCellName.Blocks.Add(FieldAreaDataNameBlock);
                            FieldAreaDataHeaderRow.Cells.Add(FieldAreaDataHeaderCellName);
                        }
                    }
                    XSLFO_TableRow FieldAreaDataRow = new XSLFO_TableRow();
                    FieldAreaDataRow.FontWeight = "bold";
                    FieldAreaDataRow.TextAlign = "center";
                    FieldAreaDataRow.FontSize = "10pt";
                // Keep-with-next on every data row asks the formatter not to break the page
                // between zone rows or before the footer row.
                FieldAreaDataRow.KeepWithNext = "always";

                XSLFO_TableCell FieldAreaDataRowCellDate = new XSLFO_TableCell();
                    XSLFO_Block DateBlock = new XSLFO_Block();
                    FieldAreaDataRowCellDate.Blocks.Add(DateBlock);
                    FieldAreaDataRow.Cells.Add(FieldAreaDataRowCellDate);

                    // The footer row receives one reference to the empty date cell for every cell
                    // added to the data row, so both rows end up with the same cell count.
                    XSLFO_TableRow FieldAreaFooterRow = new XSLFO_TableRow();
                    FieldAreaFooterRow.Cells.Add(FieldAreaDataRowCellDate);

                    // only need to include this the first time.
                    if (firstLine)
                    {
                        XSLFO_TableCell FieldAreaDataRowCellZone = new XSLFO_TableCell();

                        FieldAreaDataRowCellZone.TextAlign = "left";
                        XSLFO_Block ZoneNameBlock = new XSLFO_Block();
                        ZoneNameBlock.paddingtop = "2pt";
                        // AreaName and SampleDepth are read relative to the current FieldArea.
                        ZoneNameBlock.Items.Add(new XSLFO_ValueOf(".//AreaName"));
                        FieldAreaDataRowCellZone.Blocks.Add(ZoneNameBlock);
                        FieldAreaDataRow.Cells.Add(FieldAreaDataRowCellZone);
                        FieldAreaFooterRow.Cells.Add(FieldAreaDataRowCellDate);

                        XSLFO_TableCell FieldAreaDataRowCellDepth = new XSLFO_TableCell();

                        FieldAreaDataRowCellDepth.TextAlign = "left";
                        XSLFO_Block FieldAreaDataDepthBlockRow = new XSLFO_Block();
                        FieldAreaDataDepthBlockRow.paddingtop = "2pt";
                        FieldAreaDataDepthBlockRow.Items.Add(new XSLFO_ValueOf(".//SampleDepth"));
                        FieldAreaDataRowCellDepth.Blocks.Add(FieldAreaDataDepthBlockRow);
                        FieldAreaDataRow.Cells.Add(FieldAreaDataRowCellDepth);
                        FieldAreaFooterRow.Cells.Add(FieldAreaDataRowCellDate);
                    }


                    foreach (SoilTestReportColumn r in includeReportColumns)
                    {
                        if (r.Line == line)
                        {
                            XSLFO_TableCell FieldAreaDataRowCellColumns = new XSLFO_TableCell();
                            FieldAreaDataRowCellColumns.TextAlign = "center";

                            XSLFO_Block FieldAreaDataRowBlockColumns = new XSLFO_Block();
                            FieldAreaDataRowBlockColumns.paddingtop = "2pt";
                            XSLFO_ValueOf rright = new XSLFO_ValueOf();
                            // The value is found by treating ColumnName as an element name under
                            // the FieldArea, so every ColumnName must be a valid XML element name.
                            rright.Tag = ".//" + r.ColumnName;
                            FieldAreaDataRowBlockColumns.Items.Add(rright);
                            FieldAreaDataRowCellColumns.Blocks.Add(FieldAreaDataRowBlockColumns);
                            FieldAreaDataRow.Cells.Add(FieldAreaDataRowCellColumns);
                            FieldAreaFooterRow.Cells.Add(FieldAreaDataRowCellDate);
                        }
                    }

                    // This empty cell fills the filler column so the data row matches the column
                    // list.
                    if (dummyCol)
                    {
                        XSLFO_TableCell FieldAreaDataRowCellColumns = new XSLFO_TableCell();
                        XSLFO_Block FieldAreaDataRowBlockColumns = new XSLFO_Block();
                        FieldAreaDataRowCellColumns.Blocks.Add(FieldAreaDataRowBlockColumns);
                        FieldAreaDataRow.Cells.Add(FieldAreaDataRowCellColumns);
                        FieldAreaFooterRow.Cells.Add(FieldAreaDataRowCellDate);
                    }

                    FieldAreaTableRow.Cells.Add(FieldAreaTableCell);
                    FieldAreaTableCell.Items.Add(FieldAreaDataTable);

                    // The table's rows are the for-each, giving one row per field area, followed
                    // by the single empty footer row.
                    FieldAreaDataTable.Rows.Add(FieldLevelForEach);
                    FieldLevelForEach.Items.Add(FieldAreaDataRow);

                    FieldAreaDataTable.Rows.Add(FieldAreaFooterRow);

                    //We need to use an if statement to prevent the fields with 0 rows from populating.
                    XSLFO_If FieldRowXSLTIfStatement = new XSLFO_If();
                    FieldRowXSLTIfStatement.Test = "count(FieldAreas/FieldArea) &gt; 0";
                    FieldRowXSLTIfStatement.Items.Add(FieldAreaTableRow);

                    FieldTable.Rows.Add(FieldRowXSLTIfStatement);
                    // Cleared after the first line so that only the first table gets the Zone and
                    // Depth columns.
                    firstLine = false;
            }
        }


        /// <summary>
        /// Appends to FieldTable one XSLT if that holds the Soil History heading, the graph grid
        /// and the zones legend, so all three appear together or not at all.
        /// </summary>
        static void GenerateGraphTable(XSLFO_Table FieldTable)
        {
            var graphHeaderRow = GenerateHistoryHeading();

            var graphsTable = new XSLFO_Table();

            // Three 85-wide columns; CreateGraphColumn deals the graphs across them.
            graphsTable.Columns.Add(new XSLFO_TableColumn(85));
            graphsTable.Columns.Add(new XSLFO_TableColumn(85));
            graphsTable.Columns.Add(new XSLFO_TableColumn(85));

            var graphsRow = new XSLFO_TableRow();

            CreateGraphColumn(graphsRow, 0);
            CreateGraphColumn(graphsRow, 1);
            CreateGraphColumn(graphsRow, 2);

            graphsTable.Rows.Add(graphsRow);

            var graphsRowWrapper = new XSLFO_TableRow();

            var graphsCellWrapper = new XSLFO_TableCell();
            graphsRowWrapper.Cells.Add(graphsCellWrapper);
            graphsCellWrapper.Items.Add(graphsTable);
            // Keep-with-next ties the graph grid to the legend row that follows it.
            graphsRowWrapper.KeepWithNext = "always";

            // need to wrap our graphs and heading in the one "If" statement so if we don't have any graphs
            // we don't write any of it to page

            var xsltIf = new XSLFO_If();
            // The test counts Graph children of the Graphs element under the current Field.
            xsltIf.Test = "count(Graphs/Graph) &gt; 0";

            xsltIf.Items.Add(graphHeaderRow);
            xsltIf.Items.Add(graphsRowWrapper);

            var zoneLegendRow = new XSLFO_TableRow();
            // ZonesLegend is read from the current Field through the brace template; a width of
            // 160 gives a 160mm content width, a 155mm max width and no bottom padding.
            var zoneLegendCell = CreateExternalGraphicTableCell("ZonesLegend", 160, 0);

            zoneLegendRow.Cells.Add(zoneLegendCell);
            xsltIf.Items.Add(zoneLegendRow);

            FieldTable.Rows.Add(xsltIf);
        }

        /// <summary>
        /// Builds the single-cell Soil History heading row; keep-with-next holds it on the same
        /// page as the graph grid that follows it inside the if.
        /// </summary>
        static XSLFO_TableRow GenerateHistoryHeading()
        {
            var heading = new XSLFO_TableCell();
            heading.TextAlign = "center";

            var headingBlock = new XSLFO_Block();
            headingBlock.fontsize = "14pt";
            headingBlock.fontfamily = "sans-serif";
            headingBlock.fontweight = "bold";
            headingBlock.paddingtop = "5pt";
            headingBlock.paddingbottom = "5pt";
            headingBlock.Items.Add(new XSLFO_String("Soil History"));
            heading.Blocks.Add(headingBlock);
            var headerRow = new XSLFO_TableRow() {
                Cells = { heading },
                KeepWithNext = "always"
            };
            return headerRow;
        }

        /// <summary>
        /// Adds one cell to row holding a one-column table whose rows come from a for-each taking
        /// every third graph, starting at position column + 1. With seven sibling Graph elements,
        /// column 0 gets 1, 4 and 7, column 1 gets 2 and 5, and column 2 gets 3 and 6, so the
        /// graphs fill the grid left to right, one row at a time.
        /// </summary>
        static void CreateGraphColumn(XSLFO_TableRow row, int column)
        {
            var graphTableColumn = CreateColumnTable(row);

            var graphsForEach = new XSLFO_ForEach();
            // (position() - 1) mod 3 only yields 0, 1 or 2, so column must be one of those values
            // to select anything.
            graphsForEach.Select = "Graphs//Graph[(position() - 1) mod 3 = " + column + "]";

            graphTableColumn.Rows.Add(graphsForEach);

            var graphRow = new XSLFO_TableRow();
            // Each graph's image source comes from its Path element; the width of 85 matches the
            // column, and 10pt of space is left below each image.
            var graphCell = CreateExternalGraphicTableCell(".//Path", 85, 10);

            graphRow.Cells.Add(graphCell);
            graphsForEach.Items.Add(graphRow);
        }

        /// <summary>
        /// Adds a new cell to row and returns the one-column (85) table placed inside it, so the
        /// caller can add rows to it.
        /// </summary>
        static XSLFO_Table CreateColumnTable(XSLFO_TableRow row)
        {
            var table = new XSLFO_Table();
            var cell = new XSLFO_TableCell();
            row.Cells.Add(cell);
            cell.Items.Add(table);
            var col = new XSLFO_TableColumn(85);
            table.Columns.Add(col);
            return table;
        }

        /// <summary>
        /// Builds a centered cell holding one external image whose source is path evaluated through
        /// an attribute value template. Width 85 with padding 10 gives content-width 85mm,
        /// max-width 80mm and 10pt of bottom padding.
        /// </summary>
        static XSLFO_TableCell CreateExternalGraphicTableCell(string path, int width, int padding)
        {
            var cell1 = new XSLFO_TableCell() { DisplayAlign = "center" };
            var imageBlock = new XSLFO_Block();
            imageBlock.textalign = "center";
            imageBlock.paddingbottom = padding + "pt";
            var externalImage = new XSLFO_ExternalGraphic("{" + path + "}");
            // The max width is always 5mm less than the content width, and uniform scaling keeps
            // the image's aspect ratio.
            externalImage.MaxWidth = (width - 5) + "mm";
            externalImage.ContentWidth = width + "mm";
            externalImage.Scaling = "uniform";

            imageBlock.Items.Add(externalImage);
            cell1.Blocks.Add(imageBlock);

            return cell1;
        }

    }
}
