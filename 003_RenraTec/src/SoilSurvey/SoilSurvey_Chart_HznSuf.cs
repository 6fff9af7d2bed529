/*
 * Loads the lower-case horizon suffix codes into the base chart's entries, each with a class name
 * and a description, plus a "-" entry for no value. HznSuf_To_Suffixes is a static splitter that
 * works apart from any chart instance. It breaks a layer's suffix string into single codes that
 * can then be matched against these entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.SoilSurvey
{
	/// <summary>
	/// Lower-case horizon suffixes of the Canadian System of Soil Classification. A layer's suffix
	/// string can join several of them ("kgj"), which HznSuf_To_Suffixes splits.
	/// </summary>
	public class SoilSurvey_Chart_HznSuf : SoilSurvey_Chart
	{
		/// <summary>
		/// Fills the base's entries; each entry is a code, then a short class name, then a longer
		/// description.
		/// </summary>
		protected override void Load()
		{
			ChartName = "Horizon Suffix";
			ChartDescription = "Lower-case suffixes that name the kind of change in a master horizon";
			// Codes are all lower case, matching HznSuf_To_Suffixes, which lowercases its input
			// before splitting it.
			entries.Add(new SoilSurvey_Chart_Entry("b", "Buried", "A buried soil horizon."));
			entries.Add(new SoilSurvey_Chart_Entry("c", "Cemented", "A cemented (irreversible) pedogenic horizon."));
			entries.Add(new SoilSurvey_Chart_Entry("ca", "Carbonate accumulation", "A horizon of secondary carbonate enrichment."));
			entries.Add(new SoilSurvey_Chart_Entry("cc", "Concretions", "Cemented (irreversible) pedogenic concretions."));
			entries.Add(new SoilSurvey_Chart_Entry("e", "Eluviated", "A horizon characterized by the eluviation of clay, iron, aluminum, or organic matter alone or in combination."));
			entries.Add(new SoilSurvey_Chart_Entry("f", "Iron and aluminum enriched", "A horizon enriched with amorphous material, principally aluminum and iron combined with organic matter."));
			entries.Add(new SoilSurvey_Chart_Entry("g", "Gleyed", "A horizon characterized by gray colors, or prominent mottling, or both, indicative of permanent or periodic intense reduction."));
			entries.Add(new SoilSurvey_Chart_Entry("h", "Humus enriched", "A horizon enriched with organic matter."));
			entries.Add(new SoilSurvey_Chart_Entry("j", "Weakly expressed", "A modifier of suffixes e, f, g, n and t, used when the feature is only weakly expressed."));
			entries.Add(new SoilSurvey_Chart_Entry("k", "Carbonates", "The presence of carbonate, as indicated by visible effervescence with dilute HCl."));
			entries.Add(new SoilSurvey_Chart_Entry("m", "Slightly altered", "A horizon slightly altered by hydrolysis, oxidation, or solution, or all three, to give a change in color or structure, or both."));
			entries.Add(new SoilSurvey_Chart_Entry("n", "Sodium", "A horizon in which the ratio of exchangeable Ca to exchangeable Na is 10 or less."));
			entries.Add(new SoilSurvey_Chart_Entry("p", "Disturbed", "A horizon disturbed by human activities such as cultivation, logging and habitation."));
			entries.Add(new SoilSurvey_Chart_Entry("s", "Soluble salts", "A horizon with salts, including gypsum, which may be detected as crystals or veins."));
			entries.Add(new SoilSurvey_Chart_Entry("sa", "Secondary salts", "A horizon with secondary enrichment of salts more soluble than calcium and magnesium carbonates."));
			entries.Add(new SoilSurvey_Chart_Entry("t", "Clay enriched", "An illuvial horizon enriched with silicate clay."));
			entries.Add(new SoilSurvey_Chart_Entry("u", "Disrupted", "A horizon that is markedly disrupted by physical or faunal processes other than cryoturbation."));
			entries.Add(new SoilSurvey_Chart_Entry("x", "Fragipan", "A horizon of fragipan character."));
			entries.Add(new SoilSurvey_Chart_Entry("y", "Cryoturbated", "A horizon affected by cryoturbation."));
			entries.Add(new SoilSurvey_Chart_Entry("z", "Frozen", "A frozen layer."));
			// The "-" entry matches the "-" string that HznSuf_To_Suffixes returns unchanged, so a
			// layer with no suffix still finds an entry.
			entries.Add(new SoilSurvey_Chart_Entry("-", "N/A", ""));
		}

		/// <summary>
		/// This list must hold every two-letter code added in Load. A two-letter code added only
		/// there would be split into two single letters.
		/// </summary>
		static readonly List<string> twoLetterSuffixes = new List<string>() { "ca", "cc", "sa" };

		/// <summary>
		/// Splits a suffix string into single suffixes, reading "ca", "cc" and "sa" as one suffix
		/// each: "cakg" gives "ca", "k", "g". Other characters (digits, spaces) are left out; an
		/// empty or "-" string gives itself.
		/// </summary>
		public static List<string> HznSuf_To_Suffixes(string hznSuf)
		{
			var result = new List<string>();
			// A null, blank or "-" input gives a one-element list holding the input as it is, with
			// null turned into "". A blank string such as "  " therefore comes back unchanged.
			if (string.IsNullOrWhiteSpace(hznSuf) || hznSuf == "-")
			{
				result.Add(hznSuf ?? "");
				return result;
			}
			// ToLowerInvariant lets upper-case input match: "Bt" gives "b", "t".
			string s = hznSuf.ToLowerInvariant();
			for (int i = 0; i < s.Length; i++)
			{
				// The two-letter test runs before the single-letter one and reads from the left,
				// so "cca" gives "cc", "a" and never "c", "ca".
				if (i + 1 < s.Length && twoLetterSuffixes.Contains(s.Substring(i, 2)))
				{
					result.Add(s.Substring(i, 2));
					// This step, together with the loop's own i++, moves past both characters of
					// the two-letter code.
					i++;
				}
				else if (char.IsLetter(s[i]))
				{
					// Any letter is kept, even one that has no chart entry, such as "q".
					// char.IsLetter also accepts letters outside a to z.
					result.Add(s[i].ToString());
				}
			}
			// Input with no letters, such as "12", gives an empty list rather than the input
			// itself.
			return result;
		}
	}
}
