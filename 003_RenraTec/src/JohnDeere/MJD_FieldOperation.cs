/*
 * Represents one field operation with its type, machine type, crop season and dates, and offers
 * two server calls. One downloads the operation as a zipped shapefile; the other reloads the
 * measurement types recorded for it. Both key on FieldOperationID, which
 * MJD_Field.RefreshFieldOperations sets when it creates the object. The measurement refresh also
 * sends the organization ID given to the constructor.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

using RenraTec.Sync;
using RenraTec.Models;

namespace RenraTec.JohnDeere
{
    public class MJD_FieldOperation
    {
        private JDConnectionInfo connectionInfo;

        private string OrgID = "";

        private string fieldOperationID = "";
        public string FieldOperationID
        {
            get { return fieldOperationID; }
            set { fieldOperationID = value; }
        }

        private string fieldOperationType = "";
        public string FieldOperationType
        {
            get { return fieldOperationType; }
            set { fieldOperationType = value; }
        }

        private string adaptMachineType = "";
        public string AdaptMachineType
        {
            get { return adaptMachineType; }
            set { adaptMachineType = value; }
        }

        private string cropSeason = "";
        public string CropSeason
        {
            get { return cropSeason; }
            set { cropSeason = value; }
        }

        /// <summary>
        /// The three dates default to DateTime.MinValue, so an object not filled from the server
        /// shows that value instead of a real date.
        /// </summary>
        private DateTime modifiedTime = DateTime.MinValue;
        public DateTime ModifiedTime
        {
            get { return modifiedTime; }
            set { modifiedTime = value; }
        }

        private DateTime startDate = DateTime.MinValue;
        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        private DateTime endDate = DateTime.MinValue;
        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        /// <summary>
        /// Stays empty until RefreshFieldOperationMeasurementTypes succeeds.
        /// </summary>
        public BindingList<MJD_FieldOperationMeasurementType> FieldOperationMeasurementTypes { get; set; } = new BindingList<MJD_FieldOperationMeasurementType>();

        public MJD_FieldOperation(JDConnectionInfo connectionInfo, string orgID)
        {
            this.connectionInfo = connectionInfo;
            OrgID = orgID;
        }

        /// <summary>
        /// Returns true when the result is non-null and has no errors, and false otherwise. No
        /// Result payload is read, so the error flag alone decides success.
        /// </summary>
        public async Task<bool> GetFieldOperationShpZip(FilePathApp destinationPath)
        {
            bool retval = false;

            JohnDeere_GetFieldOperationShpZip_Result result = await connectionInfo.Server.JohnDeereGetFieldOperationShpZip(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, fieldOperationID, destinationPath);
            if (result != null)
            {
                if (!result.Errors)
                {
                    retval = true;
                }
            }

            return retval;
        }

        /// <summary>
        /// Replaces FieldOperationMeasurementTypes only when the result is non-null, error-free and
        /// has a non-null Result. The list is cleared first, so repeat calls do not duplicate
        /// entries. On failure the method returns false and the old list stays. Each new
        /// measurement type gets this object's connectionInfo and OrgID.
        /// </summary>
        public async Task<bool> RefreshFieldOperationMeasurementTypes()
        {
            bool retval = false;

            JohnDeere_GetFieldOperationMeasurementTypes_Result result = await connectionInfo.Server.JohnDeereGetFieldOperationMeasurementTypes(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, this.OrgID, this.fieldOperationID);
            if (result != null)
            {
                if (!result.Errors)
                {
                    if (result.Result != null)
                    {
                        // Refresh collections, this will include updating bindings to a MasterDataSet if it exists.
                        this.FieldOperationMeasurementTypes.Clear();

                        foreach (ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_MeasurementType_Result_V1 measurementTypeResult in result.Result.MeasurementTypes)
                        {
                            MJD_FieldOperationMeasurementType measurementType = new MJD_FieldOperationMeasurementType(connectionInfo, this.OrgID);
                            measurementType.MeasurementName = measurementTypeResult.MeasurementName;
                            measurementType.MeasurementCategory = measurementTypeResult.MeasurementCategory;

                            this.FieldOperationMeasurementTypes.Add(measurementType);
                        }

                        retval = true;
                    }
                }
            }

            return retval;
        }
    }
}
