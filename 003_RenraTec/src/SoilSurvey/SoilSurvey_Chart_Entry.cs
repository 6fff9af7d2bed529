/*
 * Plain record for one chart row: a lookup code, an optional category, a class name and a
 * description. The three-argument constructor leaves Category empty, which decides whether the
 * category-aware GetTableEntry overload can match the row.
 */
namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Chart_Entry
	{
		public string Code = string.Empty;
		public string Category = string.Empty;
		public string EntryClass = string.Empty;
		public string Description = string.Empty;

		public SoilSurvey_Chart_Entry(string code, string entryClass, string description)
		{
			Code = code;
			EntryClass = entryClass;
			Description = description;
		}

		public SoilSurvey_Chart_Entry(string code, string category, string entryClass, string description)
		{
			Code = code;
			Category = category;
			EntryClass = entryClass;
			Description = description;
		}
	}
}
