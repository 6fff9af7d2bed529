/*
 * Gives a view model a handle on the CFV link for one company: it checks token status, fetches
 * login URLs, resets the link, reads statistics and loads the configuration tree. Every call goes
 * through the shared ClimateFieldViewConnectionInfo, whose server, user ID and password hash are
 * passed on each request. GetConfiguration builds configuration nodes that all share that same
 * connection info, so later relink calls on those nodes use the same credentials. Only
 * CheckIfSetup updates ValidToken and TokenExpiry.
 */
using RenraTec.Sync;
using System;
using System.Threading.Tasks;

namespace RenraTec.ClimateFieldView
{
    public class ClimateFieldViewConnection : ViewModelBase_Lite
    {
        private ClimateFieldViewConnectionInfo connectionInfo;

        /// <summary>
        /// Set only by CheckIfSetup; before a successful check, ValidToken is false and TokenExpiry
        /// is empty.
        /// </summary>
        public bool ValidToken { get; private set; }
        public String TokenExpiry { get; private set; } = "";

        /// <summary>
        /// GetConfiguration keeps this object and only clears and refills its lists, so references
        /// to it stay current.
        /// </summary>
        public ClimateFieldView_Configuration Configuration { get; set; } = new ClimateFieldView_Configuration();

        public ClimateFieldViewConnection(ClimateFieldViewConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
        }

        /// <summary>
        /// Returns true when the server gives a non-null reply without errors, whether or not the
        /// token is valid; ValidToken carries that answer. Exceptions from the server call are not
        /// caught here.
        /// </summary>
        public async Task<bool> CheckIfSetup()
        {
            bool retval = false;
            ClimateFieldView_GetStatus_Result r = await connectionInfo.Server.ClimateFieldViewGetStatus(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID);

            if (r != null)
            {
                if (r.Errors == false)
                {
                    TokenExpiry = r.TokenExpiry;
                    ValidToken = r.ValidToken;

                    retval = true;
                }
            }
            return retval;
        }
        /// <summary>
        /// Returns the reply's LoginURL, or "" on a null or error reply, so an empty string is the
        /// only failure signal.
        /// </summary>
        public async Task<String> GetLoginURL()
        {
            String retval = "";
            ClimateFieldView_GetLoginURL_Result r = await connectionInfo.Server.ClimateFieldViewGetLoginURL(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID);

            if (r != null)
            {
                if (r.Errors == false)
                {
                    retval = r.LoginURL;
                }
            }
            return retval;
        }
        /// <summary>
        /// Same handling as GetLoginURL, but it uses the server's second login URL call.
        /// </summary>
        public async Task<String> GetLoginURL2()
        {
            String retval = "";
            ClimateFieldView_GetLoginURL_Result r = await connectionInfo.Server.ClimateFieldViewGetLoginURL2(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID);

            if (r != null)
            {
                if (r.Errors == false)
                {
                    retval = r.LoginURL;
                }
            }
            return retval;
        }
        /// <summary>
        /// Ignores any reply. Configuration and the token properties keep their old values until
        /// CheckIfSetup or GetConfiguration runs again.
        /// </summary>
        public async Task ResetLinking()
        {
            await connectionInfo.Server.ClimateFieldViewResetLinking(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID);
        }
        /// <summary>
        /// Passes the reply through unchecked and, unlike the other calls, sends no company ID.
        /// </summary>
        public async Task<ClimateFieldView_GetStatistics_Result> GetStatistics()
        {
            return await connectionInfo.Server.ClimateFieldViewGetStatistics(connectionInfo.UserID, connectionInfo.PasswordHash);
        }
        /// <summary>
        /// Loads the whole org, farm and field tree for the company and rebuilds Configuration from
        /// it. Returns true only when an error-free reply with a result has been applied; any
        /// exception is swallowed and gives false.
        /// </summary>
        public async Task<bool> GetConfiguration()
        {
            bool retval = false;

            try
            {
                ClimateFieldView_GetConfiguration_Result r = await connectionInfo.Server.ClimateFieldViewGetConfiguration(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, true).ConfigureAwait(true);

                if (r != null)
                {
                    if ((r.Errors == false) && (r.Result != null))
                    {
                        // Clearing happens only after a usable reply arrives, so a null or error
                        // reply leaves the previous configuration untouched. An exception during
                        // the loops below leaves it partly rebuilt.
                        Configuration.Organizations.Clear();
                        Configuration.CropRecordsCompanies.Clear();

                        foreach (var org in r.Result.Organizations)
                        {
                            ClimateFieldView_Configuration_Org newOrg = new ClimateFieldView_Configuration_Org(connectionInfo);
                            newOrg.CFVOrgName = org.CFVOrgName;
                            newOrg.CompanyName = org.CompanyName;
                            newOrg.CompanyID = org.CompanyID;
                            newOrg.CFVOrgID = org.CFVOrgID;

                            foreach (var farm in org.Farms)
                            {
                                ClimateFieldView_Configuration_Org_Farm newFarm = new ClimateFieldView_Configuration_Org_Farm(connectionInfo);
                                // Farm nodes get the org's CompanyID, while their CFVOrgID comes
                                // from the farm record itself.
                                newFarm.CompanyID = org.CompanyID;
                                newFarm.CFVFarmName = farm.CFVFarmName;
                                newFarm.CFVFarmID = farm.CFVFarmID;
                                newFarm.CFVOrgID = farm.CFVOrgID;
                                newFarm.FarmID = farm.FarmID;
                                newFarm.FarmName = farm.FarmName;

                                foreach (var field in farm.Fields)
                                {
                                    ClimateFieldView_Configuration_Org_Farm_Field newField = new ClimateFieldView_Configuration_Org_Farm_Field(connectionInfo);
                                    newField.CFVFieldName = field.CFVFieldName;
                                    // Fields take the company and CFV org keys from the org and
                                    // FarmID from the farm, which lets each field node call the
                                    // server without a parent reference.
                                    newField.CompanyID = org.CompanyID;
                                    newField.CFVOrgID = org.CFVOrgID;
                                    newField.CFVFieldID = field.CFVFieldID;
                                    newField.CFVFarmID = field.CFVFarmID;
                                    newField.FarmID = farm.FarmID;
                                    newField.FieldName = field.FieldName;
                                    newField.FieldID = field.FieldID;

                                    newFarm.Fields.Add(newField);
                                }

                                foreach (var field in farm.CRFields)
                                {
                                    ClimateFieldView_Configuration_CropRecordsField newField = new ClimateFieldView_Configuration_CropRecordsField();
                                    newField.FieldID = field.FieldID;
                                    newField.FieldName = field.FieldName;
                                    newFarm.CRFields.Add(newField);
                                }

                                newOrg.Farms.Add(newFarm);
                            }

                            foreach (var farm in org.CRFarms)
                            {
                                ClimateFieldView_Configuration_CropRecordsFarm newFarm = new ClimateFieldView_Configuration_CropRecordsFarm();
                                newFarm.FarmName = farm.FarmName;
                                newFarm.FarmID = farm.FarmID;

                                newOrg.CropRecordsFarms.Add(newFarm);
                            }

                            Configuration.Organizations.Add(newOrg);
                        }

                        // The company list is filled beside the org tree, even when the reply has
                        // no organizations.
                        foreach (var crCompany in r.Result.CropRecordsCompanies)
                        {
                            ClimateFieldView_Configuration_WelteToCompany newCompany = new ClimateFieldView_Configuration_WelteToCompany();
                            newCompany.CompanyName = crCompany.CompanyName;
                            newCompany.CompanyID = crCompany.CompanyID;
                            Configuration.CropRecordsCompanies.Add(newCompany);
                        }

                        retval = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return retval;
        }
    }
}
