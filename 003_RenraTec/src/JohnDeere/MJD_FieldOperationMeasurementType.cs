/*
 * Holds a measurement type's name and category, as loaded by
 * MJD_FieldOperation.RefreshFieldOperationMeasurementTypes.
 */
namespace RenraTec.JohnDeere
{
    public class MJD_FieldOperationMeasurementType
    {
        private JDConnectionInfo connectionInfo;

        private string OrgID = "";

        private string measurementName = "";
        public string MeasurementName
        {
            get { return measurementName; }
            set { measurementName = value; }
        }

        private string measurementCategory = "";
        public string MeasurementCategory
        {
            get { return measurementCategory; }
            set { measurementCategory = value; }
        }

        /// <summary>
        /// The connection and organization ID come from the field operation that creates this
        /// object; name and category are copied in afterwards.
        /// </summary>
        public MJD_FieldOperationMeasurementType(JDConnectionInfo connectionInfo, string orgID)
        {
            this.connectionInfo = connectionInfo;
            OrgID = orgID;
        }
    }
}
