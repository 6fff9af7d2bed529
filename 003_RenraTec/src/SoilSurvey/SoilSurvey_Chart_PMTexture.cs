/*
 * Loads the parent material texture codes into the base chart's entries, each with a class name
 * and a description. A "-" entry stands for no value.
 */
namespace RenraTec.SoilSurvey
{
	/// <summary>
	/// Texture classes of the parent material. A code not listed here shows as itself.
	/// </summary>
	public class SoilSurvey_Chart_PMTexture : SoilSurvey_Chart
	{
		protected override void Load()
		{
			// The chart's name is the short code "PMTEX1", and ChartDescription carries the
			// readable wording.
			ChartName = "PMTEX1";
			ChartDescription = "The texture class of the upper layer parent material.";
			// The mineral classes from VC to VF run from coarse to fine. FR and SK describe coarse
			// fragments, and FB, MS and HU describe organic material from least to most
			// decomposed.
			entries.Add(new SoilSurvey_Chart_Entry("UD", "Undifferentiated", "Undifferentiated texture"));
			entries.Add(new SoilSurvey_Chart_Entry("VC", "Very coarse", "Sands and loamy sands with coarse and very coarse sand"));
			entries.Add(new SoilSurvey_Chart_Entry("CO", "Coarse", "Sands and loamy sands"));
			entries.Add(new SoilSurvey_Chart_Entry("MC", "Moderately coarse", "Sandy loams"));
			entries.Add(new SoilSurvey_Chart_Entry("ME", "Medium", "Loams, silt loams and silts"));
			entries.Add(new SoilSurvey_Chart_Entry("MF", "Moderately fine", "Clay loams, sandy clay loams and silty clay loams"));
			entries.Add(new SoilSurvey_Chart_Entry("FI", "Fine", "Clays, sandy clays and silty clays with less than 60% clay"));
			entries.Add(new SoilSurvey_Chart_Entry("VF", "Very fine", "Clays with 60% clay or more"));
			entries.Add(new SoilSurvey_Chart_Entry("FR", "Fragmental", "Mainly stones, cobbles and gravel with too little fine material to fill the voids"));
			entries.Add(new SoilSurvey_Chart_Entry("SK", "Skeletal", "Coarse fragments make up 35% or more of the volume"));
			entries.Add(new SoilSurvey_Chart_Entry("FB", "Fibric", "Organic material that is little decomposed"));
			entries.Add(new SoilSurvey_Chart_Entry("MS", "Mesic", "Organic material that is moderately decomposed"));
			entries.Add(new SoilSurvey_Chart_Entry("HU", "Humic", "Organic material that is highly decomposed"));
			// The "-" entry has an empty description and only "N/A" as its class.
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", ""));
		}
	}
}
