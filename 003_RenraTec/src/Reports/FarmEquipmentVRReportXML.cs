/*
 * Builds an XML document describing one farm's seeding equipment. Each air seeder becomes a
 * SeedingUnit holding its air cart details, one tank-configuration row per cart configuration, and
 * its seeding tool details. LoadReport sets the logo, farm name and footer, then walks the seeders
 * with their carts and drills. For each cart LoadControllerinfo records the controller and builds
 * tank rows, and for each drill LoadAirdrillConfigInfo records opener and packer settings. Both
 * helpers write into the seeding unit passed in, so single-valued fields end up holding the last
 * cart, controller, drill or config seen.
 */
using System;
using System.Collections.Generic;
using RenraTec.Models;
using RenraTec.Helper;

namespace RenraTec.Reports
{
	public class FarmEquipmentVRReportXML : GenericReport
	{
		public FarmEquipmentVRReportHeader Header;
		public FarmEquipmentVRReportFooter Footer;
		public List<FarmEquipmentVRReportSeedingUnit> SeedingUnits;

		/// <summary>
		///  SeedingUnits is the collection of air seeders of a farm, each with its air cart, tank configurations and seeding tool
		///  This report serves as a container for the seeding units and the customer header and footer
		/// </summary>
		public FarmEquipmentVRReportXML()
		{
			SeedingUnits = new List<FarmEquipmentVRReportSeedingUnit>();
			Header = new FarmEquipmentVRReportHeader();
			Footer = new FarmEquipmentVRReportFooter();
			xslFileName = "";
			ReportName = "FarmEquipmentVRReport";
			xslIsGenerated = false;
			xslFileResources.Add("FarmEquipmentVRReport/FarmEquipmentVRReport.xsl");
		}
		/// <summary>
		/// the report is the outer most container and contains the report header, report footer and a collection of seeding units
		/// </summary>
		public override string toXML()
		{
			// SeedingUnits is wrapped even when the farm has no air seeders, which leaves an empty
			// element.
			string s = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r";
			s += "<Report>\r";
			s += Header.toXML();
			s += Footer.toXML();
			s += "<SeedingUnits>";
			foreach (FarmEquipmentVRReportSeedingUnit seedingunit in SeedingUnits)
			{
				s += seedingunit.toXML();
			}
			s += "</SeedingUnits>";
			s += "</Report>\r";
			return s;
		}

		/// <summary>
		/// Unlike the acreage reports, this takes a single farm, which must be non-null because its
		/// name and seeders are read directly.
		/// </summary>
		public void LoadReport(Models.ICRDataContext dataContext, IFarm farm, IClientDeviceUser clientDeviceUser)
		{
			this.DataContext = dataContext;
			Models.IContact contact = clientDeviceUser.IContact();

			Models.IFileReference logo = contact.ILogoFileReference();
			// The logo steps match the acreage reports: copy a database-stored logo to the
			// temporary directory, fall back to a placeholder when no file exists, then use
			// forward slashes.
			if (logo != null)
				if (logo.ExistsInDatabase)
					Header.ConsultantLogo = logo.CopyToTemporaryFile(TempDirectoryPath);

			if (!System.IO.File.Exists(Header.ConsultantLogo))
			{
				Header.ConsultantLogo = ReportsHelper.GetPlaceholderJPG(new Models.FilePathApp(TempDirectoryPath));
			}
			Header.ConsultantLogo = Header.ConsultantLogo.Replace("\\", "/");

			Header.FarmName = farm.FarmName;

			Footer.DatePrinted = DateTime.Now.ToLongDateString();
			Footer.ConsultantInfoLine1 = contact.FullName;
			Footer.ConsultantInfoLine2 = "cell:" + contact.Cellular;

			foreach (IEquipment equipment in farm.IAirSeeders())
			{
				FarmEquipmentVRReportSeedingUnit seedingunit = new FarmEquipmentVRReportSeedingUnit();
				seedingunit.SeedingUnitName = equipment.EquipmentName;

				// Cart manufacturer, model and description are overwritten by each cart, while
				// every cart's tank configurations are appended. A seeder with two carts therefore
				// lists both carts' configurations under the second cart's details.
				foreach (IAirCart aircart in equipment.IAirCarts())
				{
					seedingunit.SeedingUnitAirCartsManufacturer = aircart.Manufacturer;
					seedingunit.SeedingUnitAirCartsModel = aircart.Model;
					seedingunit.SeedingUnitAirCartsDescription = aircart.Description;

					LoadControllerinfo(aircart, seedingunit);
				}
				// Drill fields are likewise overwritten per drill, and a seeder with no drills
				// keeps empty seeding-tool values.
				foreach (IAirDrill airdrill in equipment.IAirDrills())
				{
					seedingunit.AirDrillManufacturer = airdrill.Manufacturer;
					seedingunit.AirDrillModel = airdrill.Model;
					seedingunit.AirDrillDrillWidth = airdrill.AirDrillWidth.ToString();
					seedingunit.AirDrillRowSpacing = airdrill.RowSpacing.ToString();

					LoadAirdrillConfigInfo(airdrill, seedingunit);
				}

				SeedingUnits.Add(seedingunit);
			}
		}

		/// <summary>
		/// Sets the unit's controller description to the last controller returned, then decides
		/// visibility and adds one row per tank configuration of this cart. The controller field is
		/// not reset per call, so if this cart has no controllers, the value from an earlier cart
		/// of the same unit is kept and used in the checks below.
		/// </summary>
		public void LoadControllerinfo(IAirCart aircart, FarmEquipmentVRReportSeedingUnit seedingunit)
		{
			foreach (IAirCartMachineController controller in aircart.IAirCartMachineControllers(false))
			{
				seedingunit.SeedingUnitAirCartsController = controller.Description;
			}

			// The three flags share one condition. All are false when the controller description
			// equals the one checked value or the cart's manufacturer equals the one checked name,
			// and all are true otherwise; matching is exact and case-sensitive.
			bool showControllerinfo = (!(seedingunit.SeedingUnitAirCartsController == "X30")
			                           && !(aircart.Manufacturer == "John Deere"));

			bool showTankSizes = (!(seedingunit.SeedingUnitAirCartsController == "X30")
			                      && !(aircart.Manufacturer == "John Deere"));

			bool showPercentage = (!(seedingunit.SeedingUnitAirCartsController == "X30")
			                      && !(aircart.Manufacturer == "John Deere"));
			// Clearing the tank names affects the whole seeding unit, and nothing sets them back,
			// so once any cart of a unit hides controller info the names stay empty for later
			// carts.
			if (!showControllerinfo)
			{
				seedingunit.Tank1Name = "";
				seedingunit.Tank2Name = "";
				seedingunit.Tank3Name = "";
				seedingunit.Tank4Name = "";
				seedingunit.Tank5Name = "";
			}
			foreach (IAirCartTankConfiguration tankconfig in aircart.IAirCartTankConfigurations())
			{
				FarmEquipmentVRReportSeedingUnitTankconfigs seedingUnittankconfig = new FarmEquipmentVRReportSeedingUnitTankconfigs();

				seedingUnittankconfig.TankConfiguration = tankconfig.ConfigurationType;

				// Becomes true when any of the five tanks has the "Inoculant" operation; it is
				// later written out as ShowRates.
				bool tankZeroIsAny = false;

				// Reads indexes 0 to 4, so TankOperations and every other per-tank array used
				// below must hold at least five entries, or an IndexOutOfRangeException is thrown.
				for (int i = 0; i < 5; i++)
				{
					if(tankconfig.TankOperations[i] == "Inoculant")
					{
						tankZeroIsAny = true;
					}
				}

				if (showTankSizes)
				{
					// A tank's size is blank when its operation is "None" or "Liquid or NH3" and
					// is shown for any other operation. For example, with operations "None",
					// another value and "Liquid or NH3" for the first three tanks, only the second
					// size is shown.
					seedingUnittankconfig.TankConfigTank1 = (tankconfig.TankOperations[0] != "None" && tankconfig.TankOperations[0] != "Liquid or NH3") ? tankconfig.TankSizes[0].ToString() : "";
					seedingUnittankconfig.TankConfigTank2 = (tankconfig.TankOperations[1] != "None" && tankconfig.TankOperations[1] != "Liquid or NH3") ? tankconfig.TankSizes[1].ToString() : "";
					seedingUnittankconfig.TankConfigTank3 = (tankconfig.TankOperations[2] != "None" && tankconfig.TankOperations[2] != "Liquid or NH3") ? tankconfig.TankSizes[2].ToString() : "";
					seedingUnittankconfig.TankConfigTank4 = (tankconfig.TankOperations[3] != "None" && tankconfig.TankOperations[3] != "Liquid or NH3") ? tankconfig.TankSizes[3].ToString() : "";
					seedingUnittankconfig.TankConfigTank5 = (tankconfig.TankOperations[4] != "None" && tankconfig.TankOperations[4] != "Liquid or NH3") ? tankconfig.TankSizes[4].ToString() : "";
				}
				else
				{
					seedingUnittankconfig.TankConfigTank1 = "";
					seedingUnittankconfig.TankConfigTank2 = "";
					seedingUnittankconfig.TankConfigTank3 = "";
					seedingUnittankconfig.TankConfigTank4 = "";
					seedingUnittankconfig.TankConfigTank5 = "";
				}

				// Operation text is copied except "None", which becomes empty; the products below
				// are copied as-is with no such filtering.
				seedingUnittankconfig.Tank1Operation = tankconfig.TankOperations[0] != "None" ? tankconfig.TankOperations[0] : "";
				seedingUnittankconfig.Tank2Operation = tankconfig.TankOperations[1] != "None" ? tankconfig.TankOperations[1] : "";
				seedingUnittankconfig.Tank3Operation = tankconfig.TankOperations[2] != "None" ? tankconfig.TankOperations[2] : "";
				seedingUnittankconfig.Tank4Operation = tankconfig.TankOperations[3] != "None" ? tankconfig.TankOperations[3] : "";
				seedingUnittankconfig.Tank5Operation = tankconfig.TankOperations[4] != "None" ? tankconfig.TankOperations[4] : "";

				 seedingUnittankconfig.Tank1Product = tankconfig.TankProducts[0];
				 seedingUnittankconfig.Tank2Product = tankconfig.TankProducts[1];
				 seedingUnittankconfig.Tank3Product = tankconfig.TankProducts[2];
				 seedingUnittankconfig.Tank4Product = tankconfig.TankProducts[3];
				 seedingUnittankconfig.Tank5Product = tankconfig.TankProducts[4];

				if(showPercentage){
					// Percentages are blank for the "None" and "Blank" operations, a different
					// exclusion set from tank sizes, so a "Liquid or NH3" tank still shows its
					// percentage.
					seedingUnittankconfig.Tank1Pct = ((tankconfig.TankOperations[0] != "None" && tankconfig.TankOperations[0] != "Blank")) ? tankconfig.TankPcts[0].ToString() : "";
					seedingUnittankconfig.Tank2Pct = ((tankconfig.TankOperations[1] != "None" && tankconfig.TankOperations[1] != "Blank")) ? tankconfig.TankPcts[1].ToString() : "";
					seedingUnittankconfig.Tank3Pct = ((tankconfig.TankOperations[2] != "None" && tankconfig.TankOperations[2] != "Blank")) ? tankconfig.TankPcts[2].ToString() : "";
					seedingUnittankconfig.Tank4Pct = ((tankconfig.TankOperations[3] != "None" && tankconfig.TankOperations[3] != "Blank")) ? tankconfig.TankPcts[3].ToString() : "";
					seedingUnittankconfig.Tank5Pct = ((tankconfig.TankOperations[4] != "None" && tankconfig.TankOperations[4] != "Blank")) ? tankconfig.TankPcts[4].ToString() : "";
				}
				else
				{
					seedingUnittankconfig.Tank1Pct = "";
					seedingUnittankconfig.Tank2Pct = "";
					seedingUnittankconfig.Tank3Pct = "";
					seedingUnittankconfig.Tank4Pct = "";
					seedingUnittankconfig.Tank5Pct = "";
				}

				seedingUnittankconfig.Tank1FertPlacement = tankconfig.TankFertPlacements[0];
				seedingUnittankconfig.Tank2FertPlacement = tankconfig.TankFertPlacements[1];
				seedingUnittankconfig.Tank3FertPlacement = tankconfig.TankFertPlacements[2];
				seedingUnittankconfig.Tank4FertPlacement = tankconfig.TankFertPlacements[3];
				seedingUnittankconfig.Tank5FertPlacement = tankconfig.TankFertPlacements[4];

				// A rate of exactly 0.0 prints as empty, and other rates print with at most two
				// decimals; for example, 120.456 gives "120.46" and 80 gives "80".
				seedingUnittankconfig.Tank1Rate = tankconfig.TankRates[0] != 0.0d ? tankconfig.TankRates[0].ToString("0.##") : "";
				seedingUnittankconfig.Tank2Rate = tankconfig.TankRates[1] != 0.0d ? tankconfig.TankRates[1].ToString("0.##") : "";
				seedingUnittankconfig.Tank3Rate = tankconfig.TankRates[2] != 0.0d ? tankconfig.TankRates[2].ToString("0.##") : "";
				seedingUnittankconfig.Tank4Rate = tankconfig.TankRates[3] != 0.0d ? tankconfig.TankRates[3].ToString("0.##") : "";
				seedingUnittankconfig.Tank5Rate = tankconfig.TankRates[4] != 0.0d ? tankconfig.TankRates[4].ToString("0.##") : "";

				// Flags are stored as the lowercase strings "true" and "false", matching the
				// text-only row model.
				seedingUnittankconfig.ShowRates = tankZeroIsAny ? "true" : "false";
				seedingUnittankconfig.ShowPercentages = showPercentage ? "true" : "false";
				seedingUnittankconfig.ShowTankSizes = showTankSizes ? "true" : "false";

				seedingunit.TankConfigurations.Add(seedingUnittankconfig);
			}
		}

		public void LoadAirdrillConfigInfo(IAirDrill airdrill, FarmEquipmentVRReportSeedingUnit seedingunit)
		{
			// Each config overwrites the opener type, opener width and packer, so only the last
			// config of the last drill remains; a drill without configs leaves earlier values
			// untouched.
			foreach (IAirDrillConfig airdrillconfig in airdrill.IAirDrillConfigs())
			{
				seedingunit.AirDrillOpenerType = airdrillconfig.OpenerType;
				seedingunit.AirDrillOpenerWidth = airdrillconfig.OpenerWidth.ToString();
				seedingunit.AirDrillPacker = airdrillconfig.Packer;
			}
		}
	}

	public class FarmEquipmentVRReportSeedingUnit
	{
		/// <summary>
		/// Single-valued cart and drill fields default to empty strings, so a unit whose seeder has
		/// no carts or drills still writes empty elements.
		/// </summary>
		public List<FarmEquipmentVRReportSeedingUnitTankconfigs> TankConfigurations;
		public string SeedingUnitName = "";
		/// <summary>
		/// Fixed text written as AirCartTitle; LoadReport never changes it.
		/// </summary>
		public string ReportTitle = "Aircart";
		public string SeedingUnitAirCartsManufacturer = "";
		public string SeedingUnitAirCartsModel = "";
		public string SeedingUnitAirCartsDescription = "";
		public string SeedingUnitAirCartsController = "";
		public string AirDrillManufacturer = "";
		public string AirDrillModel = "";
		public string AirDrillDrillWidth = "";
		public string AirDrillRowSpacing = "";
		public string AirDrillOpenerType = "";
		public string AirDrillOpenerWidth = "";
		public string AirDrillPacker = "";
		/// <summary>
		/// Tank names default to Tank1 through Tank5 and are blanked only by LoadControllerinfo
		/// when controller info is hidden.
		/// </summary>
		public string Tank1Name = "Tank1";
		public string Tank2Name = "Tank2";
		public string Tank3Name = "Tank3";
		public string Tank4Name = "Tank4";
		public string Tank5Name = "Tank5";

		public FarmEquipmentVRReportSeedingUnit()
		{
			TankConfigurations = new List<FarmEquipmentVRReportSeedingUnitTankconfigs>();
		}

		public string toXML()
		{
			string s = "<SeedingUnit>\r";
			s += "<SeedingUnitName>" + ReportsHelper.CleanXML(SeedingUnitName) + "</SeedingUnitName>\r";
			s += "<AirCartInfo>\r";
			s += "<AirCartTitle>" + ReportsHelper.CleanXML(ReportTitle) + "</AirCartTitle>\r";
			s += "<SeedingUnitAirCartsManufacturer>" + ReportsHelper.CleanXML(SeedingUnitAirCartsManufacturer) + "</SeedingUnitAirCartsManufacturer>\r";
			s += "<SeedingUnitAirCartsModel>" + ReportsHelper.CleanXML(SeedingUnitAirCartsModel) + "</SeedingUnitAirCartsModel>\r";
			s += "<SeedingUnitAirCartsDescription>" + ReportsHelper.CleanXML(SeedingUnitAirCartsDescription) + "</SeedingUnitAirCartsDescription>\r";
			s += "<SeedingUnitAirCartsController>" + ReportsHelper.CleanXML(SeedingUnitAirCartsController) + "</SeedingUnitAirCartsController>\r";
			s += "<Tank1Name>" + ReportsHelper.CleanXML(Tank1Name) + "</Tank1Name>\r";
			s += "<Tank2Name>" + ReportsHelper.CleanXML(Tank2Name) + "</Tank2Name>\r";
			s += "<Tank3Name>" + ReportsHelper.CleanXML(Tank3Name) + "</Tank3Name>\r";
			s += "<Tank4Name>" + ReportsHelper.CleanXML(Tank4Name) + "</Tank4Name>\r";
			s += "<Tank5Name>" + ReportsHelper.CleanXML(Tank5Name) + "</Tank5Name>\r";
			// Tank-configuration rows are nested inside AirCartInfo after the tank names, so the
			// cart section closes only after every row; drill data follows in SeedingToolInfo.
			foreach (FarmEquipmentVRReportSeedingUnitTankconfigs tankconfigs in TankConfigurations)
			{
				s += tankconfigs.toXML();
			}
			s += "</AirCartInfo>\r";
			s += "<SeedingToolInfo>\r";
			s += "<AirDrillManufacturer>" + ReportsHelper.CleanXML(AirDrillManufacturer) + "</AirDrillManufacturer>\r";
			s += "<AirDrillModel>" + ReportsHelper.CleanXML(AirDrillModel) + "</AirDrillModel>\r";
			s += "<AirDrillDrillWidth>" + ReportsHelper.CleanXML(AirDrillDrillWidth) + "</AirDrillDrillWidth>\r";
			s += "<AirDrillRowSpacing>" + ReportsHelper.CleanXML(AirDrillRowSpacing) + "</AirDrillRowSpacing>\r";
			s += "<AirDrillOpenerType>" + ReportsHelper.CleanXML(AirDrillOpenerType) + "</AirDrillOpenerType>\r";
			s += "<AirDrillOpenerWidth>" + ReportsHelper.CleanXML(AirDrillOpenerWidth) + "</AirDrillOpenerWidth>\r";
			s += "<AirDrillPacker>" + ReportsHelper.CleanXML(AirDrillPacker) + "</AirDrillPacker>\r";
			s += "</SeedingToolInfo>\r";
			s += "</SeedingUnit>\r";
			return s;
		}

	}
}
