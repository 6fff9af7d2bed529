/*
 * Describes one map layer with its title, sort name, ID and latitude/longitude bounding box. It
 * can download the layer from the server either as an image or as a KMZ file to a given path. Both
 * downloads send MapLayerID with the credentials and company from connectionInfo, and they judge
 * success only by the result's error flag.
 */
using System;
using System.Threading.Tasks;

using RenraTec.Models;
using RenraTec.Sync;

namespace RenraTec.JohnDeere
{
    public class MJD_MapLayer
    {
        private JDConnectionInfo connectionInfo;

        private string mapLayerTitle = "";
        public string MapLayerTitle
        {
            get { return mapLayerTitle; }
            set { mapLayerTitle = value; }
        }

        private string sortName = "";
        public string SortName
        {
            get { return sortName; }
            set { sortName = value; }
        }

        /// <summary>
        /// Unlike the other strings here, MapLayerID has no initializer and stays null until set,
        /// as MJD_MapLayerSummary.RefreshMapLayers does. Both downloads pass it unchanged.
        /// </summary>
        public string MapLayerID { get; set; }

        /// <summary>
        /// The 0.0f float literal widens to exactly 0.0, so each bound starts at zero until it is
        /// copied from the server.
        /// </summary>
        private double minimumLatitude = 0.0f;
        public double MinimumLatitude
        {
            get { return minimumLatitude; }
            set { minimumLatitude = value; }
        }

        private double maximumLatitude = 0.0f;
        public double MaximumLatitude
        {
            get { return maximumLatitude; }
            set { maximumLatitude = value; }
        }

        private double minimumLongitude = 0.0f;
        public double MinimumLongitude
        {
            get { return minimumLongitude; }
            set { minimumLongitude = value; }
        }
        
        private double maximumLongitude = 0.0f;
        public double MaximumLongitude
        {
            get { return maximumLongitude; }
            set { maximumLongitude = value; }
        }

        public MJD_MapLayer(JDConnectionInfo connectionInfo)
        {
            this.connectionInfo = connectionInfo;
        }

        /// <summary>
        /// Returns true when the result is non-null and has no errors, and false otherwise;
        /// GetMapLayerKMZ below follows the same rule.
        /// </summary>
        public async Task<bool> GetMapLayerImage(FilePathApp destinationPath)
        {
            bool retval = false;

            JohnDeere_GetMapLayerImage_Result result = await connectionInfo.Server.JohnDeereGetMapLayerImage(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, MapLayerID, destinationPath);
            if (result != null)
            {
                if (!result.Errors)
                {
                    retval = true;
                }
            }

            return retval;
        }

        public async Task<bool> GetMapLayerKMZ(FilePathApp destinationPath)
        {
            bool retval = false;

            JohnDeere_GetMapLayerKMZ_Result result = await connectionInfo.Server.JohnDeereGetMapLayerKMZ(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, MapLayerID, destinationPath);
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
