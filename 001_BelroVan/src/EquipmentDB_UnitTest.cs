/*
 * A test class marked CRTestFixture. Its single CRTest method builds an EquipmentDB in memory and
 * assigns a value to each property except the key and the two change stamps.
 */
namespace BelroVan
{
    [CRTestFixture]
    public class EquipmentDB_UnitTest
    {
        public EquipmentDB_UnitTest()
        {
        }

        [CRTest]
        public void EquipmentDB_CRUD_Test()
        {
            // The constructor has already set a new GUID equipmentID and both change stamps, so
            // the assignments below replace only the descriptive fields. Each text value names its
            // own property, as in airFilter = "AirFilter1", which makes a swapped field easy to
            // spot in stored or serialized output.
            EquipmentDB equipmentDB = new EquipmentDB();
            // true is the same value the constructor already gives active.
            equipmentDB.active = true;
            equipmentDB.airFilter = "AirFilter1";
            equipmentDB.axles = "Axles1";
            equipmentDB.category = "Category1";
            equipmentDB.condition = "Condition1";
            equipmentDB.coolant = "Coolant1";
            equipmentDB.description = "Description1";
            equipmentDB.engine = "Engine1";
            equipmentDB.engineOil = "EngineOil1";
            equipmentDB.engineSize = "EngineSize1";
            equipmentDB.equipmentName = "EquipmentName1";
            equipmentDB.equipmentType = "EquipmentType1";
            equipmentDB.fuel = "Fuel1";
            equipmentDB.fuelFilter = "FuelFilter1";
            equipmentDB.height = "Height1";
            equipmentDB.length = "Length1";
            equipmentDB.manufacturer = "Manufacturer1";
            equipmentDB.meter1 = "Meter1_1";
            equipmentDB.meter2 = "Meter2_2";
            // mfgYear is the only int property. Through toJsonObject it would be sent as the
            // string "2000".
            equipmentDB.mfgYear = 2000;
            equipmentDB.model = "Model1";
            equipmentDB.notes = "Notes1";
            equipmentDB.oilFilter = "OilFilter1";
            equipmentDB.ownership = "Ownership1";
            equipmentDB.plateNumber = "PlateNumber1";
            equipmentDB.serialNumber = "SerialNumber1";
            equipmentDB.tires = "Tires1";
            equipmentDB.transmission = "Transmission1";
            equipmentDB.transmissionFluid = "TransmissionFluid1";
            equipmentDB.VIN = "VIN1";
            equipmentDB.weight = "Weight1";
            equipmentDB.wheelBase = "WheelBase1";
            equipmentDB.width = "Width1";
        }
    }
}
