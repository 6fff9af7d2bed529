/*
 * Models per-factor percentage tables for fertilizer limits, all held in one sparse store.
 * FertilizerLimitChart builds seven FertilizerLimitChartTable views that share a single
 * FertilizerLimitTable. Each view supplies its own table name and column labels, and its indexer
 * reads and writes percentages in that shared store, keyed by table name and column. The store
 * keeps only values other than 1, so a missing entry reads as 1 and setting a value back to 1
 * deletes it. ToJson and the string constructor save and restore the whole store.
 */
using RenraTec.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace RenraTec.Models
{
    /// <summary>
    /// Groups the seven factor tables so callers can bind to them as a list through Tables or reach
    /// each one through its named property. Their order in Tables is the order the constructor adds
    /// them.
    /// </summary>
    public class FertilizerLimitChart
    {
        private FertilizerLimitTable fertilizerLimitTable;

        /// <summary>
        /// Starts empty, and no code here fills it.
        /// </summary>
        public BindingList<string> Products { get; set; }
        public BindingList<FertilizerLimitChartTable> Tables { get; set; }

        public FertilizerLimitTable FertilizerLimitTable
        {
            get
            {
                return fertilizerLimitTable;
            }
        }

        private FertilizerLimitChartTable aggressivenessTable;
        public FertilizerLimitChartTable AggressivenessTable
        {
            get
            {
                return aggressivenessTable;
            }
        }

        private FertilizerLimitChartTable soilMoistureTable;
        public FertilizerLimitChartTable SoilMoistureTable
        {
            get
            {
                return soilMoistureTable;
            }
        }

        private FertilizerLimitChartTable rowSpacingTable;
        public FertilizerLimitChartTable RowSpacingTable
        {
            get
            {
                return rowSpacingTable;
            }
        }

        private FertilizerLimitChartTable openerTypeTable;
        public FertilizerLimitChartTable OpenerTypeTable
        {
            get
            {
                return openerTypeTable;
            }
        }

        private FertilizerLimitChartTable openerWidthTable;
        public FertilizerLimitChartTable OpenerWidthTable
        {
            get
            {
                return openerWidthTable;
            }
        }

        private FertilizerLimitChartTable placementTable;
        public FertilizerLimitChartTable PlacementTable
        {
            get
            {
                return placementTable;
            }
        }

        private FertilizerLimitChartTable maxAllowedRateTable;

        public FertilizerLimitChartTable MaxAllowedRateTable
        {
            get
            {
                return maxAllowedRateTable;
            }
        }

        /// <summary>
        /// Every table gets the same fertilizerLimitTable reference, so a change made through any
        /// table, or directly on the store, is seen by all of them. The max allowed rate table uses
        /// the passed cropTypes list itself as its columns instead of a fixed list of labels.
        /// </summary>
        public FertilizerLimitChart(FertilizerLimitTable fertilizerLimitTable, List<string> cropTypes)
        {
            this.fertilizerLimitTable = fertilizerLimitTable;
            Products = new BindingList<string>();

            Tables = new BindingList<FertilizerLimitChartTable>();

            aggressivenessTable = new FertilizerLimitChartTable(fertilizerLimitTable, "Aggressiveness", new List<string>
            {
                "Very Low",
                "Low",
                "Medium",
                "High",
                "Very High"
            });
            Tables.Add(aggressivenessTable);

            soilMoistureTable = new FertilizerLimitChartTable(fertilizerLimitTable, "Soil Moisture", new List<string>
            {
                "Very Dry",
                "Dry",
                "Average",
                "Wet",
                "Very Wet"
            });
            Tables.Add(soilMoistureTable);

            rowSpacingTable = new FertilizerLimitChartTable(fertilizerLimitTable, "Row Spacing", new List<string>
            {
                "7.5",
                "10",
                "12",
                "14"
            });
            Tables.Add(rowSpacingTable);

            openerTypeTable = new FertilizerLimitChartTable(fertilizerLimitTable, "Opener Type", new List<string>
            {
                "Knife",
                "Paired Row",
                "Spread/Spoon",
                "Disk",
                "Side Band"
            });
            Tables.Add(openerTypeTable);

            openerWidthTable = new FertilizerLimitChartTable(fertilizerLimitTable, "Opener Width", new List<string>
            {
                "0.5",
                "0.75",
                "1",
                "1.5",
                "2",
                "3",
                "4"
            });
            Tables.Add(openerWidthTable);

            placementTable = new FertilizerLimitChartTable(fertilizerLimitTable, "Placement", new List<string>
            {
                "Seed Placed",
                "Double Shoot",
                "MRB",
                "Side Banded"
            });
            Tables.Add(placementTable);

            maxAllowedRateTable = new FertilizerLimitChartTable(fertilizerLimitTable, "Max Allowed Rate", cropTypes);
            Tables.Add(maxAllowedRateTable);

        }

    }

    /// <summary>
    /// A named view onto the shared store: TableName is the key it reads and writes under, and
    /// Columns lists the labels it offers.
    /// </summary>
    public class FertilizerLimitChartTable
    {
        private FertilizerLimitTable fertilizerLimitTable;

        private string _TableName = "";
        /// <summary>
        /// Changing TableName after construction points the indexer at a different set of entries
        /// in the store. Entries stored under the old name stay where they are.
        /// </summary>
        public string TableName
        {
            get
            {
                return _TableName;
            }
            set
            {
                _TableName = value;
            }
        }

        public List<string> Columns { get; set; }

        public FertilizerLimitChartTable(FertilizerLimitTable fertilizerLimitTable, string tableName, List<string> columns)
        {
            this.fertilizerLimitTable = fertilizerLimitTable;
            _TableName = tableName;
            Columns = columns;
        }

        /// <summary>
        /// Accepts any column string, whether listed or not. An unknown column reads as 1, and
        /// writing to it creates an entry. For example, with nothing stored, this["10"] on the "Row
        /// Spacing" table returns 1.
        /// </summary>
        public double this[string col]
        {
            get
            {
                return fertilizerLimitTable.GetPercentage(_TableName, col);
            }
            set
            {
                fertilizerLimitTable.SetPercentage(_TableName, col, value);
            }
        }

        /// <summary>
        /// Does the same lookup but only for labels in Columns. A label not in the list gives null
        /// instead of the default 1, so callers can tell "not a column" apart from "no stored
        /// value".
        /// </summary>
        public double? ValueAt(string col)
        {
            if (Columns.Contains(col))
            {
                return this[col];
            }
            return null;
        }

    }

    /// <summary>
    /// Sparse store of percentages keyed by table type and column, where 1 is the implied value of
    /// any missing pair.
    /// </summary>
    public class FertilizerLimitTable
    {

        /// <summary>
        /// JSON shape of the store; its public items field is what Newtonsoft writes and reads.
        /// </summary>
        class FLT
        {
            public List<FLT_Item> items = new List<FLT_Item>();
        }

        FLT flt = new FLT();



        /// <summary>
        /// One stored percentage. CompareTo orders items by table type and then by column, using
        /// the default string comparison, and ToJson relies on this ordering when it sorts.
        /// </summary>
        class FLT_Item : IComparable<FLT_Item>
        {
            public string TT { get; set; }
            public string Col { get; set; }
            public double Pct { get; set; }

            public FLT_Item(string tt, string col, double pct)
            {
                this.TT = tt;
                this.Col = col;
                this.Pct = pct;
            }

            public int CompareTo(FLT_Item item2)
            {
                int ret = this.TT.CompareTo(item2.TT);
                if (ret != 0)
                {
                    return ret;
                }

                return this.Col.CompareTo(item2.Col);
            }

        }


        public FertilizerLimitTable()
        {
            flt = new FLT();
        }

        /// <summary>
        /// JSON that fails to parse, or that parses to null, leaves an empty store instead of
        /// throwing, so every value then reads as 1.
        /// </summary>
        public FertilizerLimitTable(string jsonData)
        {
            try
            {
                flt = Newtonsoft.Json.JsonConvert.DeserializeObject<FLT>(jsonData);
                if (flt == null)
                {
                    flt = new FLT();
                }
            }
            catch
            {
                flt = new FLT();
            }
        }

        /// <summary>
        /// Sorts the item list in place before writing, so the same set of values always gives the
        /// same text whatever order they were set in. The sort also reorders the live list.
        /// </summary>
        public string ToJson()
        {
            flt.items.Sort();
            return Newtonsoft.Json.JsonConvert.SerializeObject(flt);
        }


        /// <summary>
        /// Keeps at most one entry per pair and never stores 1. An existing entry set to 1 is
        /// removed, a new pair is added only when pct is not 1, and setting an equal value changes
        /// nothing. Trace: setting ("Placement", "MRB", 0.8) adds an entry; setting it to 1 later
        /// removes it, and GetPercentage then returns 1 again. Values are compared with exact
        /// double equality.
        /// </summary>
        public void SetPercentage(string tableType, string col, double pct)
        {
            if (flt.items.Any(t => (t.TT == tableType) && (t.Col == col)))
            {
                FLT_Item flt_item = flt.items.First(t => t.TT == tableType && t.Col == col);

                if(flt_item.Pct != pct)
                {
                    if(pct == 1)
                    {
                        flt.items.Remove(flt_item);
                    }
                    else
                    {
                        flt_item.Pct = pct;
                    }
                }
            }
            else
            {
                if(pct != 1)
                {
                    flt.items.Add(new FLT_Item(tableType, col, pct));
                }
            }

        }

        /// <summary>
        /// Returns the stored value for the pair, or 1 when there is none, matching SetPercentage's
        /// rule that 1 is never stored.
        /// </summary>
        public double GetPercentage(string tableType, string param)
        {
            if (flt.items.Any(t => t.Col == param && t.TT == tableType))
            {
                return flt.items.First(t => t.Col == param && t.TT == tableType).Pct;
            }
            return 1;
        }
    }
}
