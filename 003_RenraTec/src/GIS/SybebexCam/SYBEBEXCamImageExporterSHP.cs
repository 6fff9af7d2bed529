/*
 * Writes the exporter's rows to a point shapefile through one ShapeFileBuilderPoints created per
 * exporter. Export runs in a fixed order: summary columns are added, each heading is defined as a
 * typed shapefile column, every row from GetRows is passed to the builder, and the builder then
 * saves to exportPath.
 */
using RenraTec.TD;
using System;
using System.Collections.Generic;

namespace RenraTec.GIS.SybebexCam
{
    /// <summary>
    /// This class is used to export <see cref="SybebexCamImageBase"/> to an ESRI SHapefile at a file location specified in <see cref="SYBEBEXCamImageExporter.exportPath"/>
    /// </summary>
    public class SYBEBEXCamImageExporterSHP : SYBEBEXCamImageExporter
    {
        private ShapeFileBuilderPoints shapeFileBuilder;

        public SYBEBEXCamImageExporterSHP(string exportPath)
            : base(exportPath)
        {
            shapeFileBuilder = new ShapeFileBuilderPoints();
        }

        public override void Export()
        {
            AddSummaryColumns();
            AddShapeColumns();
            AddShapeRows();
            shapeFileBuilder.SaveToFile(exportPath);
        }

        private void AddShapeRows()
        {
            foreach (List<string> row in GetRows())
            {
                shapeFileBuilder.AddColumnValues(row);
            }
        }

        private void AddShapeColumns()
        {
            List<string> columnHeadings = GetColumnHeadings();
            List<ColumnType> columnTypes = GetColumnTypes();
            // Columns are defined by position i, and each heading is paired with the type at the
            // same index, so GetColumnTypes must return at least as many entries as
            // GetColumnHeadings.
            for (int i = 0; i < columnHeadings.Count; i++)
            {
                ColumnType columnType = columnTypes[i];
                switch (columnType)
                {
                    case ColumnType.String:
                        shapeFileBuilder.AddTextColumn(i, columnHeadings[i]);
                        break;
                    // Every numeric-like kind, including coordinates and crop, weed, vegetation
                    // and summary values, becomes a double column; only String becomes text and
                    // only Date becomes a date column.
                    case ColumnType.Numeric:
                    case ColumnType.Latitude:
                    case ColumnType.Longitude:
                    case ColumnType.Crop:
                    case ColumnType.Weed:
                    case ColumnType.Vegetation:
                    case ColumnType.Summary:
                        shapeFileBuilder.AddDoubleColumn(i, columnHeadings[i]);
                        break;
                    case ColumnType.Date:
                        shapeFileBuilder.AddDateColumn(i, columnHeadings[i]);
                        break;
                    default:
                        throw new System.ComponentModel.InvalidEnumArgumentException("columnType", (int)columnType,
                            typeof(ColumnType));
                }
            }
        }
    }
}
