/*
 * Describes one machine as identity and telematics strings plus an Active flag, tied to the user
 * whose Hub serves its data. The extension method fetches daily stats for this machine on a given
 * farm. It sends the farm's FarmID, the machine's MachineID and the caller's date list to the Hub,
 * then copies each returned record, in the order returned, into a new JDMachineDailyStats object.
 */
using MiveNex.SignalR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MiveNex.Models
{
    public class JDMachine
    {
        internal CropRecordsUser cropRecordsUser;
        public string JDOrgName { get; set; } = "";
        public string MachineID { get; set; } = "";
        public string VIN { get; set; } = "";
        public string MachineName { get; set; } = "";
        public string ModelYear { get; set; } = "";
        public Guid MachineGuid { get; set; } = Guid.Empty;
        public string VisualizationCategory { get; set; } = "";
        public string EngineSerialNumber { get; set; } = "";
        public string ProductKey { get; set; } = "";
        public string TelematicsState { get; set; } = "";
        public string Category { get; set; } = "";
        public string Make { get; set; } = "";
        public string Model { get; set; } = "";
        /// <summary>
        /// Active is not filled by Farm.JDMachines, so machines from that call read false until it
        /// is set.
        /// </summary>
        public bool Active { get; set; } = false;

        public JDMachine(CropRecordsUser cropRecordsUser)
        {
            this.cropRecordsUser = cropRecordsUser;
        }
    }

    public static class JDMachine_Manager
    {
        /// <summary>
        /// The machine and the farm are passed separately, and nothing checks that the machine
        /// belongs to that farm. The dates list goes to the Hub unchanged.
        /// </summary>
        public static async Task<List<JDMachineDailyStats>> JDMachineDailyStats(this JDMachine machine, Farm farm, List<int> dates)
        {
            List<JDMachineDailyStats> retval = new List<JDMachineDailyStats>();
            List<CRJDMachineDailyStats> crjdmachines = await machine.cropRecordsUser.Hub.GetJDMachineDailyStats(farm.FarmID, machine.MachineID, dates);
            foreach (CRJDMachineDailyStats jdMachine in crjdmachines)
            {
                // Each stats object takes the farm's user rather than the machine's; the two are
                // the same when the machine came from Farm.JDMachines.
                JDMachineDailyStats jdmachinedailystatsobj = new JDMachineDailyStats(farm.cropRecordsUser);
                jdmachinedailystatsobj.MachineID = jdMachine.MachineID;
                jdmachinedailystatsobj.StatsDate = jdMachine.StatsDate;
                jdmachinedailystatsobj.Complete = jdMachine.Complete;
                jdmachinedailystatsobj.EngineHours = jdMachine.EngineHours;
                jdmachinedailystatsobj.WorkHours = jdMachine.WorkHours;
                jdmachinedailystatsobj.TransportHours = jdMachine.TransportHours;
                jdmachinedailystatsobj.PeriodFuel = jdMachine.PeriodFuel;
                jdmachinedailystatsobj.PeriodDef = jdMachine.PeriodDef;
                jdmachinedailystatsobj.PeriodEngineHours = jdMachine.PeriodEngineHours;
                jdmachinedailystatsobj.PeriodChopperHours = jdMachine.PeriodChopperHours;
                jdmachinedailystatsobj.PeriodSeparatorHours = jdMachine.PeriodSeparatorHours;
                jdmachinedailystatsobj.Acres = jdMachine.Acres;
                retval.Add(jdmachinedailystatsobj);
            }
            return retval;
        }
    }
}
