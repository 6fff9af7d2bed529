/*
 * Pairs a table row number with its sort key so rows can be ordered by key. Null keys compare as
 * empty strings, and StringLogicalComparer does the comparison.
 */
using RenraTec.Helper;
using System;

namespace RenraTec
{
    public class TableSort : IComparable<TableSort>
    {
        public string SortField;
        public int row;

        public TableSort(string SortBy, int RowNum)
        {
            this.SortField = SortBy;
            this.row = RowNum;
        }

        public int CompareTo(TableSort ts)
        {
            string str1 = this.SortField == null ? "" : this.SortField;
            string str2 = ts.SortField == null ? "" : ts.SortField;
            return StringLogicalComparer.Compare(str1, str2);
        }
    }
}
