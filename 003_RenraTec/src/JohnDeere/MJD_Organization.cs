/*
 * Represents one organization and is the starting point for loading its farms and machines from
 * the server. Both refresh methods send the credentials and company from connectionInfo with the
 * current OrgID. On success each replaces its list with new child objects that share this
 * connectionInfo and carry the OrgID. Farms created here can then load their own fields, and those
 * fields load their summaries, operations and boundaries.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

using RenraTec.Sync;

namespace RenraTec.JohnDeere
{
    public class MJD_Organization : ViewModelBase_Lite
    {
        /// <summary>
        /// Passed unchanged to every farm and machine this organization creates.
        /// </summary>
        private JDConnectionInfo connectionInfo;

        private string name = "";
        public string Name
        {
            get { return name; }
            set { name = value; RaisePropertyChanged("Name"); }
        }

        private string type = "";
        public string Type
        {
            get { return type; }
            set { type = value; RaisePropertyChanged("Type"); }
        }

        private string orgID = "";
        public string OrgID
        {
            get { return orgID; }
            // Farms and machines copy OrgID when they are created, so changing it later does not
            // update children already loaded; refresh again to rebuild them under the new ID.
            set { orgID = value; RaisePropertyChanged("OrgID"); }
        }

        private bool member;
        public bool Member
        {
            get { return member; }
            set { member = value; RaisePropertyChanged("Member"); }
        }

        /// <summary>
        /// Both collections start empty; a successful refresh clears and refills them.
        /// </summary>
        public BindingList<MJD_Farm> Farms { get; set; } = new BindingList<MJD_Farm>();

        public BindingList<MJD_Machine> Machines { get; set; } = new BindingList<MJD_Machine>();

        public MJD_Organization(JDConnectionInfo connectionInfo) : base()
        {
            this.connectionInfo = connectionInfo;
        }

        /// <summary>
        /// Returns true only for a non-null, error-free result with a Result; otherwise it returns
        /// false and Farms is left as it was. Each farm gets its ID and name, and keeps this OrgID
        /// for its own field refresh.
        /// </summary>
        public async Task<bool> RefreshFarms()
        {
            bool retval = false;

            JohnDeere_GetFarms_Result result = await connectionInfo.Server.JohnDeereGetFarms(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, OrgID);
            if (result != null)
            {
                if (!result.Errors)
                {
                    if (result.Result != null)
                    {
                        // Refresh collections, this will include updating bindings to a MasterDataSet if it exists.
                        Farms.Clear();

                        foreach (ServerSync_JohnDeere_GetFarms_Farm_Result_V1 result2 in result.Result.Farms)
                        {
                            MJD_Farm farm = new MJD_Farm(connectionInfo, OrgID);
                            farm.JDFarmID = result2.JDFarmID;
                            farm.JDFarmName = result2.JDFarmName;

                            Farms.Add(farm);
                        }

                        retval = true;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Uses the same success rule as RefreshFarms. Each machine receives the twelve values
        /// copied below, and Machines is cleared first so a repeat call replaces the list rather
        /// than appending to it.
        /// </summary>
        public async Task<bool> RefreshMachines()
        {
            bool retval = false;

            JohnDeere_GetMachines_Result result = await connectionInfo.Server.JohnDeereGetMachines(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, this.OrgID);
            if (result != null)
            {
                if (!result.Errors)
                {
                    if (result.Result != null)
                    {
                        // Refresh collections, this will include updating bindings to a MasterDataSet if it exists.
                        this.Machines.Clear();

                        foreach (ServerSync_JohnDeere_GetMachines_Machine_Result_V1 machineResult in result.Result.Machines)
                        {
                            MJD_Machine machine = new MJD_Machine(connectionInfo, this.OrgID);
                            machine.MachineID = machineResult.MachineID;
                            machine.VIN = machineResult.VIN;
                            machine.MachineName = machineResult.MachineName;
                            machine.ModelYear = machineResult.ModelYear;
                            machine.MachineGuid = machineResult.MachineGuid;
                            machine.VisualizationCategory = machineResult.VisualizationCategory;
                            machine.EngineSerialNumber = machineResult.EngineSerialNumber;
                            machine.ProductKey = machineResult.ProductKey;
                            machine.TelematicsState = machineResult.TelematicsState;
                            machine.MachineCategory = machineResult.MachineCategory;
                            machine.MachineMake = machineResult.MachineMake;
                            machine.MachineModel = machineResult.MachineModel;

                            this.Machines.Add(machine);
                        }

                        retval = true;
                    }
                }
            }

            return retval;
        }
    }
}
