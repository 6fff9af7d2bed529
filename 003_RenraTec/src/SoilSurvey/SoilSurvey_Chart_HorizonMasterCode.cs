/*
 * Builds the master-horizon chart: mineral horizons A, B and C and their transitions, organic
 * horizons L, F, H and O with their combinations, plus rock, water and a dash. Each entry pairs a
 * code with a class name and, where one is given, a description, and the base class resolves codes
 * against it.
 */
using System;
using System.Linq;

namespace RenraTec.SoilSurvey
{
	/// <summary>
	/// The base lookup compares codes exactly and case-sensitively, so a code carrying lower-case
	/// suffixes, such as "Bg" or "ABgj", matches nothing and comes back as a bare echo. Only the
	/// master code itself matches.
	/// </summary>
	public class SoilSurvey_Chart_HorizonMasterCode : SoilSurvey_Chart
	{
		protected override void Load()
		{
			ChartName = "Horizontal Master Code";
			ChartDescription = "Identifies the master horizon";
			Links.Add(new Tuple<string, string>("Agriculture and Agri-Food Canada", "http://sis.agr.gc.ca/cansis/nsdb/soil/v2/slt/hzn_mas.html"));
			// The suffixes h and e named in this text belong to the description only and have no
			// chart entries of their own.
			entries.Add(new SoilSurvey_Chart_Entry("A", "Surface mineral horizon", "This mineral horizon forms at or near the surface in the zone of leaching or eluviation of materials in solution or suspension, or of maximum in situ accumulation of organic matter or both. The accumulated organic matter is usually expressed morphologically by a darkening of the surface soil (Ah). Conversely, the removal of organic matter is usually expressed by a lightening of the soil color usually in the upper part of the solum (Ae). The removal of clay from the upper part of the solum (Ae) is expressed by a coarser soil texture relative to the underlying subsoil layers. The removal of iron is indicated usually by a paler or less red soil color in the upper part of the solum (Ae) relative to the lower part of the subsoil."));
			// Transitional codes list the dominant horizon first, so AB is filed as a surface
			// transition and BA as a subsurface one, and AC and BC pair up the same way.
			entries.Add(new SoilSurvey_Chart_Entry("AB", "Surface transitional horizon", "Gradual transition. The dominance of horizons in the transitional zone may be shown by order, AB or BA, etc. Lower case suffixes may also be added in some instances, e.g., ABg, ABgj, etc."));
			entries.Add(new SoilSurvey_Chart_Entry("AC", "Surface transitional horizon", "Gradual transition. The dominance of horizons in the transitional zone may be shown by order, AC or BC, etc. Lower case suffixes may also be added in some instances, e.g., ACg, ACgj, etc."));
			entries.Add(new SoilSurvey_Chart_Entry("B", "Subsurface mineral horizon", "This mineral horizon is characterized by enrichment in organic matter, sesquioxides, or clay; or by the development of soil structure; or by a change of color denoting hydrolysis, reduction, or oxidation. In B horizons, accumulated organic matter (Bh) is evidenced usually by dark colors relative to the C horizon. Clay accumulation is indicated by finer soil textures and by clay cutans coating peds and lining pores (Bt). Soil structure developed in B horizons includes prismatic or columnar units with coatings or stainings and significant amounts of exchangeable sodium (Bn) and other changes of structure (Bm) from that of the parent material. Color changes include relatively uniform browning due to oxidation of iron (Bm), and mottling and gleying of structurally altered material associated with periodic reduction (Bg)."));
			entries.Add(new SoilSurvey_Chart_Entry("BA", "Subsurface Transitional Horizon", "Gradual transition. The dominance of horizons in the transitional zone may be shown by order, AB or BA, etc. Lower case suffixes may also be added in some instances, e.g., BAg, BAgj, etc."));
			entries.Add(new SoilSurvey_Chart_Entry("BC", "Subsurface Transitional Horizon", "Gradual transition. The dominance of horizons in the transitional zone may be shown by order, AC or BC, etc. Lower case suffixes may also be added in some instances, e.g., BCg, BCgj, etc."));
			entries.Add(new SoilSurvey_Chart_Entry("C", "Parent mineral horizon", "This mineral horizon is comparatively unaffected by the pedogenic processes operating in A and B horizons, except the process of gleying (Cg), and the accumulation of calcium and magnesium carbonates (Cca) and more soluble salts (Cs, Csa). Marl, diatomaceous earth, and rock with a hardness ≤3 on Mohs' scale are considered to be C horizons."));
			// CA and CB, like FH, LF, LFH and LH below, have no description and repeat the code as
			// the class name. A lookup of one of them therefore returns the same class and text as
			// an unmatched code's echo.
			entries.Add(new SoilSurvey_Chart_Entry("CA", "CA", ""));
			entries.Add(new SoilSurvey_Chart_Entry("CB", "CB", ""));
			// The organic horizons are told apart by decomposition: original structures are easily
			// discernible in L, partly recognisable in F and indiscernible in H.
			entries.Add(new SoilSurvey_Chart_Entry("F", "Organic horizon partially decomposed", "This organic horizon is characterized by an accumulation of partly decomposed organic matter. Some of the original structures are difficult to recognize. The material may be partly comminuted by soil fauna as in moder, or it may be a partly decomposed mat permeated by fungal hyphae as in mor."));
			entries.Add(new SoilSurvey_Chart_Entry("FH", "FH", ""));
			entries.Add(new SoilSurvey_Chart_Entry("H", "Organic horizon of indiscernible origin", "This organic horizon is characterized by an accumulation of decomposed organic matter in which the original structures are indiscernible. This horizon differs from the F by having greater humification due chiefly to the action of organisms. It is frequently intermixed with mineral grains, especially near the junction with a mineral horizon."));
			entries.Add(new SoilSurvey_Chart_Entry("L", "Organic horizon poorly decomposed", "This organic horizon is characterized by an accumulation of organic matter in which the original structures are easily discernible."));
			entries.Add(new SoilSurvey_Chart_Entry("LF", "LF", ""));
			entries.Add(new SoilSurvey_Chart_Entry("LFH", "LFH", ""));
			entries.Add(new SoilSurvey_Chart_Entry("LH", "LH", ""));
			entries.Add(new SoilSurvey_Chart_Entry("O", "Organic horizon from mosses, rushes and woody materials", "This organic horizon is developed mainly from mosses, rushes, and woody materials"));
			// R and C are split at hardness 3 on Mohs' scale: per the C text, material at or below
			// 3 counts as C, and anything harder is R.
			entries.Add(new SoilSurvey_Chart_Entry("R", "Rock", "This consolidated bedrock layer is too hard to break with the hands (>3 on Mohs' scale) or to dig with a spade when moist. It does not meet the requirements of a C horizon. The boundary between the R layer and any overlying unconsolidated material is called a lithic contact."));
			// W here means a water layer, while the drainage chart uses W for well drained. A code
			// must be looked up in the chart it came from.
			entries.Add(new SoilSurvey_Chart_Entry("W", "Water", "This layer of water may occur in Gleysolic, Organic, or Cryosolic soils. Hydric layers in Organic soils are a kind of W layer as is segregated ice formation in Cryosolic soils."));
			// Its description is empty, so the one-argument lookup returns class N/A with no text.
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", ""));
		}
	}
}
