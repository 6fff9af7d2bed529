/*
 * Describes one machine in an organization; MJD_Organization.RefreshMachines fills it value by
 * value from the server's machine list. Every property setter stores the value and then calls
 * RaisePropertyChanged with that property's name.
 */
using System;

namespace RenraTec.JohnDeere
{
    public class MJD_Machine : ViewModelBase_Lite
    {
        /// <summary>
        /// Stored together with the organization ID passed to the constructor; the creating
        /// organization supplies its own connectionInfo and OrgID.
        /// </summary>
        private JDConnectionInfo connectionInfo;

        private string JDOrgID = "";

        private string machineID = "";
        public string MachineID
        {
            get { return machineID; }
            // The string passed to RaisePropertyChanged must be kept in step with the property
            // name whenever a property is renamed.
            set { machineID = value; RaisePropertyChanged("MachineID"); }
        }

        private string vin = "";
        public string VIN
        {
            get { return vin; }
            set { vin = value; RaisePropertyChanged("VIN"); }
        }

        private string machineName = "";
        public string MachineName
        {
            get { return machineName; }
            set { machineName = value; RaisePropertyChanged("MachineName"); }
        }

        private string modelYear = "";
        public string ModelYear
        {
            get { return modelYear; }
            set { modelYear = value; RaisePropertyChanged("ModelYear"); }
        }

        /// <summary>
        /// Starts as Guid.Empty, while the string members start empty, until RefreshMachines copies
        /// in the server's value.
        /// </summary>
        private Guid machineGuid = Guid.Empty;
        public Guid MachineGuid
        {
            get { return machineGuid; }
            set { machineGuid = value; RaisePropertyChanged("MachineGuid"); }
        }

        private string visualizationCategory = "";
        public string VisualizationCategory
        {
            get { return visualizationCategory; }
            set { visualizationCategory = value; RaisePropertyChanged("VisualizationCategory"); }
        }

        private string engineSerialNumber = "";
        public string EngineSerialNumber
        {
            get { return engineSerialNumber; }
            set { engineSerialNumber = value; RaisePropertyChanged("EngineSerialNumber"); }
        }

        private string productKey = "";
        public string ProductKey
        {
            get { return productKey; }
            set { productKey = value; RaisePropertyChanged("ProductKey"); }
        }

        private string telematicsState = "";
        public string TelematicsState
        {
            get { return telematicsState; }
            set { telematicsState = value; RaisePropertyChanged("TelematicsState"); }
        }

        private string machineCategory = "";
        public string MachineCategory
        {
            get { return machineCategory; }
            set { machineCategory = value; RaisePropertyChanged("MachineCategory"); }
        }

        private string machineMake = "";
        public string MachineMake
        {
            get { return machineMake; }
            set { machineMake = value; RaisePropertyChanged("MachineMake"); }
        } 

        private string machineModel = "";
        public string MachineModel
        {
            get { return machineModel; }
            set { machineModel = value; RaisePropertyChanged("MachineModel"); }
        }

        /// <summary>
        /// Calls the base constructor explicitly; the organization ID is kept privately and is not
        /// exposed as a property.
        /// </summary>
        public MJD_Machine(JDConnectionInfo connectionInfo, string jdOrgID) : base()
        {
            this.connectionInfo = connectionInfo;
            this.JDOrgID = jdOrgID;
        }
    }
}
