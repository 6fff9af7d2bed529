/*
 * Builds CSV text in memory: each heading and cell is escaped by delimit as it is added, each row
 * is joined with commas at once, and ToString or Save writes the heading line followed by the rows
 * in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RenraTec.CSV
{
    public class CRCSV
    {
        private List<string> headings = new List<string>();
        private List<string> rows = new List<string>();

        /// <summary>
        /// Replaces any earlier headings rather than appending to them.
        /// </summary>
        public void AddHeadings(List<string> headings)
        {
            this.headings.Clear();
            foreach (var heading in headings)
            {
                this.headings.Add(delimit(heading));
            }
        }
        public void AddRows(List<string> columns)
        {
            var row = new List<string>();
            foreach (var column in columns)
            {
                row.Add(delimit(column));
            }
            // The row is stored already joined, so later calls cannot change its cells.
            rows.Add(string.Join(",", row));
        }

        /// <summary>
        /// Null or whitespace becomes a pair of quotes, embedded double quotes are removed, and
        /// quoting is added only for commas; e.g. say "hi", bob becomes "say hi, bob" wrapped in
        /// quotes.
        /// </summary>
        private string delimit(string col)
        {
            if (string.IsNullOrWhiteSpace(col)) { return "\"\""; }

            col = col.Replace("\"", "");

            if (col.Contains(","))
            {
                col = $"\"{col}\"";
            }
            return col;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // With no headings, the output starts directly with the first row.
            if (headings.Count > 0)
            {
                sb.AppendLine(string.Join(",", headings));
            }
            foreach (var row in rows)
            {
                sb.AppendLine(row);
            }
            return sb.ToString();
        }

        public void Save(string filePath)
        {
            System.IO.File.WriteAllText(filePath, ToString());
        }

    }
}
