/*
 * Tallies how many sync records of each kind were handled and prints the nonzero tallies to the
 * console. Every counter is a public int field that starts at zero. Nothing in the class changes
 * the counters, so the code that processes a sync fills them in and then calls WriteToDebug.
 * WriteToDebug prints a "SUMMATION (Handled):" heading and then one line for each counter it lists
 * whose value is above zero, going through the private helper. It ends with a "SUMMATION
 * (Unknown):" heading and the totalOther line, which is printed even when it is zero.
 */
using System;
namespace BelroVan
{
    /// <summary>
    /// Holds counters and nothing else: it has no constructor logic, so a new instance has every
    /// counter at zero, and its only behaviour is the console dump. The fields are plain public
    /// ints with no locking, so code that increments them from more than one thread must coordinate
    /// on its own.
    /// </summary>
    public class SyncResult
    {
        
        /// <summary>
        /// First declared block of counters, one per record kind, each counting records of that
        /// kind. Declaration order drives nothing, because WriteToDebug names each field explicitly
        /// and prints in its own sequence; moving a declaration changes no output.
        /// </summary>
        public int totalBlend;
        public int totalContact;
        public int totalCrop;
        /// <summary>
        /// The CropPlanting counters (plain, Variety, Yield) are separate tallies. None is computed
        /// from the others, and each gets its own output line when it is above zero.
        /// </summary>
        public int totalCropPlanting;
        public int totalCropPlantingVariety;
        public int totalCropPlantingYield;
        public int totalCropVariety;
        public int totalFarm;
        public int totalFarmContact;
        public int totalFarmFieldSetting;
        public int totalFertilizer;
        public int totalFertilizerRateUnit;
        public int totalField;
        public int totalFieldMap;
        /// <summary>
        /// The field operation parent count and its Blend, Fertilizer, FieldWork, Product, SeedRate
        /// and Harvest counters are independent fields. This class neither sums the children nor
        /// checks them against the parent, so they can disagree if callers increment them
        /// differently.
        /// </summary>
        public int totalFieldOperation;
        public int totalFieldOperationBlend;
        public int totalFieldOperationFertilizer;
        public int totalFieldOperationFieldWork;
        public int totalFieldOperationProduct;
        public int totalFieldOperationSeedRate;
        public int totalFieldOperationHarvest;
        public int totalFieldRegion;
        public int totalFieldVRDefaults;
        /// <summary>
        /// As with field operations, totalFieldWorkOrder stands apart from the eight kind-specific
        /// work order counters below it, Priority and SoilTests included. No total across them is
        /// derived anywhere in this class.
        /// </summary>
        public int totalFieldWorkOrder;
        public int totalFieldWorkOrderBlend;
        public int totalFieldWorkOrderFertilizer;
        public int totalFieldWorkOrderFieldWork;
        public int totalFieldWorkOrderPriority;
        public int totalFieldWorkOrderProduct;
        public int totalFieldWorkOrderSeedRate;
        public int totalFieldWorkOrderHarvest;
        public int totalFieldWorkOrderSoilTests;
        public int totalFieldWorkType;
        public int totalFileReference;
        public int totalHerbicide;
        public int totalHerbicideRate;
        public int totalHerbicideRateUnit;
        public int totalNote;
        public int totalSeedRateUnit;
        public int totalUserNote;


        /// <summary>
        /// Second declared block, mostly in alphabetical order by record kind, with some runs out
        /// of sequence, such as the Farm*, Fertility* and Field* counters in the middle. Order only
        /// affects readability, because nothing in this class reads the fields by position.
        /// </summary>
        public int totalAdditive;
        public int totalAdditiveRate;
        public int totalAddress;
        public int totalAdjacentCropReport;
        public int totalAdjacentCropReportPDF;
        public int totalAdjacentCropReportFile;
        public int totalAdjacentCropType;
        /// <summary>
        /// Air cart and air drill counters come in template, type and configuration variants, each
        /// tallied on its own. WriteToDebug prints them in this same declared order.
        /// </summary>
        public int totalAirCartTemplates;
        public int totalAirCartTemplateTankConfigurations;
        public int totalAirCartTemplateMachineControllers;
        public int totalAirDrillTemplates;
        public int totalAirDrillTypes;
        public int totalAirDrillOpenerTypes;
        public int totalAirDrillOpenerWidths;
        public int totalAirDrillPackerTypes;
        public int totalAirDrillFertPlacements;
        public int totalAirDrillTemplateTankConfigurations;
        public int totalAirDrillTemplateMachineControllers;
        public int totalBayMaps;
        /// <summary>
        /// Company counters cover the company record and its address, role, equipment, permission,
        /// sampling note, sample package and legend kinds. The printed labels for the
        /// soil-sampling-note and sample-package counters are written in plural form, so output
        /// searches must use those label strings rather than the field names.
        /// </summary>
        public int totalCompany;
        public int totalCompanyAddress;
        public int totalCompanyContactRole;
        public int totalCompanyEquipment;
        public int totalCompanyFarmPermission;
        public int totalCompanyFarmSoilSamplingNote;
        public int totalCompanySoilSamplePackage;
        public int totalCompanyVRLegend;
        /// <summary>
        /// Crop observation counters (development stage, disease, health, insect and their
        /// severities) are separate from the crop report counters that follow. The disease and
        /// insect severity kinds also have separate plural-named counters further down.
        /// </summary>
        public int totalCropDevelopmentStage;
        public int totalCropDisease;
        public int totalCropDiseaseSeverity;
        public int totalCropGroup;
        public int totalCropHealth;
        public int totalCropHealthObservationDetail;
        public int totalCropInsect;
        public int totalCropInsectSeverity;
        public int totalCropReport;
        public int totalCropReportField;
        public int totalCropReportFile;
        public int totalCropReportPDF;
        public int totalCropStage;
        public int totalDiseaseObservationDetail;
        public int totalDiseaseSeverities ;
        /// <summary>
        /// Equipment counters cover the equipment record and its fuel, controller, maintenance,
        /// manufacturer, type and prescription kinds. totalFarmEquipment is declared below this
        /// run, but WriteToDebug prints it in its first segment, right after totalFarm.
        /// </summary>
        public int totalEquipment;
        public int totalEquipmentFuel;
        public int totalEquipmentMachineController;
        public int totalEquipmentMaintenance;
        public int totalEquipmentManufacturers;
        public int totalEquipmentType;
        public int totalEquipmentVariableRatePrescription;
        public int totalFarmEquipment;
        public int totalFarmMap;
        public int totalFarmSeedRateCalcs;
        public int totalInsectSeverities;
        public int totalPriceListPermission;
        public int totalProductMixes;
        public int totalProductMixProducts;
        public int totalFarmSubscriber;
        /// <summary>
        /// Fertility plan counters count the plan and each of its linked kinds (blends, crop
        /// plantings, work orders, fields, report PDF) separately, so one plan with several linked
        /// rows raises several counters.
        /// </summary>
        public int totalFertilityPlan;
        public int totalFertilityPlanBlend;
        public int totalFertilityPlanCropPlanting;
        public int totalFertilityPlanCropPlantingBlend;
        public int totalFertilityPlanFieldWorkOrder;
        public int totalFertilityPlanFertilizerWorkOrder;
        public int totalFertilityPlanField;
        public int totalFertilityPlanReportPDF;
        public int totalProductPrice;
        /// <summary>
        /// Report kinds such as field history, general farm, soil test, tissue test and variable
        /// rate map each have a report counter plus separate Field/File/PDF counters. Generating
        /// one report and its PDF therefore shows up as two lines.
        /// </summary>
        public int totalFieldHistoryReport;
        public int totalFieldHistoryReportField;
        public int totalFieldHistoryReportFile;
        public int totalFieldHistoryReportPDF;
        public int totalFieldWorkOrderFarmEquipment;
        public int totalGeneralFarmReport;
        public int totalGeneralFarmReportFile;
        public int totalGeneralFarmReportPDF;
        /// <summary>
        /// The GPS location, harvest operation type, herbicide group and insecticide group counters
        /// appear here in declaration order. totalInsecticideGroup is printed far earlier, among
        /// the first-segment herbicide counters.
        /// </summary>
        public int totalGPSLocation;
        public int totalHarvestOperationType;
        public int totalHerbicideGroup;
        public int totalInsecticideGroup;
        public int totalInsectObservationDetail;
        public int totalMachineControllerType;
        public int totalMap3D;
        public int totalNoteFile;
        public int totalNoteCategory;
        public int totalOverallRating;
        public int totalPartCategories;
        public int totalPlantGroup;
        public int totalPlantStandObservations;
        public int totalPriceList;
        public int totalProductType;
        /// <summary>
        /// Soil test counters. In the dump they follow totalProductType after a blank source line,
        /// in the same order as declared here.
        /// </summary>
        public int totalSoilTest;
        public int totalSoilTestFieldArea;
        public int totalSoilTestReport;
        public int totalSoilTestReportField;
        public int totalSoilTestReportPDF;
        public int totalSoilTestSampleName;
        public int totalSprayReportPDF;
        public int totalSurfactant;
        public int totalTaggedPoints;
        /// <summary>
        /// Tissue test counters mirror the soil test set (test, report, PDF, sample name, field
        /// area) and add one for report-to-test links.
        /// </summary>
        public int totalTissueTest;
        public int totalTissueTestReport;
        public int totalTissueTestReportTissueTest;
        public int totalTissueTestReportPDF;
        public int totalTissueTestSampleName;
        public int totalTissueTestFieldArea;
        public int totalUserData;
        /// <summary>
        /// Variable rate counters cover layer defaults, map reports with their file, PDF and
        /// prescription kinds, prescriptions and exports, yield defaults, and zone observations.
        /// </summary>
        public int totalVariableRateLayerDefault;
        public int totalVariableRateMapReport;
        public int totalVariableRateMapReportFile;
        public int totalVariableRateMapReportPDF;
        public int totalVariableRateMapReportPrescription;
        public int totalVariableRatePrescription;
        public int totalVariableRatePrescriptionExport;
        public int totalVariableRateYieldDefault;
        public int totalVRZoneObservation;
        /// <summary>
        /// Weed counters count the weed record and its distribution, observation, stage, severity
        /// and type kinds. They print as one consecutive run before the sync acknowledgement
        /// counters.
        /// </summary>
        public int totalWeed;
        public int totalWeedDistribution;
        public int totalWeedObservation;
        public int totalWeedObservationCropStage;
        public int totalWeedObservationDetail;
        public int totalWeedSeverity;
        public int totalWeedStage;
        public int totalWeedType;
        /// <summary>
        /// Zone configuration counters are printed last in the handled section, after the sync ack,
        /// weed observation request and farm contact notification lines, not where they are
        /// declared.
        /// </summary>
        public int totalZoneConfig;
        public int totalCropZoneConfig;
        public int totalCropVarietyZoneConfig;
        public int totalWeedZoneConfig;
        public int totalHerbicideZoneConfig;
        public int totalFarmZoneConfig;
        /// <summary>
        /// Counts records that matched no known kind. It is the only counter in the "Unknown"
        /// section, and it is printed unconditionally.
        /// </summary>
        public int totalOther;
        /// <summary>
        /// The last three counters are printed with plural labels (totalSyncAcks,
        /// totalWeedObservationRequests, totalFarmContactNotifications), and in that order, just
        /// before the zone configuration lines.
        /// </summary>
        public int totalSyncAcks;
        public int totalWeedObservationRequest;
        public int totalFarmContactNotification;

        /// <summary>
        /// Only reads fields and never resets them, so calling it twice prints the same summary,
        /// and a reused instance keeps accumulating. With totalCrop=3, totalField=2 and everything
        /// else zero, the output is the Handled heading, "totalCrop= 3", "totalField= 2", the
        /// Unknown heading and "totalOther=0".
        /// </summary>
        public void WriteToDebug ()
        {
            // The heading is printed even when every counter is zero. In that case the output is
            // just the two headings and "totalOther=0".
            Console.WriteLine( "SUMMATION (Handled):" );
            // Each label is a literal ending in "=", typed apart from the field it reports.
            // Renaming a field leaves its printed label as is, and a new counter needs both a
            // field and a line here to appear.
            WriteIfGreaterThanZero("totalBlend=", totalBlend );
            WriteIfGreaterThanZero("totalContact=", totalContact );
            WriteIfGreaterThanZero("totalCrop=", totalCrop );
            WriteIfGreaterThanZero("totalCropPlanting=", totalCropPlanting );
            WriteIfGreaterThanZero("totalCropPlantingVariety=", totalCropPlantingVariety );
            WriteIfGreaterThanZero("totalCropPlantingYield=", totalCropPlantingYield );
            WriteIfGreaterThanZero("totalCropVariety=", totalCropVariety );
            WriteIfGreaterThanZero("totalFarm=", totalFarm );
            // Printed here, between totalFarm and totalFarmFieldSetting, although the field is
            // declared in the second block. The print sequence is maintained by hand and does not
            // follow declaration order.
            WriteIfGreaterThanZero("totalFarmEquipment=", totalFarmEquipment );
            WriteIfGreaterThanZero("totalFarmFieldSetting=", totalFarmFieldSetting );
            WriteIfGreaterThanZero("totalFertilizer=", totalFertilizer );
            WriteIfGreaterThanZero("totalFertilizerRateUnit=", totalFertilizerRateUnit );
            WriteIfGreaterThanZero("totalField=", totalField );
            WriteIfGreaterThanZero("totalFieldMap=", totalFieldMap );
            WriteIfGreaterThanZero("totalFieldOperation=", totalFieldOperation );
            WriteIfGreaterThanZero("totalFieldOperationBlend=", totalFieldOperationBlend );
            WriteIfGreaterThanZero("totalFieldOperationFertilizer=", totalFieldOperationFertilizer );
            WriteIfGreaterThanZero("totalFieldOperationFieldWork=", totalFieldOperationFieldWork );
            WriteIfGreaterThanZero("totalFieldOperationProduct=", totalFieldOperationProduct );
            WriteIfGreaterThanZero("totalFieldOperationSeedRate=", totalFieldOperationSeedRate );
            WriteIfGreaterThanZero("totalFieldOperationHarvest=", totalFieldOperationHarvest );
            WriteIfGreaterThanZero("totalFieldVRDefaults=", totalFieldVRDefaults );
            WriteIfGreaterThanZero("totalFieldRegion=", totalFieldRegion );
            WriteIfGreaterThanZero("totalFieldWorkOrder=", totalFieldWorkOrder );
            WriteIfGreaterThanZero("totalFieldWorkOrderBlend=", totalFieldWorkOrderBlend );
            WriteIfGreaterThanZero("totalFieldWorkOrderFertilizer=", totalFieldWorkOrderFertilizer );
            WriteIfGreaterThanZero("totalFieldWorkOrderFieldWork=", totalFieldWorkOrderFieldWork );
            WriteIfGreaterThanZero("totalFieldWorkOrderProduct=", totalFieldWorkOrderProduct );
            WriteIfGreaterThanZero("totalFieldWorkOrderSeedRate=", totalFieldWorkOrderSeedRate );
            WriteIfGreaterThanZero("totalFieldWorkOrderHarvest=", totalFieldWorkOrderHarvest );
            WriteIfGreaterThanZero("totalFieldWorkOrderSoilTests=", totalFieldWorkOrderSoilTests );
            WriteIfGreaterThanZero("totalFieldWorkType=", totalFieldWorkType );
            WriteIfGreaterThanZero("totalFileReference=", totalFileReference );
            WriteIfGreaterThanZero("totalHerbicide=", totalHerbicide );
            WriteIfGreaterThanZero("totalHerbicideRate=", totalHerbicideRate );
            WriteIfGreaterThanZero("totalHerbicideRateUnit=", totalHerbicideRateUnit );
            // totalInsecticideGroup is printed inside the first segment, next to the herbicide
            // counters, rather than beside totalHerbicideGroup further down.
            WriteIfGreaterThanZero("totalInsecticideGroup=", totalInsecticideGroup );
            WriteIfGreaterThanZero("totalNote=", totalNote );
            WriteIfGreaterThanZero("totalSeedRateUnit=", totalSeedRateUnit );
            WriteIfGreaterThanZero("totalUserNote=", totalUserNote );
            WriteIfGreaterThanZero("totalAdditive=", totalAdditive );
            WriteIfGreaterThanZero("totalAdditiveRate=", totalAdditiveRate );
            WriteIfGreaterThanZero("totalAddress=", totalAddress );
            WriteIfGreaterThanZero("totalAdjacentCropReport=", totalAdjacentCropReport );
            WriteIfGreaterThanZero("totalAdjacentCropReportPDF=", totalAdjacentCropReportPDF );
            WriteIfGreaterThanZero("totalAdjacentCropReportFile=", totalAdjacentCropReportFile );
            WriteIfGreaterThanZero("totalAdjacentCropType=", totalAdjacentCropType );
            WriteIfGreaterThanZero("totalAirCartTemplates=", totalAirCartTemplates );
            WriteIfGreaterThanZero("totalAirCartTemplateTankConfigurations=", totalAirCartTemplateTankConfigurations );
            WriteIfGreaterThanZero("totalAirCartTemplateMachineControllers=", totalAirCartTemplateMachineControllers );
            WriteIfGreaterThanZero("totalAirDrillTemplates=", totalAirDrillTemplates );
            WriteIfGreaterThanZero("totalAirDrillTypes=", totalAirDrillTypes );
            WriteIfGreaterThanZero("totalAirDrillOpenerTypes=", totalAirDrillOpenerTypes );
            WriteIfGreaterThanZero("totalAirDrillOpenerWidths=", totalAirDrillOpenerWidths );
            WriteIfGreaterThanZero("totalAirDrillPackerTypes=", totalAirDrillPackerTypes );
            WriteIfGreaterThanZero("totalAirDrillFertPlacements=", totalAirDrillFertPlacements );
            WriteIfGreaterThanZero("totalAirDrillTemplateTankConfigurations=", totalAirDrillTemplateTankConfigurations );
            WriteIfGreaterThanZero("totalAirDrillTemplateMachineControllers=", totalAirDrillTemplateMachineControllers );
            WriteIfGreaterThanZero("totalBayMaps=", totalBayMaps );
            WriteIfGreaterThanZero("totalCompany=", totalCompany );
            WriteIfGreaterThanZero("totalCompanyAddress=", totalCompanyAddress );
            WriteIfGreaterThanZero("totalCompanyContactRole=", totalCompanyContactRole );
            WriteIfGreaterThanZero("totalCompanyEquipment=", totalCompanyEquipment );
            WriteIfGreaterThanZero("totalCompanyFarmPermission=", totalCompanyFarmPermission );
            WriteIfGreaterThanZero("totalCompanyFarmSoilSamplingNotes=", totalCompanyFarmSoilSamplingNote );
            WriteIfGreaterThanZero("totalCompanySoilSamplePackages=", totalCompanySoilSamplePackage );
            WriteIfGreaterThanZero("totalCropDevelopmentStage=", totalCropDevelopmentStage );
            WriteIfGreaterThanZero("totalCropDisease=", totalCropDisease );
            WriteIfGreaterThanZero("totalCropDiseaseSeverity=", totalCropDiseaseSeverity );
            WriteIfGreaterThanZero("totalCropGroup=", totalCropGroup );
            WriteIfGreaterThanZero("totalCropHealth=", totalCropHealth );
            WriteIfGreaterThanZero("totalCropHealthObservationDetail=", totalCropHealthObservationDetail );
            WriteIfGreaterThanZero("totalCropInsect=", totalCropInsect );
            WriteIfGreaterThanZero("totalCropInsectSeverity=", totalCropInsectSeverity );
            WriteIfGreaterThanZero("totalCropReport=", totalCropReport );
            WriteIfGreaterThanZero("totalCropReportField=", totalCropReportField );
            WriteIfGreaterThanZero("totalCropReportFile=", totalCropReportFile );
            WriteIfGreaterThanZero("totalCropReportPDF=", totalCropReportPDF );
            WriteIfGreaterThanZero("totalCropStage=", totalCropStage );
            WriteIfGreaterThanZero("totalDiseaseObservationDetail=", totalDiseaseObservationDetail );
            WriteIfGreaterThanZero("totalDiseaseSeverities=", totalDiseaseSeverities );
            WriteIfGreaterThanZero("totalEquipment=", totalEquipment );
            WriteIfGreaterThanZero("totalEquipmentFuel=", totalEquipmentFuel );
            WriteIfGreaterThanZero("totalEquipmentMachineController=", totalEquipmentMachineController );
            WriteIfGreaterThanZero("totalEquipmentMaintenance=", totalEquipmentMaintenance );
            WriteIfGreaterThanZero("totalEquipmentManufacturers=", totalEquipmentManufacturers );
            WriteIfGreaterThanZero("totalEquipmentType=", totalEquipmentType );
            WriteIfGreaterThanZero("totalEquipmentVariableRatePrescription=", totalEquipmentVariableRatePrescription );
            WriteIfGreaterThanZero("totalFarmMap=", totalFarmMap );
            WriteIfGreaterThanZero("totalFarmSeedRateCalcs=", totalFarmSeedRateCalcs );
            WriteIfGreaterThanZero("totalInsectSeverities=", totalInsectSeverities );
            WriteIfGreaterThanZero("totalPriceListPermission=", totalPriceListPermission );
            WriteIfGreaterThanZero("totalProductMixes=", totalProductMixes );
            WriteIfGreaterThanZero("totalProductMixProducts=", totalProductMixProducts );
            WriteIfGreaterThanZero("totalFarmSubscriber=", totalFarmSubscriber );
            WriteIfGreaterThanZero("totalFertilityPlan=", totalFertilityPlan );
            WriteIfGreaterThanZero("totalFertilityPlanBlend=", totalFertilityPlanBlend );
            WriteIfGreaterThanZero("totalFertilityPlanCropPlanting=", totalFertilityPlanCropPlanting );
            WriteIfGreaterThanZero("totalFertilityPlanCropPlantingBlend=", totalFertilityPlanCropPlantingBlend );
            WriteIfGreaterThanZero("totalFertilityPlanFertilizerWorkOrder=", totalFertilityPlanFertilizerWorkOrder );
            WriteIfGreaterThanZero("totalFertilityPlanField=", totalFertilityPlanField );
            WriteIfGreaterThanZero("totalFertilityPlanReportPDF=", totalFertilityPlanReportPDF );
            // totalPartCategories is printed between the fertility plan and product price lines,
            // which differs from its declared position near totalPlantGroup.
            WriteIfGreaterThanZero("totalPartCategories=", totalPartCategories );
            WriteIfGreaterThanZero("totalProductPrice=", totalProductPrice );
            WriteIfGreaterThanZero("totalFieldHistoryReport=", totalFieldHistoryReport );
            WriteIfGreaterThanZero("totalFieldHistoryReportField=", totalFieldHistoryReportField );
            WriteIfGreaterThanZero("totalFieldHistoryReportFile=", totalFieldHistoryReportFile );
            WriteIfGreaterThanZero("totalFieldHistoryReportPDF=", totalFieldHistoryReportPDF );
            WriteIfGreaterThanZero("totalFieldWorkOrderFarmEquipment=", totalFieldWorkOrderFarmEquipment );
            WriteIfGreaterThanZero("totalGeneralFarmReport=", totalGeneralFarmReport );
            WriteIfGreaterThanZero("totalGeneralFarmReportFile=", totalGeneralFarmReportFile );
            WriteIfGreaterThanZero("totalGeneralFarmReportPDF=", totalGeneralFarmReportPDF );
            WriteIfGreaterThanZero("totalGPSLocation=", totalGPSLocation );
            WriteIfGreaterThanZero("totalHarvestOperationType=", totalHarvestOperationType );
            WriteIfGreaterThanZero("totalHerbicideGroup=", totalHerbicideGroup );
            WriteIfGreaterThanZero("totalInsectObservationDetail=", totalInsectObservationDetail );
            WriteIfGreaterThanZero("totalMachineControllerType=", totalMachineControllerType );
            WriteIfGreaterThanZero("totalMap3D=", totalMap3D );
            WriteIfGreaterThanZero("totalNoteFile=", totalNoteFile );
            WriteIfGreaterThanZero("totalNoteCategory=", totalNoteCategory );
            WriteIfGreaterThanZero("totalOverallRating=", totalOverallRating );
            WriteIfGreaterThanZero("totalPlantGroup=", totalPlantGroup );
            WriteIfGreaterThanZero("totalPlantStandObservations=", totalPlantStandObservations );
            WriteIfGreaterThanZero("totalPriceList=", totalPriceList );
            WriteIfGreaterThanZero("totalProductType=", totalProductType );

            // Blank source lines here split the dump calls into soil test, tissue test, variable
            // rate, weed and trailing groups. The blanks do not appear in the output.
            WriteIfGreaterThanZero("totalSoilTest=", totalSoilTest );
            WriteIfGreaterThanZero("totalSoilTestFieldArea=", totalSoilTestFieldArea );
            WriteIfGreaterThanZero("totalSoilTestReport=", totalSoilTestReport );
            WriteIfGreaterThanZero("totalSoilTestReportField=", totalSoilTestReportField );
            WriteIfGreaterThanZero("totalSoilTestReportPDF=", totalSoilTestReportPDF );
            WriteIfGreaterThanZero("totalSoilTestSampleName=", totalSoilTestSampleName );
            WriteIfGreaterThanZero("totalSprayReportPDF=", totalSprayReportPDF );
            WriteIfGreaterThanZero("totalSurfactant=", totalSurfactant );

            WriteIfGreaterThanZero("totalTaggedPoints=", totalTaggedPoints );
            WriteIfGreaterThanZero("totalTissueTest=", totalTissueTest );
            WriteIfGreaterThanZero("totalTissueTestReport=", totalTissueTestReport );
            WriteIfGreaterThanZero("totalTissueTestReportTissueTest=", totalTissueTestReportTissueTest );
            WriteIfGreaterThanZero("totalTissueTestReportPDF=", totalTissueTestReportPDF );
            WriteIfGreaterThanZero("totalTissueTestSampleName=", totalTissueTestSampleName );
            WriteIfGreaterThanZero("totalTissueTestFieldArea=", totalTissueTestFieldArea );

            WriteIfGreaterThanZero("totalUserData=", totalUserData );
            WriteIfGreaterThanZero("totalVariableRateLayerDefault=", totalVariableRateLayerDefault );
            WriteIfGreaterThanZero("totalVariableRateMapReport=", totalVariableRateMapReport );
            WriteIfGreaterThanZero("totalVariableRateMapReportFile=", totalVariableRateMapReportFile );
            WriteIfGreaterThanZero("totalVariableRateMapReportPDF=", totalVariableRateMapReportPDF );
            WriteIfGreaterThanZero("totalVariableRateMapReportPrescription=", totalVariableRateMapReportPrescription );
            WriteIfGreaterThanZero("totalVariableRatePrescription=", totalVariableRatePrescription );
            WriteIfGreaterThanZero("totalVariableRatePrescriptionExport=", totalVariableRatePrescriptionExport );
            WriteIfGreaterThanZero("totalVariableRateYieldDefault=", totalVariableRateYieldDefault );
            WriteIfGreaterThanZero("totalVRZoneObservation=", totalVRZoneObservation );

            WriteIfGreaterThanZero("totalWeed=", totalWeed );
            WriteIfGreaterThanZero("totalWeedDistribution=", totalWeedDistribution );
            WriteIfGreaterThanZero("totalWeedObservation=", totalWeedObservation );
            WriteIfGreaterThanZero("totalWeedObservationCropStage=", totalWeedObservationCropStage );
            WriteIfGreaterThanZero("totalWeedObservationDetail=", totalWeedObservationDetail );
            WriteIfGreaterThanZero("totalWeedSeverity=", totalWeedSeverity );
            WriteIfGreaterThanZero("totalWeedStage=", totalWeedStage );
            WriteIfGreaterThanZero("totalWeedType=", totalWeedType );

            // The trailing group prints sync acks, weed observation requests, farm contact
            // notifications and then the six zone configuration counters.
            WriteIfGreaterThanZero("totalSyncAcks=", totalSyncAcks);
            WriteIfGreaterThanZero("totalWeedObservationRequests=", totalWeedObservationRequest );
            WriteIfGreaterThanZero("totalFarmContactNotifications=", totalFarmContactNotification );
            WriteIfGreaterThanZero("totalZoneConfig=", totalZoneConfig );
            WriteIfGreaterThanZero("totalCropZoneConfig=", totalCropZoneConfig );
            WriteIfGreaterThanZero("totalCropVarietyZoneConfig=", totalCropVarietyZoneConfig );
            WriteIfGreaterThanZero("totalWeedZoneConfig=", totalWeedZoneConfig );
            WriteIfGreaterThanZero("totalHerbicideZoneConfig=", totalHerbicideZoneConfig );
            WriteIfGreaterThanZero("totalFarmZoneConfig=", totalFarmZoneConfig );

            // Separates unrecognised records from the handled tallies above, so a nonzero
            // totalOther stands out at the end.
            Console.WriteLine("SUMMATION (Unknown):");
            // Printed by concatenation instead of through the helper, so there is no space after
            // "=" (for example "totalOther=0"), unlike the helper's "label count" lines.
            Console.WriteLine("totalOther="+ totalOther.ToString());
        }
        /// <summary>
        /// Prints one "label count" line when count is positive and nothing otherwise. This keeps
        /// the dump short when only a few record kinds were touched.
        /// </summary>
        private void WriteIfGreaterThanZero(String label, int count)
        {
            // Only strictly positive values pass. Zero is suppressed, and so is a negative value,
            // for example one left by an int that wrapped past int.MaxValue.
            if (count > 0)
            {
                // The format puts a space between the label and the number, so "totalCrop=" with 3
                // prints "totalCrop= 3".
                Console.WriteLine(String.Format("{0} {1}", label, count));
            }
        }
    }
}
