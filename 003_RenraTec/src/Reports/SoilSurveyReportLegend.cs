/*
 * Collects the chart entries a report uses into a three-level legend and writes it out as XML.
 * AddToLegend finds or creates a chart by name, the chart finds or creates a category by name, and
 * the category adds an entry only if its code is new, so repeated lookups of the same code appear
 * once. Charts and categories keep the order in which they were first seen, while entries are
 * sorted by code when the XML is written. One legend object is passed through component and layer
 * setup, so it must be shared across the whole report before toXML runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace RenraTec.Reports
{

    public class SoilSurveyReportLegend
    {
        List<SoilSurveyReportLegend_Chart> Charts = new List<SoilSurveyReportLegend_Chart>();


        /// <summary>
        /// The chart name is the key, and the description comes only from the first call for that
        /// name. Later, differing descriptions are ignored. For example, two slope lookups with
        /// codes A and B give one chart holding both entries.
        /// </summary>
        public void AddToLegend(string chartName, string chartDescription, string categoryName, string code, string entryClass, string chartEntryDescription)
        {
            var chart = Charts.FirstOrDefault(t => t.ChartName == chartName);

            if (chart == null)
            {
                chart = new SoilSurveyReportLegend_Chart();
                chart.ChartName = chartName;
                chart.ChartDescription = chartDescription;
                Charts.Add(chart);
            }

            chart.AddToCategory(categoryName,code,entryClass,chartEntryDescription);
        }
        


        /// <summary>
        /// Charts are written in first-seen order; an empty legend yields just the Charts open and
        /// close tags.
        /// </summary>
        public string toXML()
        {
           
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<Charts>");
            
            foreach (var chart in Charts)
            {
                sb.Append(chart.toXML());
                
            }

            sb.AppendLine("</Charts>");

            return sb.ToString();

            
        }

        

    }


    public class SoilSurveyReportLegend_Chart
    {
        //This is the largest grouping in the legend - example Order
        public string ChartName = "";
        public string ChartDescription = "";
        

        //I will combine all of the individual entries by chart name
        public List<SoilSurveyReportLegend_Category> Categories = new List<SoilSurveyReportLegend_Category>();


        public string toXML()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<Chart>");
            sb.AppendLine("<ChartName>" + ReportsHelper.CleanXML(ChartName) + "</ChartName>");
            sb.AppendLine("<ChartDescription>" + ReportsHelper.CleanXML(ChartDescription) + "</ChartDescription>");

            sb.AppendLine("<Categories>");
            foreach (var category in Categories)
            {
                sb.Append(category.toXML()); 
            }
            sb.AppendLine("</Categories>");


            sb.AppendLine("</Chart>");

            return sb.ToString();
        }


        /// <summary>
        /// Categories are matched by exact name, with no trimming or case folding.
        /// </summary>
        public void AddToCategory(string categoryName, string code, string entryClass, string chartEntryDescription)
        {
            var category = Categories.FirstOrDefault(t => t.CategoryName == categoryName);

            if (category == null)
            {
                category = new SoilSurveyReportLegend_Category();
                category.CategoryName = categoryName;
                Categories.Add(category);
            }

            category.AddToChartEntries(code, entryClass, chartEntryDescription);
        }
    }




    public class SoilSurveyReportLegend_Category
    {
        //This is the categories in each chart legend - different than CategoryName in the SoilSurvey_Chart_entry
        public string CategoryName = "";

        //Sometimes a chart entry is repeated
        //We have to combine all of the entries for the categories
        public List<SoilSurveyReportLegend_ChartEntry> Entries = new List<SoilSurveyReportLegend_ChartEntry>();



        public string toXML()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<Category>");
            sb.AppendLine("<CategoryName>" + ReportsHelper.CleanXML(CategoryName) + "</CategoryName>");

            sb.AppendLine("<ChartEntries>");
            // Sort reorders the stored list in place each time the XML is built, using CompareTo
            // below.
            Entries.Sort();//Sort by code
            foreach (var ent in Entries)
            {
                sb.Append(ent.toXML()); 
            }
            sb.AppendLine("</ChartEntries>");

            sb.AppendLine("</Category>");

            return sb.ToString();
        }





        /// <summary>
        /// An existing code keeps its first entry class and description, so a repeat call with the
        /// same code changes nothing.
        /// </summary>
        public void AddToChartEntries(string code, string entryClass, string chartEntryDescription)
        {
            var chartEntry = Entries.FirstOrDefault(t => t.Code == code);

            if (chartEntry == null)
            {
                chartEntry = new SoilSurveyReportLegend_ChartEntry();
                chartEntry.Code = code;
                chartEntry.EntryClass = entryClass;
                chartEntry.ChartEntryDescription = chartEntryDescription;
                Entries.Add(chartEntry);
            }

        }

    }



    public class SoilSurveyReportLegend_ChartEntry : IComparable<SoilSurveyReportLegend_ChartEntry>
    {
        public string Code = "";
        public string EntryClass = "";
        public string ChartEntryDescription = "";



        public string toXML()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<ChartEntry>");

            sb.AppendLine("<Code>" + ReportsHelper.CleanXML(Code) + "</Code>");
            sb.AppendLine("<EntryClass>" + ReportsHelper.CleanXML(EntryClass) + "</EntryClass>");
            sb.AppendLine("<ChartEntryDescription>" + ReportsHelper.CleanXML(ChartEntryDescription) + "</ChartEntryDescription>");

            sb.AppendLine("</ChartEntry>");

            return sb.ToString();
        }

        /// <summary>
        /// This explicit implementation still serves List.Sort through the default comparer. Codes
        /// compare with string.CompareTo, which is culture-aware, so "10" sorts before "9".
        /// </summary>
        int IComparable<SoilSurveyReportLegend_ChartEntry>.CompareTo(SoilSurveyReportLegend_ChartEntry other)
        {
            return this.Code.CompareTo(other.Code);
        }
    }

}
