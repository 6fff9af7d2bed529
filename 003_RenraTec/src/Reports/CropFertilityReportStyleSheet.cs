/*
 * Builds an XSL-FO stylesheet for a crop fertility plan report and saves it to a file. SaveAs
 * assembles one object tree under a single XSLFO_StyleSheet: a page footer, then five body
 * sections in this order: a logo and title header, a field-by-crop-by-blend table, a product
 * summary, per-section blend summaries and a fertilizer cost summary. Only two things are taken
 * from the plan object itself: the blend list, which sets the number and headings of the blend
 * columns and picks a width preset, and the crop year used in two column headings. Every other
 * visible value is an XPath expression, such as "Report/Fields/Field" or ".//Acres", evaluated
 * later against the report's data document. ValueOfCell is a small factory for the centered,
 * wrapping single-value cells used in each field row.
 */
using RenraTec;
using RenraTec.Models;

namespace RenraTec.Reports
{
    /// <summary>
    /// Has no fields, so repeated SaveAs calls share no state; each call rebuilds the whole
    /// stylesheet tree from scratch.
    /// </summary>
    public class CropFertilityReportStyleSheet
    {
        /// <summary>
        /// Expects fp to be non-null and its blend list to be readable more than once, because the
        /// count and the entries are read four separate times and must agree for the header cells,
        /// body cells and column definitions to line up. FileName and pageSize are used only by the
        /// final SS.SaveAs call, so nothing is written to disk until the whole tree has been built.
        /// </summary>
        public void SaveAs(string FileName, IFertilityPlan fp, XSLFO_PageSize pageSize)
        {
            // Root of every element created below. Orientation is fixed to portrait here, while
            // the page size is supplied only when the stylesheet is saved at the end.
            XSLFO_StyleSheet SS = new XSLFO_StyleSheet();
            SS.Portrait = true;

            // Add a PageFooter to the StyleSheet
            XSLFO_Table FT = new XSLFO_Table();
            // The footer is a fixed-layout table with three columns of 84, 85 and 84 (253 in
            // total). Fixed layout takes the widths from these column definitions instead of
            // measuring content, and the thick top border draws a rule above the footer on each
            // page.
            FT.TableLayout = "fixed";
            FT.bordertopcolor = "black";
            FT.bordertopstyle = "solid";
            FT.bordertopwidth = "thick";
            FT.Columns.Add(new XSLFO_TableColumn(84));
            FT.Columns.Add(new XSLFO_TableColumn(85));
            FT.Columns.Add(new XSLFO_TableColumn(84));
            // TR is the footer's only row. It is filled cell by cell and is attached to FT only
            // near the end of the footer block, after all three cells exist.
            XSLFO_TableRow TR = new XSLFO_TableRow();
            XSLFO_TableCell TC = new XSLFO_TableCell();
            TC.TextAlign = "left";
            XSLFO_Block B = new XSLFO_Block();
            B.paddingtop = "1pt";
            // An absolute path, so the date comes from the report header of the data document, not
            // from anything in fp.
            B.Items.Add(new XSLFO_ValueOf("Report/ReportHeader/Date"));
            TC.Blocks.Add(B);
            TR.Cells.Add(TC);
            // Reassigning TC starts a new cell; the left cell already added to TR stays in the
            // row. This center cell is added to the row before its alignment and block are set.
            TC = new XSLFO_TableCell();
            TR.Cells.Add(TC);
            TC.TextAlign = "center";
            B = new XSLFO_Block();
            TC.Blocks.Add(B);
            B.paddingtop = "1pt";
            // Four inline items make one line: a fixed "Page ", the current page number, " of ",
            // then the total page count, giving for example "Page 3 of 7".
            B.Items.Add(new XSLFO_String("Page "));
            B.Items.Add(new XSLFO_PageNumber());
            B.Items.Add(new XSLFO_String(" of "));
            B.Items.Add(new XSLFO_TotalPages());
            TC = new XSLFO_TableCell();
            TR.Cells.Add(TC);
            // The right-hand footer cell holds a nested one-column table of width 84, the same as
            // the outer third column, so that the two consultant lines stack vertically,
            // right-aligned.
            XSLFO_Table T = new XSLFO_Table();
            TC.Items.Add(T);
            T.Columns.Add(new XSLFO_TableColumn(84));
            T.TableLayout = "fixed";
            XSLFO_TableRow L1 = new XSLFO_TableRow();
            T.Rows.Add(L1);
            TC = new XSLFO_TableCell();
            TC.TextAlign = "right";
            B = new XSLFO_Block();
            B.paddingtop = "1pt";
            B.Items.Add(new XSLFO_ValueOf("Report/ReportHeader/ConsultantInfoLine1"));
            TC.Blocks.Add(B);
            L1.Cells.Add(TC);
            // The second consultant line uses the same shape as the first, but its block gets no
            // top padding, so it sits directly below line one.
            XSLFO_TableRow L2 = new XSLFO_TableRow();
            T.Rows.Add(L2);
            TC = new XSLFO_TableCell();
            TC.TextAlign = "right";
            B = new XSLFO_Block();
            B.Items.Add(new XSLFO_ValueOf("Report/ReportHeader/ConsultantInfoLine2"));
            TC.Blocks.Add(B);
            L2.Cells.Add(TC);
            // The finished row is attached only now, and the table is placed in the page footer
            // instead of the report body, so it is laid out on each page rather than once.
            FT.Rows.Add(TR);
            SS.PageFooter.Items.Add(FT);

            // Add a report header to StyleSheet
            XSLFO_Table Header = new XSLFO_Table();
            // The report header is a two-column table (60 + 190 = 250): logo on the left, and
            // title plus farm name on the right. The 15pt space after separates it from the main
            // field table.
            Header.SpaceAfterOptimum = "15pt";
            Header.TableLayout = "fixed";
            Header.Columns.Add(new XSLFO_TableColumn(60));
            Header.Columns.Add(new XSLFO_TableColumn(190));
            XSLFO_TableRow TR1 = new XSLFO_TableRow();
            XSLFO_TableCell TC1 = new XSLFO_TableCell();
            // Vertically centers the logo within the row height, which is set by the taller title
            // cell beside it.
            TC1.DisplayAlign = "center";
            XSLFO_Block B1 = new XSLFO_Block();
            B1.textalign = "center";
            // The braces make the source path an expression evaluated inside an attribute value,
            // XSLT style, so each report can show its own consultant logo.
            XSLFO_ExternalGraphic G = new XSLFO_ExternalGraphic("{Report/ReportHeader/ConsultantLogo}");
            // The graphic area is 25mm tall with content scaled to 24mm. Auto width with uniform
            // scaling keeps the logo's aspect ratio.
            G.Height = "25mm";
            G.ContentHeight = "24mm";
            G.ContentWidth = "auto";
            G.Scaling = "uniform";
            B1.Items.Add(G);
            TC1.Blocks.Add(B1);
            TR1.Cells.Add(TC1);
            // The right header cell holds a nested two-column table (120 + 70 = 190, the same as
            // the outer second column). Its thick bottom border underlines the title and farm name
            // together.
            XSLFO_TableCell TC2 = new XSLFO_TableCell();
            XSLFO_Table Table2 = new XSLFO_Table();
            Table2.TableLayout = "fixed";
            Table2.borderbottomcolor = "black";
            Table2.borderbottomstyle = "solid";
            Table2.borderbottomwidth = "thick";
            Table2.Columns.Add(new XSLFO_TableColumn(120));
            Table2.Columns.Add(new XSLFO_TableColumn(70));
            XSLFO_TableRow Table2Row1 = new XSLFO_TableRow();
            XSLFO_TableCell Table2Cell1 = new XSLFO_TableCell();
            // Title block: 14pt bold sans-serif, centered, with 40pt top padding and a 40pt line
            // height that push the text down toward the underline.
            XSLFO_Block b = new XSLFO_Block();
            b.fontsize = "14pt";
            b.fontfamily = "sans-serif";
            b.fontweight = "bold";
            b.lineheight = "40pt";
            b.textalign = "center";
            b.paddingbottom = "1pt";
            b.paddingtop = "40pt";
            Table2Cell1.Blocks.Add(b);
            // V1 is built with no argument and its path is assigned afterwards through Tag, the
            // same result as passing the path to the constructor. ".//" finds a FertilityPlanTitle
            // element at any depth below the current context.
            XSLFO_ValueOf V1 = new XSLFO_ValueOf();
            b.Items.Add(V1);
            V1.Tag = ".//FertilityPlanTitle";
            XSLFO_TableCell Table2Cell2 = new XSLFO_TableCell();
            XSLFO_Block farmNameBlock = new XSLFO_Block();
            // The farm name uses the same layout as the title but is larger, 18pt against 14pt.
            farmNameBlock.fontsize = "18pt";
            farmNameBlock.fontfamily = "sans-serif";
            farmNameBlock.fontweight = "bold";
            farmNameBlock.lineheight = "40pt";
            farmNameBlock.textalign = "center";
            farmNameBlock.paddingbottom = "1pt";
            farmNameBlock.paddingtop = "40pt";
            farmNameBlock.Items.Add(new XSLFO_ValueOf("Report/ReportHeader/FarmName"));
            Table2Cell2.Blocks.Add(farmNameBlock);
            // Cells are added in column order, so the title lands in the 120-wide column and the
            // farm name in the 70-wide one.
            Table2Row1.Cells.Add(Table2Cell1);
            Table2Row1.Cells.Add(Table2Cell2);
            Table2.Rows.Add(Table2Row1);
            TC2.Items.Add(Table2);
            TR1.Cells.Add(TC2);
            Header.Rows.Add(TR1);
            // The order of the ReportBody.Items.Add calls sets the order of the sections on the
            // page. This header is added first, ahead of the main table, the product summary, the
            // blend sections and the cost summary.
            SS.ReportBody.Items.Add(Header);

            // These are our Body styles for use in the table of Fields/Crops/Blends below.

            FertilityReportBodyStyle oneBlendStyle = new FertilityReportBodyStyle(), twoBlendsStyle = new FertilityReportBodyStyle(), threeBlendsStyle = new FertilityReportBodyStyle(), fourBlendsStyle = new FertilityReportBodyStyle(), fiveBlendsStyle = new FertilityReportBodyStyle(), sixBlendsStyle = new FertilityReportBodyStyle(), sevenBlendsStyle = new FertilityReportBodyStyle(), eightBlendsStyle = new FertilityReportBodyStyle();
            // For the largest preset, the total width is 40 + 15 + 27·2 + 25·n + 20 + 24 = 153 +
            // 25n. With 4 blends that is 253, the same as the footer width. With 0 blends it is
            // 153.
            oneBlendStyle.FontSize = "10pt";
            oneBlendStyle.FieldNameColumnWidth = 40;
            oneBlendStyle.AcresWidth = 15;
            oneBlendStyle.CropYearWidths = 27;
            oneBlendStyle.BlendWidth = 25;
            oneBlendStyle.NPKSWidth = 20;
            oneBlendStyle.CostWidth = 24;

            // Used when there are exactly 5 blends: 40 + 12 + 54 + 21·5 + 20 + 22 = 253.
            twoBlendsStyle.FontSize = "9pt";
            twoBlendsStyle.FieldNameColumnWidth = 40;
            twoBlendsStyle.AcresWidth = 12;
            twoBlendsStyle.CropYearWidths = 27;
            twoBlendsStyle.BlendWidth = 21;
            twoBlendsStyle.NPKSWidth = 20;
            twoBlendsStyle.CostWidth = 22;

            // Used at 6 blends: 36 + 10 + 44 + 20·6 + 20 + 20 = 250, with the font dropped to 8pt.
            threeBlendsStyle.FontSize = "8pt";
            threeBlendsStyle.FieldNameColumnWidth = 36;
            threeBlendsStyle.AcresWidth = 10;
            threeBlendsStyle.CropYearWidths = 22;
            threeBlendsStyle.BlendWidth = 20;
            threeBlendsStyle.NPKSWidth = 20;
            threeBlendsStyle.CostWidth = 20;

            // Used at 7 blends: 36 + 10 + 42 + 18·7 + 18 + 18 = 250, at 7pt.
            fourBlendsStyle.FontSize = "7pt";
            fourBlendsStyle.FieldNameColumnWidth = 36;
            fourBlendsStyle.AcresWidth = 10;
            fourBlendsStyle.CropYearWidths = 21;
            fourBlendsStyle.BlendWidth = 18;
            fourBlendsStyle.NPKSWidth = 18;
            fourBlendsStyle.CostWidth = 18;

            // Used at 8 blends, 32 + 10 + 38 + 17·8 + 17 + 17 = 250, and also by the default case
            // for 12 or more blends.
            fiveBlendsStyle.FontSize = "7pt";
            fiveBlendsStyle.FieldNameColumnWidth = 32;
            fiveBlendsStyle.AcresWidth = 10;
            fiveBlendsStyle.CropYearWidths = 19;
            fiveBlendsStyle.BlendWidth = 17;
            fiveBlendsStyle.NPKSWidth = 17;
            fiveBlendsStyle.CostWidth = 17;

            // Used at 9 blends: 32 + 10 + 34 + 17·9 + 17 + 17 = 263.
            sixBlendsStyle.FontSize = "7pt";
            sixBlendsStyle.FieldNameColumnWidth = 32;
            sixBlendsStyle.AcresWidth = 10;
            sixBlendsStyle.CropYearWidths = 17;
            sixBlendsStyle.BlendWidth = 17;
            sixBlendsStyle.NPKSWidth = 17;
            sixBlendsStyle.CostWidth = 17;

            // Used at 10 blends: 32 + 10 + 38 + 15·10 + 17 + 17 = 264.
            sevenBlendsStyle.FontSize = "7pt";
            sevenBlendsStyle.FieldNameColumnWidth = 32;
            sevenBlendsStyle.AcresWidth = 10;
            sevenBlendsStyle.CropYearWidths = 19;
            sevenBlendsStyle.BlendWidth = 15;
            sevenBlendsStyle.NPKSWidth = 17;
            sevenBlendsStyle.CostWidth = 17;

            // Used at 11 blends: 32 + 10 + 38 + 13·11 + 17 + 17 = 257.
            eightBlendsStyle.FontSize = "7pt";
            eightBlendsStyle.FieldNameColumnWidth = 32;
            eightBlendsStyle.AcresWidth = 10;
            eightBlendsStyle.CropYearWidths = 19;
            eightBlendsStyle.BlendWidth = 13;
            eightBlendsStyle.NPKSWidth = 17;
            eightBlendsStyle.CostWidth = 17;

            FertilityReportBodyStyle style;
            // This is the first of four reads of the blend list. Later reads, for column
            // definitions, header cells and body cells, must return the same count and order as
            // this one.
            int blendsCount = fp.IFertilityPlanBlends().Count;
            // The preset names do not match the counts they serve: every count from 0 to 4 uses
            // oneBlendStyle, 5 uses twoBlendsStyle, and so on, shifting by one preset per extra
            // blend up to 11, which uses eightBlendsStyle. Because every path assigns style, it is
            // definitely assigned for the code below.
            switch (blendsCount)
            {
                case 0:
                    {
                        style = oneBlendStyle;
                        break;
                    }

                case 1:
                    {
                        style = oneBlendStyle;
                        break;
                    }

                case 2:
                    {
                        style = oneBlendStyle;
                        break;
                    }

                case 3:
                    {
                        style = oneBlendStyle;
                        break;
                    }

                case 4:
                    {
                        style = oneBlendStyle;
                        break;
                    }

                case 5:
                    {
                        style = twoBlendsStyle;
                        break;
                    }

                case 6:
                    {
                        style = threeBlendsStyle;
                        break;
                    }

                case 7:
                    {
                        style = fourBlendsStyle;
                        break;
                    }

                case 8:
                    {
                        style = fiveBlendsStyle;
                        break;
                    }

                case 9:
                    {
                        style = sixBlendsStyle;
                        break;
                    }

                case 10:
                    {
                        style = sevenBlendsStyle;
                        break;
                    }

                case 11:
                    {
                        style = eightBlendsStyle;
                        break;
                    }

                default:
                    {
                        // Any count above 11 falls back to the 8-blend preset, so widths grow as
                        // 114 + 17n. For example, 12 blends give 114 + 204 = 318.
                        style = fiveBlendsStyle;
                        break;
                    }
            }

            // Now start building the main body table
            XSLFO_Table Table = new XSLFO_Table();
            // The main table is attached to the body before it is filled, which places it right
            // after the header. The columns, header row and repeated row are added to it
            // afterwards.
            SS.ReportBody.Items.Add(Table);
            Table.TableLayout = "fixed";
            // The table-level font size comes from the chosen preset. The nested tables and the
            // repeated row set the same size again explicitly.
            Table.FontSize = style.FontSize;
            Table.SpaceAfterOptimum = "10pt";
            // Column order is field name, acres, the previous crop year, the plan crop year, one
            // column per blend, NPKS and cost: 6 + n columns in all. The header row and the
            // repeated field row must add their cells in exactly this order.
            Table.Columns.Add(new XSLFO_TableColumn(style.FieldNameColumnWidth));
            Table.Columns.Add(new XSLFO_TableColumn(style.AcresWidth));
            Table.Columns.Add(new XSLFO_TableColumn(style.CropYearWidths));
            // One column for each year crop in the plan
            Table.Columns.Add(new XSLFO_TableColumn(style.CropYearWidths));

            // Add a column for each blend
            foreach (IFertilityPlanBlend FPB in fp.IFertilityPlanBlends())
            {
                // One column per blend, all the same width. Only the count of blends matters here,
                // not their content.
                Table.Columns.Add(new XSLFO_TableColumn(style.BlendWidth));
            }

            Table.Columns.Add(new XSLFO_TableColumn(style.NPKSWidth));
            Table.Columns.Add(new XSLFO_TableColumn(style.CostWidth));

            // Table Header
            XSLFO_TableHeader TableHeader = new XSLFO_TableHeader();
            // TR2 sits inside a table header element, which keeps it apart from the body rows. Its
            // center alignment and bold weight act as defaults for the header cells, and some
            // cells override them.
            XSLFO_TableRow TR2 = new XSLFO_TableRow();
            Table.Header = TableHeader;
            TableHeader.Items.Add(TR2);

            // Centered, Bold labels
            TR2.TextAlign = "center";
            TR2.FontWeight = "bold";

            // Field Name header cell
            TC2 = new XSLFO_TableCell();
            TR2.Cells.Add(TC2);
            TC2.TextAlign = "left";
            TC2.BorderBottomStyle = "solid";
            TC2.BorderBottomWidth = "1pt";
            TC2.BorderLeftStyle = "solid";
            TC2.BorderLeftWidth = "1pt";
            TC2.BorderTopStyle = "solid";
            TC2.BorderTopWidth = "1pt";
            TC2.BackgroundColor = "#DCDCDC";
            // A one-column nested table stacks "Field Name" over "(Legal)" on two lines, matching
            // the two-line field/land-location layout of the body rows.
            XSLFO_Table T2 = new XSLFO_Table();
            T2.TableLayout = "fixed";
            T2.FontSize = style.FontSize;
            TC2.Items.Add(T2);
            T2.Columns.Add(new XSLFO_TableColumn(38));
            XSLFO_TableRow R1, R2;
            R1 = new XSLFO_TableRow();
            R2 = new XSLFO_TableRow();
            R1.Cells.Add(new XSLFO_TableCell("Field Name"));
            R2.Cells.Add(new XSLFO_TableCell("(Legal)"));
            T2.Rows.Add(R1);
            T2.Rows.Add(R2);

            // Acres header cell
            XSLFO_TableCell TC3 = new XSLFO_TableCell("Acres");
            TR2.Cells.Add(TC3);
            TC3.BorderBottomStyle = "solid";
            TC3.BorderBottomWidth = "1pt";
            TC3.BorderTopStyle = "solid";
            TC3.BorderTopWidth = "1pt";
            TC3.BackgroundColor = "#DCDCDC";
            string S;

            // Add the last years crop name (important)
            S = (fp.CropYear - 1).ToString();
            XSLFO_TableCell TC4 = new XSLFO_TableCell(S);
            TC4.BorderBottomStyle = "solid";
            TC4.BorderBottomWidth = "1pt";
            TC4.BorderTopStyle = "solid";
            TC4.BorderTopWidth = "1pt";
            TC4.BackgroundColor = "#DCDCDC";

            // Now add the future crop column header
            S = fp.CropYear.ToString();
            XSLFO_TableCell TC5 = new XSLFO_TableCell(S);
            TC5.BorderBottomStyle = "solid";
            TC5.BorderBottomWidth = "1pt";
            TC5.BorderTopStyle = "solid";
            TC5.BorderTopWidth = "1pt";
            TC5.BackgroundColor = "#DCDCDC";
            // TC4 and TC5 are built first but added only here. Adding them in this order keeps the
            // previous year before the plan year, matching the column definitions.
            TR2.Cells.Add(TC4);
            TR2.Cells.Add(TC5);

            // Generate the remaining blend columns
            foreach (IFertilityPlanBlend PlanBlend in fp.IFertilityPlanBlends())
            {
                string Desc1 = "", Desc2 = "";
                // A non-empty BlendID takes precedence: its blend supplies both heading lines.
                // Otherwise a non-empty FertilizerID uses the fertilizer's lines. If both IDs are
                // empty, both lines stay "" and the column heading is blank.
                if (PlanBlend.BlendID != System.Guid.Empty)
                {
                    IBlend BX = PlanBlend.IBlend;
                    Desc1 = BX.ColDescLine1;
                    Desc2 = BX.ColDescLine2;
                }
                else if (PlanBlend.FertilizerID != System.Guid.Empty)
                {
                    IFertilizer Fert = PlanBlend.IFertilizer;
                    Desc1 = Fert.ColDescLine1;
                    Desc2 = Fert.ColDescLine2;
                }

                XSLFO_TableCell Cell = new XSLFO_TableCell();
                Cell.BorderBottomStyle = "solid";
                Cell.BorderBottomWidth = "1pt";
                Cell.BorderTopStyle = "solid";
                Cell.BorderTopWidth = "1pt";
                Cell.BackgroundColor = "#DCDCDC";
                TR2.Cells.Add(Cell);
                // Each blend header cell holds a one-column nested table with the preset's blend
                // width. Its two rows show the two description lines, each passed through
                // ReportsHelper.CleanXML before becoming cell text.
                XSLFO_Table BlendTable = new XSLFO_Table();
                BlendTable.TableLayout = "fixed";
                Cell.Items.Add(BlendTable);
                BlendTable.Columns.Add(new XSLFO_TableColumn(style.BlendWidth));
                XSLFO_TableRow BR1 = new XSLFO_TableRow();
                XSLFO_TableRow BR2 = new XSLFO_TableRow();
                BR1.Cells.Add(new XSLFO_TableCell(ReportsHelper.CleanXML(Desc1)));
                BR2.Cells.Add(new XSLFO_TableCell(ReportsHelper.CleanXML(Desc2)));
                BlendTable.Rows.Add(BR1);
                BlendTable.Rows.Add(BR2);
            }

            // Now generate the NPKS totals table for above data
            TC3 = new XSLFO_TableCell();
            TC3.BorderBottomWidth = "thin";
            TC3.BorderBottomStyle = "solid";
            TC3.BorderTopStyle = "solid";
            TC3.BorderTopWidth = "1pt";
            TC3.BackgroundColor = "#DCDCDC";
            TR2.Cells.Add(TC3);
            XSLFO_Table Table3 = new XSLFO_Table();
            Table3.TableLayout = "fixed";
            // The NPKS header stacks "Total lbs" above "N-P-K-S" in a one-column nested table with
            // the preset's NPKS width.
            Table3.SpaceAfterOptimum = "3pt";
            TC3.Items.Add(Table3);
            Table3.Columns.Add(new XSLFO_TableColumn(style.NPKSWidth));
            XSLFO_TableRow R3, R4;
            R3 = new XSLFO_TableRow();
            R4 = new XSLFO_TableRow();
            R3.Cells.Add(new XSLFO_TableCell("Total lbs"));
            R4.Cells.Add(new XSLFO_TableCell("N-P-K-S"));
            Table3.Rows.Add(R3);
            Table3.Rows.Add(R4);
            // The last header cell, for cost, carries the right border and stacks "Cost" above
            // "$/ac".
            XSLFO_TableCell TC6 = new XSLFO_TableCell();
            TR2.Cells.Add(TC6);
            TC6.BorderBottomStyle = "solid";
            TC6.BorderBottomWidth = "1pt";
            TC6.BorderTopStyle = "solid";
            TC6.BorderTopWidth = "1pt";
            TC6.BorderRightStyle = "solid";
            TC6.BorderRightWidth = "1pt";
            TC6.BackgroundColor = "#DCDCDC";
            TC6.TextAlign = "center";
            XSLFO_Table Table4 = new XSLFO_Table();
            Table4.TableLayout = "fixed";
            TC6.Items.Add(Table4);
            Table4.Columns.Add(new XSLFO_TableColumn(style.CostWidth));
            XSLFO_TableRow R5, R6;
            R5 = new XSLFO_TableRow();
            R6 = new XSLFO_TableRow();
            R5.Cells.Add(new XSLFO_TableCell("Cost"));
            R6.Cells.Add(new XSLFO_TableCell("$/ac"));
            Table4.Rows.Add(R5);
            Table4.Rows.Add(R6);

            // Wrap the rest of the report in a foreach loop

            XSLFO_ForEach FE = new XSLFO_ForEach();
            // The repeat element is added as a body row of the main table. At transform time it
            // emits one TR3 per Report/Fields/Field element, and each ".//" path below is then
            // resolved relative to that Field.
            Table.Rows.Add(FE);
            FE.Select = "Report/Fields/Field";
            XSLFO_TableRow TR3 = new XSLFO_TableRow();
            FE.Items.Add(TR3);
            // Asks the formatter to keep each field row on a single page instead of splitting it
            // across a page break.
            TR3.KeepTogetherWithinPage = "always";
            TR3.FontSize = style.FontSize;

            // Field name/LL cell
            XSLFO_TableCell TC7 = new XSLFO_TableCell();
            // The field cell nests a one-column table: the bold, left-aligned field name on the
            // first row and the centered land location on the second, matching the two-line header
            // label.
            TR3.Cells.Add(TC7);
            XSLFO_Table Table5 = new XSLFO_Table();
            Table5.TableLayout = "fixed";
            Table5.FontSize = style.FontSize;
            XSLFO_TableRow TR4, TR5;
            TR4 = new XSLFO_TableRow();
            TR5 = new XSLFO_TableRow();
            TC7.Items.Add(Table5);
            TC7.PaddingTop = "2pt";
            TC7.PaddingLeft = "1pt";
            TC7.BorderLeftStyle = "solid";
            TC7.BorderLeftWidth = "1pt";
            TC7.BorderRightStyle = "solid";
            TC7.BorderRightWidth = "1pt";
            TC7.BorderRightColor = "#dddddd";
            TC7.BorderBottomWidth = "1pt";
            TC7.BorderBottomStyle = "solid";
            Table5.Columns.Add(new XSLFO_TableColumn(38));
            Table5.Rows.Add(TR4);
            Table5.Rows.Add(TR5);
            XSLFO_TableCell TC8 = new XSLFO_TableCell();
            TR4.Cells.Add(TC8);
            TC8.KeepTogetherWithinColumn = "always";
            XSLFO_Block B2 = new XSLFO_Block();
            TC8.Blocks.Add(B2);
            B2.paddingbottom = "2pt";
            B2.paddingtop = "2pt";
            B2.fontsize = style.FontSize;
            B2.fontweight = "bold";
            B2.textalign = "left";
            XSLFO_ValueOf V2 = new XSLFO_ValueOf();
            B2.Items.Add(V2);
            V2.Tag = ".//FieldName";
            XSLFO_TableCell TC9 = new XSLFO_TableCell();
            TC9.KeepTogetherWithinColumn = "always";
            TR5.Cells.Add(TC9);
            XSLFO_Block B3 = new XSLFO_Block();
            TC9.Blocks.Add(B3);
            B3.paddingbottom = "2pt";
            B3.paddingtop = "2pt";
            B3.fontsize = style.FontSize;
            B3.textalign = "center";
            XSLFO_ValueOf V3 = new XSLFO_ValueOf();
            B3.Items.Add(V3);
            V3.Tag = ".//LandLocation";

            // Acres cell
            XSLFO_TableCell TC10;
            // ValueOfCell supplies a centered, wrapping value cell. The caller then adds padding
            // and a right border whose separate color makes inner column lines distinct from the
            // solid outer borders.
            TC10 = ValueOfCell(".//Acres");
            TC10.PaddingTop = "2pt";
            TC10.PaddingLeft = "1pt";
            TR3.Cells.Add(TC10);
            TC10.BorderRightStyle = "solid";
            TC10.BorderRightWidth = "1pt";
            TC10.BorderRightColor = "#dddddd";
            TC10.BorderBottomWidth = "1pt";
            TC10.BorderBottomStyle = "solid";
            // Previous years crop cell
            XSLFO_TableCell TC11;
            // The previous-year crop value. Its cell position matches the CropYear - 1 header
            // added earlier.
            TC11 = ValueOfCell(".//LastCrop");
            TC11.KeepTogetherWithinColumn = "always";
            TC11.PaddingTop = "2pt";
            TC11.PaddingLeft = "1pt";
            TR3.Cells.Add(TC11);
            TC11.BorderRightStyle = "solid";
            TC11.BorderRightWidth = "1pt";
            TC11.BorderRightColor = "#dddddd";
            TC11.BorderBottomWidth = "1pt";
            TC11.BorderBottomStyle = "solid";
            // Future (projected) crop planned cell
            XSLFO_TableCell TC12;
            // The plan-year crop value, lined up under the CropYear header.
            TC12 = ValueOfCell(".//Crop");
            TC12.KeepTogetherWithinColumn = "always";
            TC12.PaddingTop = "2pt";
            TC12.PaddingLeft = "1pt";
            TR3.Cells.Add(TC12);
            TC12.BorderRightStyle = "solid";
            TC12.BorderRightWidth = "1pt";
            TC12.BorderRightColor = "#dddddd";
            TC12.BorderBottomWidth = "1pt";
            TC12.BorderBottomStyle = "solid";

            // Create cell for each blend
            int Qty;
            string Pre;
            // The body cells repeat this count. It must equal the number of blend columns defined
            // earlier, or the row's cells would shift against the headers.
            Qty = fp.IFertilityPlanBlends().Count;
            for (int I = 0, loopTo = Qty - 1; I <= loopTo; I++)
            {
                Pre = ".//Blend";
                XSLFO_TableCell BlendCell = ValueOfCell(Pre + (I + 1).ToString());
                BlendCell.PaddingTop = "2pt";
                BlendCell.PaddingLeft = "1pt";
                BlendCell.BorderRightStyle = "solid";
                BlendCell.BorderRightWidth = "1pt";
                BlendCell.BorderRightColor = "#dddddd";
                BlendCell.BorderBottomWidth = "1pt";
                BlendCell.BorderBottomStyle = "solid";
                BlendCell.KeepTogetherWithinColumn = "always";
                TR3.Cells.Add(BlendCell);
            }

            // NPKS Value cell
            XSLFO_TableCell BNPKS;
            // Unlike the other body cells, the NPKS value cell also has a top border.
            BNPKS = ValueOfCell(".//NPKS");
            BNPKS.PaddingTop = "2pt";
            BNPKS.PaddingLeft = "1pt";
            BNPKS.BorderRightStyle = "solid";
            BNPKS.BorderRightWidth = "1pt";
            BNPKS.BorderRightColor = "#dddddd";
            BNPKS.BorderBottomWidth = "1pt";
            BNPKS.BorderBottomStyle = "solid";
            BNPKS.BorderTopWidth = "1pt";
            BNPKS.BorderTopStyle = "solid";
            BNPKS.KeepTogetherWithinColumn = "always";
            TR3.Cells.Add(BNPKS);

            // Cost/ac/Total cost cell
            XSLFO_TableCell TC16;
            // The last body cell nests a one-column table with the cost per acre above the field's
            // total cost. It carries the row's solid right border, closing the table's outline on
            // that side.
            TC16 = new XSLFO_TableCell();
            TR3.Cells.Add(TC16);
            TC16.BorderRightStyle = "solid";
            TC16.BorderRightWidth = "1pt";
            TC16.BorderBottomWidth = "1pt";
            TC16.BorderBottomStyle = "solid";
            XSLFO_Table Table7 = new XSLFO_Table();
            TC16.Items.Add(Table7);
            Table7.TableLayout = "fixed";
            Table7.Columns.Add(new XSLFO_TableColumn(style.CostWidth));
            XSLFO_TableRow TR9, TRA;
            TR9 = new XSLFO_TableRow();
            TRA = new XSLFO_TableRow();
            Table7.Rows.Add(TR9);
            Table7.Rows.Add(TRA);
            XSLFO_TableCell TCA;

            // Cost/ac cell
            TCA = ValueOfCell(".//TotalCostPerAcre");
            TCA.PaddingTop = "2pt";
            TCA.PaddingLeft = "1pt";
            TCA.TextAlign = "center";
            TR9.Cells.Add(TCA);
            XSLFO_TableCell TCB;

            // Total cost cell
            TCB = ValueOfCell(".//FieldTotalCost");
            TCB.PaddingTop = "2pt";
            TCB.PaddingLeft = "1pt";
            // The total cost line is fixed at 8pt, whatever font size the chosen preset uses for
            // the rest of the row.
            TCB.FontSize = "8pt";
            TCB.TextAlign = "center";
            TRA.Cells.Add(TCB);

            // ******************* Insert Product Summary Table ******************
            XSLFO_Table PST;
            // The product summary is a single 250-wide column holding two rows: a colored heading
            // bar, and a row that wraps a nested table of product lines.
            PST = new XSLFO_Table();
            SS.ReportBody.Items.Add(PST);
            PST.TableLayout = "fixed";
            PST.SpaceAfterOptimum = "10pt";
            XSLFO_TableColumn TC501 = new XSLFO_TableColumn(250);
            PST.Columns.Add(TC501);
            XSLFO_TableRow TR5011;
            TR5011 = new XSLFO_TableRow();
            PST.Rows.Add(TR5011);
            // Keeping the heading row together and with the next row stops the "Product Summary"
            // bar from being left alone at the bottom of a page.
            TR5011.KeepTogether = "always";
            TR5011.KeepWithNext = "always";
            XSLFO_TableCell TC5011;
            TC5011 = new XSLFO_TableCell();
            TR5011.Cells.Add(TC5011);
            TC5011.BorderStyle = "solid";
            TC5011.BorderWidth = "1pt";
            TC5011.PaddingTop = "2pt";
            TC5011.PaddingLeft = "2pt";
            TC5011.BackgroundColor = "#342D7E";
            XSLFO_Block B5011;
            B5011 = new XSLFO_Block();
            TC5011.Blocks.Add(B5011);
            B5011.fontweight = "bold";
            B5011.color = "white";
            XSLFO_String S5011;
            S5011 = new XSLFO_String("Product Summary");
            B5011.Items.Add(S5011);
            XSLFO_TableRow TR5014;
            TR5014 = new XSLFO_TableRow();
            PST.Rows.Add(TR5014);
            TR5014.KeepTogether = "always";
            XSLFO_TableCell TC5014;
            TC5014 = new XSLFO_TableCell();
            TR5014.Cells.Add(TC5014);
            // The content row's single cell holds a nested nine-column table: 65 + 20·6 + 15 + 25
            // = 225. Each product row below must add nine cells in this column order.
            TC5014.BorderStyle = "solid";
            TC5014.BorderWidth = "1pt";
            XSLFO_Table T5014;
            T5014 = new XSLFO_Table();
            TC5014.Items.Add(T5014);
            T5014.TableLayout = "fixed";
            XSLFO_TableColumn TC50141 = new XSLFO_TableColumn(65);
            T5014.Columns.Add(TC50141);
            TC50141 = new XSLFO_TableColumn(20);
            T5014.Columns.Add(TC50141);
            TC50141 = new XSLFO_TableColumn(20);
            T5014.Columns.Add(TC50141);
            TC50141 = new XSLFO_TableColumn(20);
            T5014.Columns.Add(TC50141);
            TC50141 = new XSLFO_TableColumn(20);
            T5014.Columns.Add(TC50141);
            TC50141 = new XSLFO_TableColumn(20);
            T5014.Columns.Add(TC50141);
            TC50141 = new XSLFO_TableColumn(20);
            T5014.Columns.Add(TC50141);
            TC50141 = new XSLFO_TableColumn(15);
            T5014.Columns.Add(TC50141);
            TC50141 = new XSLFO_TableColumn(25);
            T5014.Columns.Add(TC50141);
            XSLFO_If F;
            F = new XSLFO_If();
            // This conditional is a row-level item of the nested table, so its row is produced
            // only when the data has no ProductTotal elements.
            F.Test = "count(Report/ProductTotals/ProductTotal) = 0";
            T5014.Rows.Add(F);
            XSLFO_TableRow TR5021;
            TR5021 = new XSLFO_TableRow();
            F.Items.Add(TR5021);
            XSLFO_TableCell TC5021;
            TC5021 = new XSLFO_TableCell();
            TR5021.Cells.Add(TC5021);
            XSLFO_Block B5014;
            B5014 = new XSLFO_Block();
            TC5021.Blocks.Add(B5014);

            // **************** For each product loop ***************
            // Wrap a ForEach around the remainder of the fields rows
            XSLFO_ForEach FE5015;
            FE5015 = new XSLFO_ForEach();
            // Emits one TR5016 per ProductTotal. Its nine cells are, in order: description,
            // application period, quantity, quantity unit, tonnes value, a fixed "tonnes" label,
            // price, price unit and the nutrient cost table.
            FE5015.Select = "Report/ProductTotals/ProductTotal";
            T5014.Rows.Add(FE5015);
            XSLFO_TableRow TR5016;
            TR5016 = new XSLFO_TableRow();
            FE5015.Items.Add(TR5016);

            // **************** Product Description cell *************
            XSLFO_TableCell TC5017;
            TC5017 = new XSLFO_TableCell();
            TR5016.Cells.Add(TC5017);
            TC5017.PaddingTop = "2pt";
            TC5017.PaddingLeft = "2pt";
            XSLFO_Block B5017;
            B5017 = new XSLFO_Block();
            TC5017.Blocks.Add(B5017);
            XSLFO_ValueOf V5017;
            // Here the path is passed to the constructor, which is equivalent to assigning Tag
            // after creating an empty ValueOf.
            V5017 = new XSLFO_ValueOf(".//ProductDescription");
            B5017.Items.Add(V5017);

            // ************* Application Period cell ***************
            XSLFO_TableCell TC5018;
            TC5018 = new XSLFO_TableCell();
            TR5016.Cells.Add(TC5018);
            TC5018.PaddingTop = "2pt";
            TC5018.PaddingLeft = "2pt";
            XSLFO_Block B5018;
            B5018 = new XSLFO_Block();
            TC5018.Blocks.Add(B5018);
            XSLFO_ValueOf V5018;
            V5018 = new XSLFO_ValueOf(".//ApplicationPeriod");
            B5018.Items.Add(V5018);

            // *********** Application Qty **********************
            XSLFO_TableCell TC5019;
            TC5019 = new XSLFO_TableCell();
            TR5016.Cells.Add(TC5019);
            TC5019.PaddingTop = "2pt";
            TC5019.TextAlign = "center";
            XSLFO_Block B5019;
            B5019 = new XSLFO_Block();
            TC5019.Blocks.Add(B5019);
            B5019.fontweight = "bold";
            XSLFO_ValueOf V5019;
            V5019 = new XSLFO_ValueOf(".//ProductQuantity");
            B5019.Items.Add(V5019);

            // ************* Application Qty Unit ****************************
            XSLFO_TableCell TC5020;
            TC5020 = new XSLFO_TableCell();
            TR5016.Cells.Add(TC5020);
            TC5020.PaddingTop = "2pt";
            TC5020.PaddingLeft = "2pt";
            TC5020.TextAlign = "left";
            XSLFO_Block B5020;
            B5020 = new XSLFO_Block();
            TC5020.Blocks.Add(B5020);
            XSLFO_ValueOf V5020;
            V5020 = new XSLFO_ValueOf(".//ProductQuantityUnit");
            B5020.Items.Add(V5020);
            XSLFO_TableCell TC5021x;
            TC5021x = new XSLFO_TableCell();
            TR5016.Cells.Add(TC5021x);
            TC5021x.PaddingTop = "2pt";
            TC5021x.TextAlign = "center";
            XSLFO_Block B5021x;
            B5021x = new XSLFO_Block();
            TC5021x.Blocks.Add(B5021x);
            B5021x.fontweight = "bold";
            XSLFO_ValueOf V5021x;
            // The tonnes value is bold and centered in its own column, followed by a left-aligned
            // column that shows a fixed "tonnes" word, so number and unit read as one phrase.
            V5021x = new XSLFO_ValueOf(".//ProductTonnes");
            B5021x.Items.Add(V5021x);
            XSLFO_TableCell TC5021x2;
            TC5021x2 = new XSLFO_TableCell();
            TR5016.Cells.Add(TC5021x2);
            TC5021x2.PaddingTop = "2pt";
            TC5021x2.PaddingLeft = "2pt";
            TC5021x2.TextAlign = "left";
            XSLFO_Block B5021x2;
            B5021x2 = new XSLFO_Block();
            TC5021x2.Blocks.Add(B5021x2);
            B5021x2.Items.Add(new XSLFO_String("tonnes"));

            // ***********************Product Cost *************************
            XSLFO_TableCell TC5021y;
            TC5021y = new XSLFO_TableCell();
            TR5016.Cells.Add(TC5021y);
            TC5021y.PaddingTop = "2pt";
            TC5021y.PaddingRight = "2pt";
            TC5021y.TextAlign = "right";
            XSLFO_Block B5021;
            B5021 = new XSLFO_Block();
            TC5021y.Blocks.Add(B5021);
            B5021.fontweight = "bold";
            XSLFO_ValueOf V5021;
            // The price is right-aligned and sits next to its left-aligned unit in the following
            // column.
            V5021 = new XSLFO_ValueOf(".//ProductPrice1");
            B5021.Items.Add(V5021);

            // ***************** Price Unit ***************************
            XSLFO_TableCell TC5022;
            TC5022 = new XSLFO_TableCell();
            TR5016.Cells.Add(TC5022);
            TC5022.PaddingTop = "2pt";
            TC5022.PaddingLeft = "1pt";
            TC5022.TextAlign = "left";
            XSLFO_Block B5022;
            B5022 = new XSLFO_Block();
            TC5022.Blocks.Add(B5022);
            XSLFO_ValueOf V5022;
            V5022 = new XSLFO_ValueOf(".//ProductPriceUnit1");
            B5022.Items.Add(V5022);

            // *************** Nutrients XLSFO Table *********************
            XSLFO_TableCell TC5023;
            // The last product cell nests a two-column table (25 + 30). Its four rows give a
            // dollars-per-pound value and unit for N, P, K and S, in that order, with the values
            // right-aligned and padded away from the units.
            TC5023 = new XSLFO_TableCell();
            TR5016.Cells.Add(TC5023);
            TC5023.PaddingTop = "2pt";
            TC5023.PaddingRight = "2pt";
            XSLFO_Table T5023;
            T5023 = new XSLFO_Table();
            TC5023.Items.Add(T5023);
            T5023.TableLayout = "fixed";
            XSLFO_TableColumn TC50231 = new XSLFO_TableColumn(25);
            T5023.Columns.Add(TC50231);
            TC50231 = new XSLFO_TableColumn(30);
            T5023.Columns.Add(TC50231);
            XSLFO_TableRow TR5024;
            TR5024 = new XSLFO_TableRow();
            T5023.Rows.Add(TR5024);
            XSLFO_TableCell TC5024;
            TC5024 = new XSLFO_TableCell();
            TR5024.Cells.Add(TC5024);
            TC5024.TextAlign = "right";
            TC5024.PaddingRight = "5pt";
            XSLFO_Block B5024;
            B5024 = new XSLFO_Block();
            TC5024.Blocks.Add(B5024);
            XSLFO_ValueOf V5024;
            V5024 = new XSLFO_ValueOf(".//DollarsPerLbActualN");
            B5024.Items.Add(V5024);
            XSLFO_TableCell TC5025;
            TC5025 = new XSLFO_TableCell();
            TR5024.Cells.Add(TC5025);
            XSLFO_Block B5025;
            B5025 = new XSLFO_Block();
            TC5025.Blocks.Add(B5025);
            XSLFO_ValueOf V5025;
            V5025 = new XSLFO_ValueOf(".//DollarsPerLbActualNUnit");
            B5025.Items.Add(V5025);
            XSLFO_TableRow TR5026;
            TR5026 = new XSLFO_TableRow();
            T5023.Rows.Add(TR5026);
            XSLFO_TableCell TC5026;
            TC5026 = new XSLFO_TableCell();
            TR5026.Cells.Add(TC5026);
            TC5026.TextAlign = "right";
            TC5026.PaddingRight = "5pt";
            XSLFO_Block B5026;
            B5026 = new XSLFO_Block();
            TC5026.Blocks.Add(B5026);
            XSLFO_ValueOf V5026;
            V5026 = new XSLFO_ValueOf(".//DollarsPerLbActualP");
            B5026.Items.Add(V5026);
            XSLFO_TableCell TC5027;
            TC5027 = new XSLFO_TableCell();
            TR5026.Cells.Add(TC5027);
            XSLFO_Block B5027;
            B5027 = new XSLFO_Block();
            TC5027.Blocks.Add(B5027);
            XSLFO_ValueOf V5027;
            V5027 = new XSLFO_ValueOf(".//DollarsPerLbActualPUnit");
            B5027.Items.Add(V5027);
            XSLFO_TableRow TR5028;
            TR5028 = new XSLFO_TableRow();
            T5023.Rows.Add(TR5028);
            XSLFO_TableCell TC5028;
            TC5028 = new XSLFO_TableCell();
            TR5028.Cells.Add(TC5028);
            TC5028.TextAlign = "right";
            TC5028.PaddingRight = "5pt";
            XSLFO_Block B5028;
            B5028 = new XSLFO_Block();
            TC5028.Blocks.Add(B5028);
            XSLFO_ValueOf V5028;
            V5028 = new XSLFO_ValueOf(".//DollarsPerLbActualK");
            B5028.Items.Add(V5028);
            XSLFO_TableCell TC5029;
            TC5029 = new XSLFO_TableCell();
            TR5028.Cells.Add(TC5029);
            XSLFO_Block B5029;
            B5029 = new XSLFO_Block();
            TC5029.Blocks.Add(B5029);
            XSLFO_ValueOf V5029;
            V5029 = new XSLFO_ValueOf(".//DollarsPerLbActualKUnit");
            B5029.Items.Add(V5029);
            XSLFO_TableRow TR5030;
            TR5030 = new XSLFO_TableRow();
            T5023.Rows.Add(TR5030);
            XSLFO_TableCell TC5030;
            TC5030 = new XSLFO_TableCell();
            TR5030.Cells.Add(TC5030);
            TC5030.TextAlign = "right";
            TC5030.PaddingRight = "5pt";
            XSLFO_Block B5030;
            B5030 = new XSLFO_Block();
            TC5030.Blocks.Add(B5030);
            XSLFO_ValueOf V5030;
            V5030 = new XSLFO_ValueOf(".//DollarsPerLbActualS");
            B5030.Items.Add(V5030);
            XSLFO_TableCell TC5031;
            TC5031 = new XSLFO_TableCell();
            TR5030.Cells.Add(TC5031);
            XSLFO_Block B5031;
            B5031 = new XSLFO_Block();
            TC5031.Blocks.Add(B5031);
            XSLFO_ValueOf V5031;
            V5031 = new XSLFO_ValueOf(".//DollarsPerLbActualSUnit");
            B5031.Items.Add(V5031);

            // ******************* Insert Blend Summary Table ******************

            XSLFO_ForEach FE5032;
            FE5032 = new XSLFO_ForEach();
            // This repeat is placed directly in the report body, not inside a table, so each
            // Report/BlendSections/BlendSection produces its own full table, heading bar included.
            SS.ReportBody.Items.Add(FE5032);
            FE5032.Select = "Report/BlendSections/BlendSection";

            // for each blend section generate a Header
            XSLFO_Table TX2;
            TX2 = new XSLFO_Table();
            FE5032.Items.Add(TX2);
            TX2.TableLayout = "fixed";
            TX2.SpaceAfterOptimum = "10pt";
            // Add a single (wide) column (for now)
            XSLFO_TableColumn TX3 = new XSLFO_TableColumn(250);
            TX2.Columns.Add(TX3);

            // Start heading row of this table...
            XSLFO_TableRow TXR;
            // Create and add the instance
            TXR = new XSLFO_TableRow();
            TX2.Rows.Add(TXR);
            // Keeps the "Blends Summary" heading on the same page as the section's content row.
            TXR.KeepWithNext = "always";

            // Create TableCell for header text
            XSLFO_TableCell TORC;
            // Create and add the instance
            TORC = new XSLFO_TableCell();
            TXR.Cells.Add(TORC);
            TORC.BorderStyle = "solid";
            TORC.BorderWidth = "1pt";
            TORC.PaddingTop = "2pt";
            TORC.PaddingLeft = "2pt";

            // Set background color and font weight/color parameters for this cell containing the summary table
            TORC.BackgroundColor = "#254117";
            // Set text properties of this cell
            XSLFO_Block TorcB;
            // Create and add
            TorcB = new XSLFO_Block();
            TORC.Blocks.Add(TorcB);
            TorcB.fontweight = "bold";
            TorcB.color = "white";
            XSLFO_String SX5011;
            // Create on add instance
            SX5011 = new XSLFO_String("Blends Summary");
            TorcB.Items.Add(SX5011);

            // ****** Table Header Complete
            // *******Table Rows..
            // Start a new row for the contents of the table...
            XSLFO_TableRow TRX5014;
            // Create/add
            TRX5014 = new XSLFO_TableRow();
            // Keeping the content row together asks the formatter not to split a section's blend
            // list across pages.
            TX2.Rows.Add(TRX5014);
            TRX5014.KeepTogether = "always";

            XSLFO_TableCell TCX5014;
            // Create/add containing cell for the nested table below
            TCX5014 = new XSLFO_TableCell();
            TRX5014.Cells.Add(TCX5014);
            TCX5014.BorderStyle = "solid";
            TCX5014.BorderWidth = "1pt";

            // Create the contained (nested) table
            XSLFO_Table TX5014;
            // Create/add
            TX5014 = new XSLFO_Table();
            TCX5014.Items.Add(TX5014);
            TX5014.TableLayout = "fixed";

            // Add the 4 columns
            XSLFO_TableColumn TX50141;
            TX50141 = new XSLFO_TableColumn(75);
            TX5014.Columns.Add(TX50141);
            TX50141 = new XSLFO_TableColumn(20);
            TX5014.Columns.Add(TX50141);
            TX50141 = new XSLFO_TableColumn(45);
            TX5014.Columns.Add(TX50141);
            TX50141 = new XSLFO_TableColumn(110);
            TX5014.Columns.Add(TX50141);

            // Wrap a ForEach around the remainder of the blend rows
            XSLFO_ForEach FEX5015;
            FEX5015 = new XSLFO_ForEach();
            // Evaluated per BlendSection, so ".//" collects the BlendTotal elements under the
            // current section only, not across the whole report.
            FEX5015.Select = ".//BlendTotals/BlendTotal";
            TX5014.Rows.Add(FEX5015);
            XSLFO_TableRow TRX5016;
            TRX5016 = new XSLFO_TableRow();
            FEX5015.Items.Add(TRX5016);
            XSLFO_TableCell TCX5017;

            // Blend Description cell
            TCX5017 = new XSLFO_TableCell();
            TRX5016.Cells.Add(TCX5017);
            TCX5017.PaddingTop = "2pt";
            TCX5017.PaddingLeft = "2pt";
            XSLFO_Block BX5017;
            BX5017 = new XSLFO_Block();
            TCX5017.Blocks.Add(BX5017);
            XSLFO_ValueOf VX5017;
            VX5017 = new XSLFO_ValueOf(".//BlendDescription");
            BX5017.Items.Add(VX5017);
            XSLFO_TableCell TCX5018;

            // Blend Qty cell
            TCX5018 = new XSLFO_TableCell();
            TRX5016.Cells.Add(TCX5018);
            TCX5018.PaddingTop = "2pt";
            TCX5018.TextAlign = "center";
            XSLFO_Block BX5018;
            BX5018 = new XSLFO_Block();
            TCX5018.Blocks.Add(BX5018);
            BX5018.fontweight = "bold";
            XSLFO_ValueOf VX5018;
            VX5018 = new XSLFO_ValueOf(".//BlendQuantity");
            BX5018.Items.Add(VX5018);
            XSLFO_TableCell TCX5019;

            // Qty Unit Cell...
            TCX5019 = new XSLFO_TableCell();
            TRX5016.Cells.Add(TCX5019);
            TCX5019.PaddingTop = "2pt";
            TCX5019.PaddingLeft = "2pt";
            XSLFO_Block BX5019;
            BX5019 = new XSLFO_Block();
            TCX5019.Blocks.Add(BX5019);
            XSLFO_ValueOf VX5019;
            VX5019 = new XSLFO_ValueOf(".//BlendQuantityUnit");
            BX5019.Items.Add(VX5019);
            XSLFO_TableCell TCX5020;

            // Analysis cell...
            TCX5020 = new XSLFO_TableCell();
            TRX5016.Cells.Add(TCX5020);
            XSLFO_If FX5020;
            FX5020 = new XSLFO_If();
            // Apply condition that the Blend analysis list actually contains data...
            FX5020.@Test = "count(BlendAnalysisList/BlendAnalysis) &gt; 0";
            TCX5020.Items.Add(FX5020);
            XSLFO_If FX5021;
            FX5021 = new XSLFO_If();
            // Apply conditional to indicate nil data
            FX5021.@Test = "not(BlendAnalysisList/BlendAnalysis)";
            TCX5020.Items.Add(FX5021);
            XSLFO_Block BX5021;
            BX5021 = new XSLFO_Block();
            TCX5020.Blocks.Add(BX5021);
            XSLFO_Table TX5021x;
            TX5021x = new XSLFO_Table();
            // The analysis table sits inside the count > 0 conditional. Its four columns, 30 + 30
            // + 25 + 25 = 110, match the outer analysis column.
            FX5020.Items.Add(TX5021x);
            TX5021x.TableLayout = "fixed";
            TX5021x.Columns.Add(new XSLFO_TableColumn(30));
            TX5021x.Columns.Add(new XSLFO_TableColumn(30));
            TX5021x.Columns.Add(new XSLFO_TableColumn(25));
            TX5021x.Columns.Add(new XSLFO_TableColumn(25));
            // Wrap a ForEach around the remainder of the blend analysis rows
            XSLFO_ForEach FEX5022;
            FEX5022 = new XSLFO_ForEach();
            TX5021x.Rows.Add(FEX5022);
            // Without ".//" this path selects only BlendAnalysis elements inside the current
            // BlendTotal's own BlendAnalysisList child. Each one becomes a row with description,
            // percent, quantity and unit.
            FEX5022.Select = "BlendAnalysisList/BlendAnalysis";
            XSLFO_TableRow TRX5023;
            TRX5023 = new XSLFO_TableRow();
            FEX5022.Items.Add(TRX5023);
            XSLFO_TableCell TCX5024;

            // Analysis Description cell
            TCX5024 = new XSLFO_TableCell();
            TRX5023.Cells.Add(TCX5024);
            TCX5024.PaddingTop = "2pt";
            TCX5024.TextAlign = "center";
            TCX5024.KeepTogetherWithinColumn = "always";
            XSLFO_Block BX5024;
            BX5024 = new XSLFO_Block();
            TCX5024.Blocks.Add(BX5024);
            BX5024.Items.Add(new XSLFO_ValueOf(".//BlendAnalysisDescription"));
            XSLFO_TableCell TCX5025;

            // Analysis percent cell
            TCX5025 = new XSLFO_TableCell();
            TRX5023.Cells.Add(TCX5025);
            TCX5025.PaddingTop = "2pt";
            XSLFO_Block BX5025;
            BX5025 = new XSLFO_Block();
            TCX5025.Blocks.Add(BX5025);
            BX5025.Items.Add(new XSLFO_ValueOf(".//BlendAnalysisPercent"));
            XSLFO_TableCell TCX5026;

            // Analysis Qty cell
            TCX5026 = new XSLFO_TableCell();
            TRX5023.Cells.Add(TCX5026);
            TCX5026.PaddingTop = "2pt";
            TCX5026.TextAlign = "right";
            TCX5026.PaddingRight = "4pt";
            XSLFO_Block BX5026;
            BX5026 = new XSLFO_Block();
            TCX5026.Blocks.Add(BX5026);
            BX5026.Items.Add(new XSLFO_ValueOf(".//BlendAnalysisQuantity"));
            XSLFO_TableCell TCX5027;

            // Analysis Qty Unit cell
            TCX5027 = new XSLFO_TableCell();
            TRX5023.Cells.Add(TCX5027);
            TCX5027.PaddingTop = "2pt";
            TCX5027.TextAlign = "left";
            TCX5027.PaddingRight = "2pt";
            XSLFO_Block BX5027;
            BX5027 = new XSLFO_Block();
            TCX5027.Blocks.Add(BX5027);
            BX5027.Items.Add(new XSLFO_ValueOf(".//BlendAnalysisQuantityUnit"));

            // ******************* Insert Fertilizer Cost Summary Table ******************

            XSLFO_Table TXST;
            TXST = new XSLFO_Table();
            // The cost summary is added to the body last, after all blend sections. It uses the
            // same layout as the other summaries: a 250-wide table with a heading bar and one
            // content row.
            SS.ReportBody.Items.Add(TXST);
            TXST.TableLayout = "fixed";
            TXST.SpaceAfterOptimum = "10pt";
            // Add a single (wide) column (for now)
            XSLFO_TableColumn TXST2 = new XSLFO_TableColumn(250);
            TXST.Columns.Add(TXST2);

            // Start heading row of this table...
            XSLFO_TableRow TXSTR;
            // Create and add the instance
            TXSTR = new XSLFO_TableRow();
            TXST.Rows.Add(TXSTR);
            TXSTR.KeepTogether = "always";
            TXSTR.KeepWithNext = "always";

            // Create TableCell for header text
            XSLFO_TableCell TOSTRC;
            // Create and add the instance
            TOSTRC = new XSLFO_TableCell();
            TXSTR.Cells.Add(TOSTRC);
            TOSTRC.BorderStyle = "solid";
            TOSTRC.BorderWidth = "1pt";
            TOSTRC.PaddingTop = "2pt";
            TOSTRC.PaddingLeft = "2pt";

            // Set background color and font weight/color parameters for this cell containing the summary table
            TOSTRC.BackgroundColor = "#800517";
            // Set text properties of this cell
            XSLFO_Block TOSTRCB;
            // Create and add
            TOSTRCB = new XSLFO_Block();
            TOSTRC.Blocks.Add(TOSTRCB);
            TOSTRCB.fontweight = "bold";
            TOSTRCB.color = "white";
            XSLFO_String XSLFO_SX5011;
            // Create on add instance
            XSLFO_SX5011 = new XSLFO_String("Fertilizer Cost Summary");
            TOSTRCB.Items.Add(XSLFO_SX5011);

            // ****** Table Header Complete
            // *******Table Rows..
            // Start a new row for the contents of the table...
            XSLFO_TableRow TRSTX5014;
            // Create/add
            TRSTX5014 = new XSLFO_TableRow();
            TXST.Rows.Add(TRSTX5014);
            TRSTX5014.KeepTogether = "always";

            XSLFO_TableCell TCSTX5017;
            // Create/add containing cell for the nested table
            TCSTX5017 = new XSLFO_TableCell();
            TRSTX5014.Cells.Add(TCSTX5017);
            TCSTX5017.BorderStyle = "solid";
            TCSTX5017.BorderWidth = "1pt";
            // Create the contained (nested) table
            XSLFO_Table TSTX5017;
            // Create/add
            TSTX5017 = new XSLFO_Table();
            TCSTX5017.Items.Add(TSTX5017);
            TSTX5017.TableLayout = "fixed";

            // Add two columns
            XSLFO_TableColumn TSTX50174;
            // The nested table splits the content row into a 100-wide left part (projected cost
            // totals and acres by plant group) and a 150-wide right part (costs per crop group).
            // Together they fill the 250 width.
            TSTX50174 = new XSLFO_TableColumn(100);
            TSTX5017.Columns.Add(TSTX50174);
            TSTX50174 = new XSLFO_TableColumn(150);
            TSTX5017.Columns.Add(TSTX50174);

            // Drop a site row into that nested table...
            XSLFO_TableRow TSTX5018;
            // The only row of this table. Its second cell, the per-crop table, is added further
            // below, after the left cell is complete.
            TSTX5018 = new XSLFO_TableRow();
            TSTX5017.Rows.Add(TSTX5018);

            // Add summary cell that contains multiple total rows...
            XSLFO_TableCell TSTX5019;
            TSTX5019 = new XSLFO_TableCell();
            TSTX5018.Cells.Add(TSTX5019);
            // Start the Analysis Data table in this cell
            XSLFO_Table TY;
            // TY is a one-column table that stacks its parts in the left cell: first the two
            // projected-cost lines, then the acres-by-plant-group table.
            TY = new XSLFO_Table();
            TSTX5019.Items.Add(TY);
            TY.TableLayout = "fixed";
            XSLFO_TableColumn X;
            X = new XSLFO_TableColumn(100);
            TY.Columns.Add(X);

            // Add table for PLANNED fertilizer costs (inside a summary cell)
            XSLFO_TableRow TR5019;
            TR5019 = new XSLFO_TableRow();
            TY.Rows.Add(TR5019);
            XSLFO_TableCell TCX;
            TCX = new XSLFO_TableCell();
            TR5019.Cells.Add(TCX);
            XSLFO_Table TX5021X;
            TX5021X = new XSLFO_Table();
            TCX.Items.Add(TX5021X);
            TX5021X.TableLayout = "fixed";
            XSLFO_TableColumn TX50354;
            // Label and value columns, 60 + 40 = 100, with 10pt of space above and below this
            // block of totals.
            TX50354 = new XSLFO_TableColumn(60);
            TX5021X.Columns.Add(TX50354);
            TX50354 = new XSLFO_TableColumn(40);
            TX5021X.Columns.Add(TX50354);
            TX5021X.SpaceAfterOptimum = "10pt";
            TX5021X.SpaceBeforeOptimum = "10pt";
            XSLFO_TableRow TRS5019;
            TRS5019 = new XSLFO_TableRow();
            TX5021X.Rows.Add(TRS5019);
            XSLFO_TableCell TCS5019;

            // Add text Label cell
            TCS5019 = new XSLFO_TableCell();
            TRS5019.Cells.Add(TCS5019);
            // The label is right-aligned and the value cell is left-aligned, so each label ends
            // right next to its bold figure.
            TCS5019.TextAlign = "right";
            TCS5019.PaddingRight = "4pt";
            TCS5019.PaddingTop = "2pt";
            XSLFO_Block BS5019;
            BS5019 = new XSLFO_Block();
            TCS5019.Blocks.Add(BS5019);
            XSLFO_String SS5019;
            SS5019 = new XSLFO_String("Total Farm Projected Cost:");
            BS5019.Items.Add(SS5019);
            XSLFO_TableCell TCS50191;

            // Add cell with data...
            TCS50191 = new XSLFO_TableCell();
            TRS5019.Cells.Add(TCS50191);
            TCS50191.TextAlign = "left";
            TCS50191.PaddingLeft = "2pt";
            TCS50191.PaddingTop = "2pt";
            XSLFO_Block BS50191;
            BS50191 = new XSLFO_Block();
            TCS50191.Blocks.Add(BS50191);
            BS50191.fontweight = "bold";
            XSLFO_ValueOf SS50191;
            // An absolute path, read from the report root and not from any repeated element.
            SS50191 = new XSLFO_ValueOf("Report/TotalFarmProjectedCost");
            BS50191.Items.Add(SS50191);

            // Add data row 2
            XSLFO_TableRow TR50192;
            // The second totals line follows the same label-then-value pattern for the average
            // cost per acre.
            TR50192 = new XSLFO_TableRow();
            TX5021X.Rows.Add(TR50192);
            XSLFO_TableCell TC50192;

            // Label cell
            TC50192 = new XSLFO_TableCell();
            TR50192.Cells.Add(TC50192);
            TC50192.TextAlign = "right";
            TC50192.PaddingRight = "4pt";
            TC50192.PaddingTop = "2pt";
            XSLFO_Block B50192;
            B50192 = new XSLFO_Block();
            TC50192.Blocks.Add(B50192);
            XSLFO_String S50192;
            S50192 = new XSLFO_String("Total Farm Average cost /ac:");
            B50192.Items.Add(S50192);

            // Data cell
            XSLFO_TableCell TC50193;
            TC50193 = new XSLFO_TableCell();
            TR50192.Cells.Add(TC50193);
            TC50193.TextAlign = "left";
            TC50193.PaddingLeft = "2pt";
            TC50193.PaddingTop = "2pt";
            XSLFO_Block B50193;
            B50193 = new XSLFO_Block();
            TC50193.Blocks.Add(B50193);
            B50193.fontweight = "bold";
            XSLFO_ValueOf V50193;
            V50193 = new XSLFO_ValueOf("Report/TotalFarmProjectedAvgCost");
            B50193.Items.Add(V50193);
            XSLFO_TableRow TR5020;
            TR5020 = new XSLFO_TableRow();
            // The second row of TY holds the acres-by-plant-group table, placed below the
            // projected cost lines.
            TY.Rows.Add(TR5020);
            XSLFO_TableCell TCST5020;

            // Create cell for acres summary...
            TCST5020 = new XSLFO_TableCell();
            TR5020.Cells.Add(TCST5020);
            // Create table in this cell for the Acres sum data
            XSLFO_Table TST5020;
            TST5020 = new XSLFO_Table();
            TCST5020.Items.Add(TST5020);
            TST5020.TableLayout = "fixed";
            XSLFO_TableColumn TST201;
            // Four columns: 10, 35, 45 and 20.
            TST201 = new XSLFO_TableColumn(10);
            TST5020.Columns.Add(TST201);
            TST201 = new XSLFO_TableColumn(35);
            TST5020.Columns.Add(TST201);
            TST201 = new XSLFO_TableColumn(45);
            TST5020.Columns.Add(TST201);
            TST201 = new XSLFO_TableColumn(20);
            TST5020.Columns.Add(TST201);
            // Create the header row...
            XSLFO_TableRow TRST5020;
            // The header row puts its bold label in the third column. The first two cells and the
            // fourth are empty blocks that only keep the label in that position.
            TRST5020 = new XSLFO_TableRow();
            TST5020.Rows.Add(TRST5020);
            // Empty cells
            XSLFO_TableCell TCST5019;
            XSLFO_Block BST5019;
            TCST5019 = new XSLFO_TableCell();
            BST5019 = new XSLFO_Block();
            TCST5019.Blocks.Add(BST5019);
            TRST5020.Cells.Add(TCST5019);
            XSLFO_TableCell XSLFO_TCST5019;
            XSLFO_Block XSLFO_BST5019;
            XSLFO_TCST5019 = new XSLFO_TableCell();
            XSLFO_BST5019 = new XSLFO_Block();
            XSLFO_TCST5019.Blocks.Add(XSLFO_BST5019);
            TRST5020.Cells.Add(XSLFO_TCST5019);

            // Acres totals
            XSLFO_TableCell TCST5018;
            TCST5018 = new XSLFO_TableCell();
            TRST5020.Cells.Add(TCST5018);
            TCST5018.TextAlign = "center";
            XSLFO_Block BST5018;
            BST5018 = new XSLFO_Block();
            TCST5018.Blocks.Add(BST5018);
            BST5018.fontweight = "bold";
            XSLFO_String SST5018;
            SST5018 = new XSLFO_String("AcresSummary");
            BST5018.Items.Add(SST5018);

            // Cost per acre totals
            XSLFO_TableCell TCST5021;
            XSLFO_Block BST5021;
            TCST5021 = new XSLFO_TableCell();
            BST5021 = new XSLFO_Block();
            TCST5021.Blocks.Add(BST5021);
            TRST5020.Cells.Add(TCST5021);

            // Wrap a ForEach around the remainder of the data acre rows
            XSLFO_ForEach FEST5021;
            FEST5021 = new XSLFO_ForEach();
            // Emits one row per AcresTotal element: an empty spacer cell, the plant group
            // right-aligned toward the figure, then the group's total acres in a bordered,
            // centered cell.
            FEST5021.Select = "Report/AcreTotals/AcresTotal";
            TST5020.Rows.Add(FEST5021);
            XSLFO_TableRow TRST5022;
            TRST5022 = new XSLFO_TableRow();
            FEST5021.Items.Add(TRST5022);

            // Data cell(s)
            // Empty column
            XSLFO_TableCell TCST5023;
            XSLFO_Block BST5023;
            TCST5023 = new XSLFO_TableCell();
            BST5023 = new XSLFO_Block();
            TCST5023.Blocks.Add(BST5023);
            TRST5022.Cells.Add(TCST5023);
            // Plant group label
            XSLFO_TableCell TCST5024;
            TCST5024 = new XSLFO_TableCell();
            TRST5022.Cells.Add(TCST5024);
            TCST5024.TextAlign = "right";
            TCST5024.PaddingRight = "6pt";
            XSLFO_Block BST5024;
            BST5024 = new XSLFO_Block();
            TCST5024.Blocks.Add(BST5024);
            BST5024.fontweight = "bold";
            XSLFO_ValueOf VST5024;
            VST5024 = new XSLFO_ValueOf(".//PlantGroup");
            BST5024.Items.Add(VST5024);
            XSLFO_TableCell TCST5026;

            // Total acres group cell
            TCST5026 = new XSLFO_TableCell();
            TRST5022.Cells.Add(TCST5026);
            TCST5026.BorderStyle = "solid";
            TCST5026.BorderWidth = "1pt";
            TCST5026.PaddingTop = "2pt";
            TCST5026.TextAlign = "center";
            XSLFO_Block BST5026;
            BST5026 = new XSLFO_Block();
            TCST5026.Blocks.Add(BST5026);
            XSLFO_ValueOf VST5026;
            VST5026 = new XSLFO_ValueOf(".//TotalAcres");
            BST5026.Items.Add(VST5026);
            XSLFO_TableRow TRST5025;
            TRST5025 = new XSLFO_TableRow();
            // Added to the table after the repeat element, so the total row comes after every
            // plant group row.
            TST5020.Rows.Add(TRST5025);
            XSLFO_TableCell TCST5027;

            // Empty column
            TCST5027 = new XSLFO_TableCell();
            XSLFO_Block BST5027;
            BST5027 = new XSLFO_Block();
            TCST5027.Blocks.Add(BST5027);
            TRST5025.Cells.Add(TCST5027);
            XSLFO_TableCell TCST5028;
            TCST5028 = new XSLFO_TableCell();
            TRST5025.Cells.Add(TCST5028);
            // A top border on the "Total:" cell draws a rule above the label.
            TCST5028.BorderTopColor = "black";
            TCST5028.BorderTopStyle = "solid";
            TCST5028.BorderTopWidth = "1pt";
            TCST5028.TextAlign = "right";
            TCST5028.PaddingRight = "3pt";
            TCST5028.PaddingTop = "2pt";
            XSLFO_Block BST5028;
            BST5028 = new XSLFO_Block();
            TCST5028.Blocks.Add(BST5028);
            BST5028.fontweight = "bold";
            XSLFO_String S5028;
            S5028 = new XSLFO_String("Total:");
            BST5028.Items.Add(S5028);
            XSLFO_TableCell TCST5031;
            TCST5031 = new XSLFO_TableCell();
            TRST5025.Cells.Add(TCST5031);
            TCST5031.TextAlign = "center";
            TCST5031.PaddingTop = "2pt";
            XSLFO_Block BST50311;
            BST50311 = new XSLFO_Block();
            TCST5031.Blocks.Add(BST50311);
            BST50311.fontweight = "bold";
            XSLFO_ValueOf VST50311;
            VST50311 = new XSLFO_ValueOf();
            BST50311.Items.Add(VST50311);
            // The acres total comes from the report root, not summed here. It is the same value
            // the per-crop table shows in its own total row.
            VST50311.Tag = "Report/TotalAcres";
            XSLFO_TableCell TCST50311;
            XSLFO_Block BST50311x;
            // Total cost per acre column
            TCST50311 = new XSLFO_TableCell();
            BST50311x = new XSLFO_Block();
            TCST50311.Blocks.Add(BST50311x);
            TRST5025.Cells.Add(TCST50311);

            // Cost per crop table
            XSLFO_TableCell TCST4019;
            // Create this cell in the same row as the summary cell holding the Acres table
            TCST4019 = new XSLFO_TableCell();
            // Appending to TSTX5018, the row that already holds the left summary cell, places the
            // per-crop table beside it as the second column. The 6pt top padding sets it slightly
            // lower.
            TSTX5018.Cells.Add(TCST4019);
            TCST4019.PaddingTop = "6pt";
            // Add the Cost per crop table here in this cell
            XSLFO_Table T679;
            T679 = new XSLFO_Table();
            TCST4019.Items.Add(T679);
            T679.TableLayout = "fixed";
            // Set up column widths for 4 columns
            XSLFO_TableColumn TST205;
            // Four columns, 50 + 25 + 25 + 40 = 140: crop group name, acres, cost per acre and
            // total cost.
            TST205 = new XSLFO_TableColumn(50);
            T679.Columns.Add(TST205);
            TST205 = new XSLFO_TableColumn(25);
            T679.Columns.Add(TST205);
            TST205 = new XSLFO_TableColumn(25);
            T679.Columns.Add(TST205);
            TST205 = new XSLFO_TableColumn(40);
            T679.Columns.Add(TST205);
            // Drop an an empty/label row at the top of the column set...
            XSLFO_TableRow TRST5027;
            TRST5027 = new XSLFO_TableRow();
            // The first row is the header: an empty cell above the crop names, then the "Acres",
            // "Cost/ac" and "Cost/Crop" labels.
            T679.Rows.Add(TRST5027);
            XSLFO_TableCell TCST5033;
            // Empty Cell
            TCST5033 = new XSLFO_TableCell();
            XSLFO_Block BST5033;
            BST5033 = new XSLFO_Block();
            TCST5033.Blocks.Add(BST5033);
            TRST5027.Cells.Add(TCST5033);
            XSLFO_TableCell TCST5034;

            // Acres header cell
            TCST5034 = new XSLFO_TableCell();
            TRST5027.Cells.Add(TCST5034);
            TCST5034.PaddingBottom = "2pt";
            TCST5034.TextAlign = "center";
            XSLFO_Block BST5034;
            BST5034 = new XSLFO_Block();
            TCST5034.Blocks.Add(BST5034);
            BST5034.fontweight = "bold";
            XSLFO_String SST5034;
            SST5034 = new XSLFO_String("Acres");
            BST5034.Items.Add(SST5034);
            XSLFO_TableCell TCST5035;

            // Cost/ac column
            TCST5035 = new XSLFO_TableCell();
            TRST5027.Cells.Add(TCST5035);
            TCST5035.PaddingBottom = "2pt";
            XSLFO_Block BST5035;
            BST5035 = new XSLFO_Block();
            TCST5035.Blocks.Add(BST5035);
            BST5035.fontweight = "bold";
            XSLFO_String SST5035;
            SST5035 = new XSLFO_String("Cost/ac");
            BST5035.Items.Add(SST5035);
            XSLFO_TableCell TCST5036;

            // Cost/crop column
            TCST5036 = new XSLFO_TableCell();
            TRST5027.Cells.Add(TCST5036);
            TCST5036.PaddingBottom = "2pt";
            XSLFO_Block X703;
            X703 = new XSLFO_Block();
            TCST5036.Blocks.Add(X703);
            X703.fontweight = "bold";
            XSLFO_String X7031;
            X7031 = new XSLFO_String("Cost/Crop");
            X703.Items.Add(X7031);
            // Now wrap a ForEach around the remainder of the data crop rows
            XSLFO_ForEach FEST5028;
            FEST5028 = new XSLFO_ForEach();
            T679.Rows.Add(FEST5028);
            // Emits one bordered row per Report/CropTotals/CropTotal: the crop group name
            // right-aligned, then its acres, cost per acre and total cost.
            FEST5028.Select = "Report/CropTotals/CropTotal";
            XSLFO_TableRow TRST5029;
            TRST5029 = new XSLFO_TableRow();
            FEST5028.Items.Add(TRST5029);
            XSLFO_TableCell TCST5030;

            // Crop Name cell
            TCST5030 = new XSLFO_TableCell();
            TRST5029.Cells.Add(TCST5030);
            TCST5030.TextAlign = "right";
            TCST5030.PaddingRight = "4pt";
            TCST5030.PaddingTop = "2pt";
            TCST5030.PaddingBottom = "2pt";
            XSLFO_Block X7032;
            X7032 = new XSLFO_Block();
            TCST5030.Blocks.Add(X7032);
            XSLFO_ValueOf VST4032;
            VST4032 = new XSLFO_ValueOf(".//CropGroup");
            X7032.Items.Add(VST4032);

            // CropGroup total acres
            XSLFO_TableCell TCST4031;
            TCST4031 = new XSLFO_TableCell();
            TRST5029.Cells.Add(TCST4031);
            TCST4031.TextAlign = "center";
            TCST4031.BorderStyle = "solid";
            TCST4031.BorderWidth = "1pt";
            TCST4031.PaddingTop = "2pt";
            TCST4031.PaddingBottom = "2pt";
            XSLFO_Block BST4031;
            BST4031 = new XSLFO_Block();
            TCST4031.Blocks.Add(BST4031);
            XSLFO_ValueOf VST4031;
            VST4031 = new XSLFO_ValueOf(".//TotalAcres");
            BST4031.Items.Add(VST4031);

            // Cost per acre/crop cell
            XSLFO_TableCell TCST5032;
            TCST5032 = new XSLFO_TableCell();
            TRST5029.Cells.Add(TCST5032);
            TCST5032.BorderStyle = "solid";
            TCST5032.BorderWidth = "1pt";
            TCST5032.PaddingTop = "2pt";
            TCST5032.PaddingBottom = "2pt";
            TCST5032.PaddingLeft = "2pt";
            XSLFO_Block BST5032;
            BST5032 = new XSLFO_Block();
            TCST5032.Blocks.Add(BST5032);
            XSLFO_ValueOf VST5032;
            VST5032 = new XSLFO_ValueOf(".//CostPerAcre");
            BST5032.Items.Add(VST5032);
            XSLFO_TableCell TCST5033x;
            TCST5033x = new XSLFO_TableCell();
            TRST5029.Cells.Add(TCST5033x);

            // Total cost/cr 
            TCST5033x.BorderStyle = "solid";
            TCST5033x.BorderWidth = "1pt";
            TCST5033x.PaddingTop = "2pt";
            TCST5033x.PaddingBottom = "2pt";
            TCST5033x.PaddingLeft = "2pt";
            XSLFO_Block BST5033x;
            BST5033x = new XSLFO_Block();
            TCST5033x.Blocks.Add(BST5033x);
            XSLFO_ValueOf VST5033x;
            VST5033x = new XSLFO_ValueOf(".//TotalCost");
            BST5033x.Items.Add(VST5033x);

            // ***** Add an acres total row
            XSLFO_TableRow TRST5033;
            // Create/add
            TRST5033 = new XSLFO_TableRow();
            // Added after the repeat element, so this bold totals row closes the table. It shows
            // the farm's total acres, average cost per acre and total projected cost under the
            // matching headings.
            T679.Rows.Add(TRST5033);
            XSLFO_TableCell TCST5036x;

            // Empty cell
            TCST5036x = new XSLFO_TableCell();
            XSLFO_Block BST5036x;
            BST5036x = new XSLFO_Block();
            TCST5036x.Blocks.Add(BST5036x);
            TRST5033.Cells.Add(TCST5036x);
            XSLFO_TableCell TCST5036y;
            // Total acres cell
            TCST5036y = new XSLFO_TableCell();
            TRST5033.Cells.Add(TCST5036y);
            TCST5036y.PaddingTop = "4pt";
            TCST5036y.PaddingBottom = "2pt";
            TCST5036y.TextAlign = "center";
            XSLFO_Block BST5036;
            BST5036 = new XSLFO_Block();
            TCST5036y.Blocks.Add(BST5036);
            BST5036.fontweight = "bold";
            XSLFO_ValueOf VST5036;
            VST5036 = new XSLFO_ValueOf("Report/TotalAcres");
            BST5036.Items.Add(VST5036);
            XSLFO_TableCell TCST5037;

            // Average cost/ac cell
            TCST5037 = new XSLFO_TableCell();
            TRST5033.Cells.Add(TCST5037);
            TCST5037.PaddingTop = "4pt";
            TCST5037.PaddingBottom = "2pt";
            TCST5037.PaddingLeft = "2pt";
            XSLFO_Block BST5037;
            BST5037 = new XSLFO_Block();
            TCST5037.Blocks.Add(BST5037);
            BST5037.fontweight = "bold";
            XSLFO_ValueOf VST5037;
            VST5037 = new XSLFO_ValueOf("Report/TotalFarmProjectedAvgCost");
            BST5037.Items.Add(VST5037);
            XSLFO_TableCell TCST5038;

            // Total cost cell
            TCST5038 = new XSLFO_TableCell();
            TRST5033.Cells.Add(TCST5038);
            TCST5038.PaddingTop = "4pt";
            TCST5038.PaddingBottom = "2pt";
            TCST5038.PaddingLeft = "2pt";
            XSLFO_Block BST5038;
            BST5038 = new XSLFO_Block();
            TCST5038.Blocks.Add(BST5038);
            BST5038.fontweight = "bold";
            XSLFO_ValueOf VST5038;
            VST5038 = new XSLFO_ValueOf("Report/TotalFarmProjectedCost");
            BST5038.Items.Add(VST5038);
            // The only call that writes output. The complete tree is saved to FileName at the
            // given page size, so changes to the tree must be made before this point.
            SS.SaveAs(FileName, pageSize);
        }

        /// <summary>
        /// Returns a new cell with wrapping enabled, holding one centered, wrapping block whose
        /// single value item reads Tag. SaveAs uses it for each value cell of the repeated field
        /// row. Callers then set padding, borders and keep rules on the returned cell; TCA and TCB
        /// also override its alignment.
        /// </summary>
        private XSLFO_TableCell ValueOfCell(string Tag)
        {
            XSLFO_TableCell tc = new XSLFO_TableCell
            {
                WrapOption = "wrap"
            };

            XSLFO_Block b = new XSLFO_Block();
            tc.Blocks.Add(b);
            XSLFO_ValueOf v = new XSLFO_ValueOf();
            b.Items.Add(v);
            b.textalign = "center";
            b.wrapoption = "wrap";
            v.Tag = Tag;
            return tc;
        }
    }
}
