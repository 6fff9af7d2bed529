/*
 * Exposes one shared instance of each soil-survey chart through static properties. Each property
 * builds its chart on first access, which runs that chart's Load, and keeps it in a private static
 * field. Later reads return the same object, so its entries are filled only once. A caller that
 * changes a returned chart's Entries or Links changes it for every later reader.
 */
namespace RenraTec.SoilSurvey
{
	public class SoilSurvey_Charts
	{
		/// <summary>
		/// Null means the chart has not been built yet; nothing here clears the field once it is
		/// set.
		/// </summary>
		static SoilSurvey_Chart componentNumber;
		/// <summary>
		/// The property is typed as the base class, so callers see only the shared lookup members.
		/// </summary>
		public static SoilSurvey_Chart ComponentNumber
		{
			get
			{
				// This null test makes construction lazy: a chart that is never read is never
				// built, and its Load never runs.
				if (componentNumber == null)
				{ 
					// The constructor calls Load, so the first read pays for filling the chart.
					// This chart and ComponentPercent add no entries.
					componentNumber = new SoilSurvey_Chart_ComponentNumber();
				}
				return componentNumber;
			}
		}

		static SoilSurvey_Chart componentPercent;
		public static SoilSurvey_Chart ComponentPercent
		{
			get
			{
				if (componentPercent == null)
				{ 
					componentPercent = new SoilSurvey_Chart_ComponentPercent();
				}
				return componentPercent;
			}
		}

		static SoilSurvey_Chart chem;
		public static SoilSurvey_Chart Chem
		{
			get
			{
				if (chem == null)
				{ 
					chem = new SoilSurvey_Chart_Chem();
				}
				return chem;
			}
		}

		static SoilSurvey_Chart soilName;
		public static SoilSurvey_Chart SoilName
		{
			get
			{
				if (soilName == null)
				{ 
					soilName = new SoilSurvey_Chart_SoilName();
				}
				return soilName;
			}
		}

		static SoilSurvey_Chart drainage;
		public static SoilSurvey_Chart Drainage
		{
			get
			{
				if (drainage == null)
				{ 
					drainage = new SoilSurvey_Chart_Drainage();
				}
				return drainage;
			}
		}

		static SoilSurvey_Chart horizonMasterCode;
		public static SoilSurvey_Chart HorizonMasterCode
		{
			get
			{
				if (horizonMasterCode == null)
				{ 
					horizonMasterCode = new SoilSurvey_Chart_HorizonMasterCode();
				}
				return horizonMasterCode;
			}
		}

		static SoilSurvey_Chart hznsuf;
		public static SoilSurvey_Chart HznSuf
		{
			get
			{
				if (hznsuf == null)
				{
					hznsuf = new SoilSurvey_Chart_HznSuf();
				}
				return hznsuf;
			}
		}

		static SoilSurvey_Chart modeOfDeposition;
		public static SoilSurvey_Chart ModeOfDeposition
		{
			get
			{
				if (modeOfDeposition == null)
				{ 
					modeOfDeposition = new SoilSurvey_Chart_ModeOfDeposition();
				}
				return modeOfDeposition;
			}
		}

		static SoilSurvey_Chart pmTexture;
		public static SoilSurvey_Chart PMTexture
		{
			get
			{
				if (pmTexture == null)
				{ 
					pmTexture = new SoilSurvey_Chart_PMTexture();
				}
				return pmTexture;
			}
		}

		static SoilSurvey_Chart rootRestriction;
		public static SoilSurvey_Chart RootRestriction
		{
			get
			{
				if (rootRestriction == null)
				{ 
					rootRestriction = new SoilSurvey_Chart_RootRestriction();
				}
				return rootRestriction;
			}
		}

		static SoilSurvey_Chart rootRestrictionType;
		public static SoilSurvey_Chart RootRestrictionType
		{
			get
			{
				if (rootRestrictionType == null)
				{ 
					rootRestrictionType = new SoilSurvey_Chart_RootRestrictionType();
				}
				return rootRestrictionType;
			}
		}

		static SoilSurvey_Chart soilGreatGroup;
		public static SoilSurvey_Chart SoilGreatGroup
		{
			get
			{
				if (soilGreatGroup == null)
				{ 
					soilGreatGroup = new SoilSurvey_Chart_SoilGreatGroup();
				}
				return soilGreatGroup;
			}
		}

		static SoilSurvey_Chart sGroup3;
		public static SoilSurvey_Chart SGroup3
		{
			get
			{
				if (sGroup3 == null)
				{ 
					sGroup3 = new SoilSurvey_Chart_SGroup3();
				}
				return sGroup3;
			}
		}

		static SoilSurvey_Chart soilOrder;
		public static SoilSurvey_Chart SoilOrder
		{
			get
			{
				if (soilOrder == null)
				{ 
					soilOrder = new SoilSurvey_Chart_SoilOrder();
				}
				return soilOrder;
			}
		}

		/// <summary>
		/// Every property follows the same shape (static field, null check, construct, return), so
		/// a new chart needs its own field and property written the same way.
		/// </summary>
		static SoilSurvey_Chart slope;
		public static SoilSurvey_Chart Slope
		{
			get
			{
				if (slope == null)
				{ 
					slope = new SoilSurvey_Chart_Slope();
				}
				return slope;
			}
		}

		static SoilSurvey_Chart stone;
		public static SoilSurvey_Chart Stone
		{
			get
			{
				if (stone == null)
				{ 
					stone = new SoilSurvey_Chart_Stone();
				}
				return stone;
			}
		}

		static SoilSurvey_Chart waterTable;
		public static SoilSurvey_Chart WaterTable
		{
			get
			{
				if (waterTable == null)
				{ 
					waterTable = new SoilSurvey_Chart_WaterTable();
				}
				return waterTable;
			}
		}
	}
}
