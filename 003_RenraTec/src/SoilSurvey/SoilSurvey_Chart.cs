/*
 * Base for charts that map short soil-survey codes to a class name and a description. Subclasses
 * fill the entries, name, description and links in Load, which the constructor calls, so a chart
 * is ready as soon as it is built and GetTableEntry searches it by exact code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.SoilSurvey
{
	public abstract class SoilSurvey_Chart
	{
		public string ChartName { get; protected set; }
		public string ChartDescription { get; protected set; }
		public List<Tuple<string, string>> Links { get; set; }

		protected List<SoilSurvey_Chart_Entry> entries = new List<SoilSurvey_Chart_Entry>();

		public List<SoilSurvey_Chart_Entry> Entries
		{
			get { return entries; }
		}

		public SoilSurvey_Chart()
		{
			ChartName = string.Empty;
			ChartDescription = string.Empty;
			Links = new List<Tuple<string, string>>();
			Load();
		}

		protected abstract void Load();

		public SoilSurvey_Chart_Entry GetTableEntry(string code)
		{
			SoilSurvey_Chart_Entry entry = entries.FirstOrDefault((t) => t.Code == code);
			if (entry == null)
			{
				// An unmatched code comes back as a new entry whose class is the code itself and
				// whose text is empty, so the caller gets an entry instead of null.
				return new SoilSurvey_Chart_Entry(code, code, string.Empty);
			}
			return entry;
		}
		public SoilSurvey_Chart_Entry GetTableEntry(string category, string code)
		{
			// A dash is answered before any search, with a fresh not-applicable entry, whatever
			// the chart holds.
			if (code == "-")
			{
				return new SoilSurvey_Chart_Entry("-", "N/A", "Not Applicable");
			}

			SoilSurvey_Chart_Entry entry = entries.FirstOrDefault((t) => t.Code == code && t.Category == category);
			if (entry == null)
			{
				return new SoilSurvey_Chart_Entry(code, code, string.Empty);
			}
			return entry;
		}
	}
}
