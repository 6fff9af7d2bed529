/*
 * Represents a farm by ID and name, tied to the user whose Hub serves its data, and adds extension
 * methods that fetch the farm's fields and machines. Each fetch asks the Hub by FarmID, then
 * copies the returned records property by property into fresh model objects. The lists are
 * therefore new on every call, and editing them does not change the Hub's records.
 */
using MiveNex.SignalR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiveNex.Models
{
    public class Farm
    {
        internal CropRecordsUser cropRecordsUser;
        public Guid FarmID { get; set; } = Guid.Empty;
        public string FarmName { get; set; } = "";
        internal Farm(CropRecordsUser cropRecordsUser)
        {
            this.cropRecordsUser = cropRecordsUser;
        }
        public void Save()
        {

        }
    }

    public static class Farm_Manager
    {
        public static async Task<List<Field>> Fields(this Farm farm)
        {
            List<Field> retval = new List<Field>();
            // FarmID is sent as is, so a farm still holding Guid.Empty asks for the fields of the
            // empty ID.
            List<CRField> crFields = await farm.cropRecordsUser.Hub.GetFieldsForFarm(farm.FarmID);
            foreach (CRField crField in crFields)
            {
                // Field is built without a user reference, and only FieldName and FieldID are
                // copied; its other properties keep their defaults, so AcresGPS, for example,
                // stays 0.0.
                Field field = new Field();
                field.FieldName = crField.FieldName;
                field.FieldID = crField.FieldID;
                retval.Add(field);
            }
            return retval;
        }
        public static Field AddField(this Farm farm, string fieldName)
        {
            return null;
        }
        public static async Task<List<JDMachine>> JDMachines(this Farm farm)
        {
            List<JDMachine> retval = new List<JDMachine>();
            List<CRJDMachine> crjdmachines = await farm.cropRecordsUser.Hub.GetJDMachines_CRAPI(farm.FarmID);
            foreach (CRJDMachine jdMachine in crjdmachines)
            {
                // Each machine gets the farm's user, so later per-machine calls such as daily
                // stats go through the same Hub.
                JDMachine jdmachineobj = new JDMachine(farm.cropRecordsUser);
                jdmachineobj.JDOrgName = jdMachine.JDOrgName;
                jdmachineobj.MachineID = jdMachine.MachineID;
                jdmachineobj.VIN = jdMachine.VIN;
                jdmachineobj.MachineName = jdMachine.MachineName;
                jdmachineobj.ModelYear = jdMachine.ModelYear;
                jdmachineobj.MachineGuid = jdMachine.MachineGuid;
                jdmachineobj.VisualizationCategory = jdMachine.VisualizationCategory;
                jdmachineobj.EngineSerialNumber = jdMachine.EngineSerialNumber;
                jdmachineobj.ProductKey = jdMachine.ProductKey;
                jdmachineobj.TelematicsState = jdMachine.TelematicsState;
                jdmachineobj.Category = jdMachine.Category;
                jdmachineobj.Make = jdMachine.Make;
                jdmachineobj.Model = jdMachine.Model;
                retval.Add(jdmachineobj);
            }
            return retval;
        }
    }
}
