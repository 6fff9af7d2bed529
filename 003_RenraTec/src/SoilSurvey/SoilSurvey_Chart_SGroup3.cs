namespace RenraTec.SoilSurvey
{
	/// <summary>
	/// Soil subgroups (3rd edition), looked up by great group name and subgroup code: "O" under
	/// "Brown Chernozem" is "Orthic Brown Chernozem". Every subgroup code is listed under every
	/// great group of SoilSurvey_Chart_SoilGreatGroup.
	/// </summary>
	public class SoilSurvey_Chart_SGroup3 : SoilSurvey_Chart
	{
		static readonly string[,] subgroups = {
			{ "O", "Orthic" }, { "R", "Rego" }, { "CA", "Calcareous" }, { "E", "Eluviated" }, { "GL", "Gleyed" },
			{ "SZ", "Solonetzic" }, { "GLSZ", "Gleyed Solonetzic" }, { "GLCA", "Gleyed Calcareous" }, { "GLE", "Gleyed Eluviated" },
			{ "GLR", "Gleyed Rego" }, { "CU", "Cumulic" }, { "GLCU", "Gleyed Cumulic" }, { "HU", "Humic" }, { "GLHU", "Gleyed Humic" },
			{ "SO", "Solodic" }, { "BR", "Brunisolic" }, { "GLBR", "Gleyed Brunisolic" }, { "DU", "Duric" }, { "FR", "Fragic" },
			{ "LU", "Luvisolic" }, { "GLLU", "Gleyed Luvisolic" }, { "PZ", "Podzolic" }, { "GLPZ", "Gleyed Podzolic" },
			{ "DY", "Dystric" }, { "GLDY", "Gleyed Dystric" }, { "VE", "Vertic" }, { "GLVE", "Gleyed Vertic" }, { "SA", "Saline" },
			{ "LI", "Lithic" }, { "TE", "Terric" }, { "HY", "Hydric" }, { "TY", "Typic" }, { "ME", "Mesic" }, { "FI", "Fibric" },
			{ "SD", "Sideric" }, { "PL", "Placic" }, { "OT", "Ortstein" }, { "AL", "Alkaline" }, { "FE", "Ferro-Humic" },
		};

		protected override void Load()
		{
			ChartName = "Soil Subgroup (3rd Edition)";
			ChartDescription = "Identifies the soil subgroup according to the Canadian System of Soil Classification 3rd edition";
			foreach (var greatGroup in new SoilSurvey_Chart_SoilGreatGroup().Entries)
			{
				for (int i = 0; i < subgroups.GetLength(0); i++)
				{
					string name = subgroups[i, 1] + " " + greatGroup.EntryClass;
					entries.Add(new SoilSurvey_Chart_Entry(subgroups[i, 0], greatGroup.EntryClass, name, name));
				}
			}
		}
	}
}
