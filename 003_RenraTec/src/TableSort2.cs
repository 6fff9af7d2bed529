/*
 * Orders table rows by two text keys using a logical string comparer, keeping the row number so
 * sorted entries can be mapped back to their source rows.
 */
using System;
using System.Threading.Tasks.Dataflow;

namespace RenraTec
{
          public class TableSort2 : IComparable
            {
                public string SortField;
                public string SortField2;
                public int row;
                /// <summary>
                /// Reverses only the second key; the constructor does not set it, so it stays false
                /// unless assigned afterwards.
                /// </summary>
                public bool desc2;

                public TableSort2(string SortBy, string SortBy2, int RowNum)
                {
                    SortField = SortBy;
                    SortField2 = SortBy2;
                    row = RowNum;
                }

                public int CompareTo(object obj)
                {
                    if (obj is TableSort2 obj2)
                    {
                        int x = Helper.StringLogicalComparer.Compare(SortField, obj2.SortField);

                        if (x == 0)
                        {
                            // Reached only when the primary keys tie; the secondary result is then
                            // negated if desc2 is true.
                            x = Helper.StringLogicalComparer.Compare(SortField2, obj2.SortField2);
                            if (desc2 == true)
                            { return x * -1; }
                            else
                            { return x; }
                        }
                        else
                        {
                            return x;
                        }
                    }
                    else
                    {

                        // Anything other than a TableSort2, including null, throws instead of
                        // being ordered.
                        throw new ArgumentException("object is not a TableSort");
                    }



            }
        }

    }
