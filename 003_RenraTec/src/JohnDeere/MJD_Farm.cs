/*
 * Holds one farm within an organization and loads its fields from the server on request. The
 * organization ID comes from the constructor and the farm ID from JDFarmID. RefreshFields sends
 * both, along with the credentials and company in connectionInfo, and replaces Fields with one
 * MJD_Field per returned entry, each pointing back to this farm.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;

using RenraTec.Sync;

namespace RenraTec.JohnDeere
{
    public class MJD_Farm : ViewModelBase_Lite
    {
        private JDConnectionInfo connectionInfo;

        private string jdFarmName = "";
        public string JDFarmName
        {
            get { return jdFarmName; }
            // Each setter passes its own property name to RaisePropertyChanged, so renaming a
            // property means updating the string too.
            set { jdFarmName = value; RaisePropertyChanged("JDFarmName"); }
        }

        private string JDOrgID = "";

        private string jdFarmID = "";
        public string JDFarmID
        {
            get { return jdFarmID; }
            set { jdFarmID = value; RaisePropertyChanged("JDFarmID"); }
        }

        public BindingList<MJD_Field> Fields { get; set; } = new BindingList<MJD_Field>();

        public MJD_Farm(JDConnectionInfo connectionInfo, string jdOrgID) : base()
        {
            this.connectionInfo = connectionInfo;
            this.JDOrgID = jdOrgID;
        }

        /// <summary>
        /// Returns true only when the result is non-null, reports no errors and carries a Result.
        /// In every other case it returns false and Fields keeps its previous contents. Set
        /// JDFarmID first, or an empty ID is sent.
        /// </summary>
        public async Task<bool> RefreshFields()
        {
            bool retval = false;

            JohnDeere_GetFields_Result result = await connectionInfo.Server.JohnDeereGetFields(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, JDOrgID, JDFarmID);

            if (result != null)
            {
                if (!result.Errors)
                {
                    if (result.Result != null)
                    {
                        // Refresh collections, this will include updating bindings to a MasterDataSet if it exists.
                        Fields.Clear();

                        foreach (ServerSync_JohnDeere_GetFields_Field_Result_V1 fieldResult in result.Result.Fields)
                        {
                            MJD_Field field = new MJD_Field(connectionInfo, JDOrgID, this);
                            field.JDFieldID = fieldResult.JDFieldID;
                            field.JDFieldName = fieldResult.JDFieldName;

                            Fields.Add(field);
                        }

                        retval = true;
                    }
                }
            }

            return retval;
        }
    }
}
