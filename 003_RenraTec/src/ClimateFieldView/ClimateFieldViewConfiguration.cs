/*
 * Holds an in-memory tree of link settings that maps CFV organizations, farms and fields onto
 * company, farm and field Guids on the CropRecordsServer, plus flat lists of crop-records farms
 * and fields. ClimateFieldViewConnection.GetConfiguration fills the tree. Each Org, Farm and Field
 * node keeps the same ClimateFieldViewConnectionInfo, so it can call the server on its own.
 * Relinking a node sends its CFV keys and the new Guid to the server, then rebuilds the node's
 * child lists from the reply. A company change therefore replaces all of its farms, and a farm
 * change replaces all of its fields. Child nodes copy their parent's IDs when they are built, so a
 * later change to a parent does not reach children that already exist.
 */
using RenraTec.Sync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenraTec.ClimateFieldView
{
    /// <summary>
    /// Root of the tree: Organizations holds the org nodes and CropRecordsCompanies the company
    /// list. Both start empty, and GetConfiguration clears and refills them.
    /// </summary>
    public class ClimateFieldView_Configuration
    {
        public List<ClimateFieldView_Configuration_Org> Organizations { get; set; } = new List<ClimateFieldView_Configuration_Org>();
        public List<ClimateFieldView_Configuration_WelteToCompany> CropRecordsCompanies { get; set; } = new List<ClimateFieldView_Configuration_WelteToCompany>();
    }

    /// <summary>
    /// Plain name and Guid pair filled from the server's CRFarms lists; it holds no connection and
    /// makes no server calls.
    /// </summary>
    public class ClimateFieldView_Configuration_CropRecordsFarm
    {
        public string FarmName { get { return farmName; } set { farmName = value; } } private string farmName = "";
        public Guid FarmID { get { return farmID; } set { farmID = value; } } private Guid farmID = Guid.Empty;
    }

    /// <summary>
    /// Plain name and Guid pair filled from the server's CRFields lists; like the farm pair, it
    /// makes no server calls.
    /// </summary>
    public class ClimateFieldView_Configuration_CropRecordsField
    {
        public string FieldName { get { return fieldName; } set { fieldName = value; } } private string fieldName = "";
        public Guid FieldID { get { return fieldID; } set { fieldID = value; } } private Guid fieldID = Guid.Empty;
    }

    /// <summary>
    /// One CFV organization and the company it is linked to. CFVOrgID identifies the org in each
    /// server call, while CompanyID and CompanyName show the current link and hold Guid.Empty and
    /// "" until set.
    /// </summary>
    public class ClimateFieldView_Configuration_Org
    {
        /// <summary>
        /// Shared with every farm and field node built under this org; it supplies the server and
        /// the credentials passed on each call.
        /// </summary>
        private ClimateFieldViewConnectionInfo connectionInfo;

        public string CFVOrgName { get { return cfvOrgName; } set { cfvOrgName = value; } } private string cfvOrgName = "";
        public string CFVOrgID { get; set; } = "";
        public string CompanyName { get { return companyName; } set { companyName = value; } } private string companyName = "";
        public Guid CompanyID { get { return companyID; } set { companyID = value; } } private Guid companyID = Guid.Empty;
        public List<ClimateFieldView_Configuration_Org_Farm> Farms { get; set; } = new List<ClimateFieldView_Configuration_Org_Farm>();
        public List<ClimateFieldView_Configuration_CropRecordsFarm> CropRecordsFarms { get; set; } = new List<ClimateFieldView_Configuration_CropRecordsFarm>();

        public ClimateFieldView_Configuration_Org(ClimateFieldViewConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
        }

        /// <summary>
        /// Asks the server to link this org to newCompanyID. On success it takes the company name
        /// and ID from the reply and replaces Farms and CropRecordsFarms with the reply's lists.
        /// Returns true whenever the reply has no errors and a result, even if Success is false, in
        /// which case nothing local changes. Returns false on a null reply, an error reply or any
        /// exception, which is swallowed.
        /// </summary>
        public async Task<bool> SetNewCompanyID(Guid newCompanyID)
        {
            bool retval = false;
            try
            {
                // The caller's own CompanyID from connectionInfo is sent with the org's CFVOrgID;
                // ConfigureAwait(true) resumes on the captured context, so the lists below are
                // changed there.
                ClimateFieldView_SetCFVOrgSettings_Result r = await connectionInfo.Server.ClimateFieldViewSetCFVOrgSettings(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, CFVOrgID, newCompanyID).ConfigureAwait(true);

                if (r != null)
                {
                    if ((r.Errors == false) && (r.Result != null))
                    {
                        if (r.Result.Success)
                        {
                            CompanyName = r.Result.CompanyName;
                            CompanyID = r.Result.CompanyID;

                            // Old farm nodes are dropped, not merged, so any reference a caller
                            // kept to them no longer belongs to Farms.
                            Farms.Clear();
                            foreach (var f in r.Result.Farms)
                            {
                                ClimateFieldView_Configuration_Org_Farm newFarm = new ClimateFieldView_Configuration_Org_Farm(connectionInfo);

                                newFarm.FarmID = f.FarmID;
                                newFarm.FarmName = f.FarmName;
                                // companyID was just set from the reply, so each new farm carries
                                // the newly linked company, not the previous one.
                                newFarm.CompanyID = companyID;
                                newFarm.CFVFarmID = f.CFVFarmID;
                                newFarm.CFVFarmName = f.CFVFarmName;
                                newFarm.CFVOrgID = CFVOrgID;

                                Farms.Add(newFarm);
                            }

                            CropRecordsFarms.Clear();
                            foreach (var f in r.Result.CRFarms)
                            {
                                ClimateFieldView_Configuration_CropRecordsFarm newFarm = new ClimateFieldView_Configuration_CropRecordsFarm();

                                newFarm.FarmID = f.FarmID;
                                newFarm.FarmName = f.FarmName;

                                CropRecordsFarms.Add(newFarm);
                            }

                        }
                        retval = true;
                    }
                }
            }
            catch (Exception) { }
            return retval;
        }
    }

    /// <summary>
    /// One CFV farm inside an org and the farm it is linked to; Fields holds its CFV field nodes
    /// and CRFields the plain field list from the server.
    /// </summary>
    public class ClimateFieldView_Configuration_Org_Farm
    {

        ClimateFieldViewConnectionInfo connectionInfo;

        public Guid CompanyID { get { return companyID; } set { companyID = value; } } private Guid companyID = Guid.Empty;

        public string CFVOrgID { get { return cfvOrgID; } set { cfvOrgID = value; } } private string cfvOrgID = "";
        public string CFVFarmID { get { return cfvFarmID; } set { cfvFarmID = value; } } private string cfvFarmID = "";
        public string CFVFarmName { get { return cfvFarmName; } set { cfvFarmName = value; } } private string cfvFarmName = "";
        public Guid FarmID { get { return farmID; } set { farmID = value; } } private Guid farmID = Guid.Empty;
        public string FarmName { get { return farmName; } set { farmName = value; } } private string farmName = "";
        public List<ClimateFieldView_Configuration_Org_Farm_Field> Fields { get; set; } = new List<ClimateFieldView_Configuration_Org_Farm_Field>();
        public List<ClimateFieldView_Configuration_CropRecordsField> CRFields { get; set; } = new List<ClimateFieldView_Configuration_CropRecordsField>();

        public ClimateFieldView_Configuration_Org_Farm(ClimateFieldViewConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
        }

        /// <summary>
        /// Links this farm to newFarmID through the server and rebuilds Fields and CRFields from
        /// the reply's Farm. Returns true on any error-free reply that has a result; a null reply,
        /// an error reply or an exception gives false.
        /// </summary>
        public async Task<bool> SetNewFarmID(Guid newFarmID)
        {
            bool retval = false;
            try
            {
                // Unlike the org call, this sends the farm's own companyID, copied from its org,
                // together with the CFV org and farm keys.
                ClimateFieldView_SetCFVOrgFarmSettings_Result r = await connectionInfo.Server.ClimateFieldViewSetCFVOrgFarmSettings(connectionInfo.UserID, connectionInfo.PasswordHash, companyID, CFVOrgID, cfvFarmID, newFarmID).ConfigureAwait(true);

                if (r != null)
                {
                    if ((r.Errors == false) && (r.Result != null))
                    {
                        if (r.Result.Success)
                        {
                            // An empty FarmName in the reply becomes the text "(Unlinked)"; any
                            // other value is taken as is.
                            FarmName = r.Result.Farm.FarmName != "" ? r.Result.Farm.FarmName : "(Unlinked)";
                            FarmID = r.Result.Farm.FarmID;
                        }

                        // The field lists are rebuilt whether or not Success is set, from whatever
                        // Farm the reply carries.
                        Fields.Clear();
                        foreach (var f in r.Result.Farm.Fields)
                        {
                            ClimateFieldView_Configuration_Org_Farm_Field newField = new ClimateFieldView_Configuration_Org_Farm_Field(connectionInfo);

                            newField.CompanyID = CompanyID;
                            newField.CFVOrgID = CFVOrgID;
                            newField.CFVFieldID = f.CFVFieldID;
                            newField.CFVFieldName = f.CFVFieldName;
                            newField.CFVFarmID = f.CFVFarmID;
                            // FarmID already holds the value set above, so new fields point at the
                            // newly linked farm.
                            newField.FarmID = FarmID;
                            newField.FieldName = f.FieldName;
                            newField.FieldID = f.FieldID;

                            Fields.Add(newField);
                        }

                        CRFields.Clear();
                        foreach (var f in r.Result.Farm.CRFields)
                        {
                            ClimateFieldView_Configuration_CropRecordsField newField = new ClimateFieldView_Configuration_CropRecordsField();

                            newField.FieldID = f.FieldID;
                            newField.FieldName = f.FieldName;

                            CRFields.Add(newField);
                        }

                        retval = true;
                    }
                }
            }
            catch (Exception) { }
            return retval;
        }
    }

    /// <summary>
    /// One CFV field and the field it is linked to. It carries copies of its org's and farm's keys,
    /// so each call needs no parent reference.
    /// </summary>
    public class ClimateFieldView_Configuration_Org_Farm_Field
    {
        ClimateFieldViewConnectionInfo connectionInfo;

        public string CFVOrgID { get { return cfvOrgID; } set { cfvOrgID = value; } } private string cfvOrgID = "";
        public string CFVFarmID { get { return cfvFarmID; } set { cfvFarmID = value; } } private string cfvFarmID = "";
        public string CFVFieldID { get { return cfvFieldID; } set { cfvFieldID = value; } } private string cfvFieldID = "";
        public string CFVFieldName { get { return cfvFieldName; } set { cfvFieldName = value; } } private string cfvFieldName = "";
        public Guid CompanyID { get { return companyID; } set { companyID = value; } } private Guid companyID = Guid.Empty;
        public Guid FarmID { get { return farmID; } set { farmID = value; } } private Guid farmID = Guid.Empty;
        public Guid FieldID { get { return fieldID; } set { fieldID = value; } } private Guid fieldID = Guid.Empty;
        public string FieldName { get { return fieldName; } set { fieldName = value; } } private string fieldName = "";

        public ClimateFieldView_Configuration_Org_Farm_Field(ClimateFieldViewConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
        }

        /// <summary>
        /// Links this field to newFieldID. The server call needs the company and farm Guids as well
        /// as the CFV org, farm and field keys. On success, an empty FieldName in the reply becomes
        /// "(Unlinked)". Returns true on an error-free reply that has a result and false otherwise,
        /// with exceptions swallowed.
        /// </summary>
        public async Task<bool> SetNewFieldID(Guid newFieldID)
        {
            bool retval = false;
            try
            {
                ClimateFieldView_SetCFVOrgFarmFieldSettings_Result r = await connectionInfo.Server.ClimateFieldViewSetCFVOrgFarmFieldSettings(connectionInfo.UserID, connectionInfo.PasswordHash, companyID, farmID, CFVOrgID, cfvFarmID, cfvFieldID, newFieldID).ConfigureAwait(true);

                if (r != null)
                {
                    if ((r.Errors == false) && (r.Result != null))
                    {
                        if (r.Result.Success)
                        {
                            FieldName = r.Result.FieldName != "" ? r.Result.FieldName : "(Unlinked)";
                            FieldID = r.Result.FieldID;
                        }
                        retval = true;
                    }
                }
            }
            catch (Exception) { }
            return retval;
        }

        /// <summary>
        /// Asks the server to upload standard maps for this field's link and returns true only when
        /// the reply has no errors and a result. There is no try/catch here, so a failing server
        /// call throws to the caller instead of returning false.
        /// </summary>
        public async Task<bool> UploadStandardMaps()
        {
            bool retval = false;

            // Sends the connection's CompanyID rather than the field's own companyID, along with
            // the linked farm and field Guids and their CFV keys.
            ClimateFieldView_UploadStandardMaps_Result r = await connectionInfo.Server.ClimateFieldViewUploadStandardMaps(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, FarmID, CFVFarmID, cfvOrgID, fieldID, cfvFieldID);

            if (r != null)
            {
                if ((r.Errors == false) && (r.Result != null))
                {
                    retval = true;
                }
            }
            return retval;
        }
        /// <summary>
        /// Works like UploadStandardMaps but for the field boundary: it sends the same arguments,
        /// returns true only on an error-free reply with a result, and lets exceptions reach the
        /// caller.
        /// </summary>
        public async Task<bool> UploadFieldBoundary()
        {
            bool retval = false;

            ClimateFieldView_UploadFieldBoundary_Result r = await connectionInfo.Server.ClimateFieldViewUploadFieldBoundary(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, FarmID, CFVFarmID, cfvOrgID, fieldID, cfvFieldID);

            if (r != null)
            {
                if ((r.Errors == false) && (r.Result != null))
                {
                    retval = true;
                }
            }
            return retval;
        }
    }
}
