/*
 * Holds one field boundary's ID, name and WKT geometry text, and can ask the server to download
 * that boundary as a zipped shapefile to a given path.
 */
using System;
using System.Threading.Tasks;

using RenraTec.Models;
using RenraTec.Sync;

namespace RenraTec.JohnDeere
{
    public class MJD_FieldBoundary
    {
        private JDConnectionInfo connectionInfo;

        private string OrgID = "";

        private string boundaryID = "";
        public string BoundaryID
        {
            get { return boundaryID; }
            set { boundaryID = value; }
        }

        private string boundaryName = "";
        public string BoundaryName
        {
            get { return boundaryName; }
            set { boundaryName = value; }
        }

        private string boundaryWKT = "";
        public string BoundaryWKT
        {
            get { return boundaryWKT; }
            set { boundaryWKT = value; }
        }
        

        public MJD_FieldBoundary(JDConnectionInfo connectionInfo, string orgID)
        {
            this.connectionInfo = connectionInfo;
            OrgID = orgID;
        }

        /// <summary>
        /// Sends boundaryID and the destination path with the credentials. Returns true when the
        /// result is non-null and reports no errors, and false otherwise. If BoundaryID was never
        /// set, an empty ID is sent as-is.
        /// </summary>
        public async Task<bool> GetFieldBoundaryShpZip(FilePathApp destinationPath)
        {
            bool retval = false;

            JohnDeere_GetFieldBoundaryShpZip_Result result = await connectionInfo.Server.JohnDeereGetFieldBoundaryShpZip(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, boundaryID, destinationPath);
            if (result != null)
            {
                if (!result.Errors)
                {
                    retval = true;
                }
            }

            return retval;
        }
    }
}
