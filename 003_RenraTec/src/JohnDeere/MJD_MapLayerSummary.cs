/*
 * Represents one map layer summary for a field and loads the map layers behind it from the server.
 * RefreshMapLayers sends the organization ID given to the constructor and MapLayerSummaryID, then
 * replaces MapLayers with one MJD_MapLayer per returned entry. Each layer can afterwards download
 * its own image or KMZ file.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

using RenraTec.Sync;

namespace RenraTec.JohnDeere
{
    public class MJD_MapLayerSummary
    {
        private JDConnectionInfo connectionInfo;

        /// <summary>
        /// Comes from the field that created this summary and is sent, with MapLayerSummaryID, on
        /// every map layer refresh.
        /// </summary>
        private string OrgID = "";

        private string mapLayerSummaryID = "";
        public string MapLayerSummaryID
        {
            get { return mapLayerSummaryID; }
            set { mapLayerSummaryID = value; }
        }

        private string title = "";
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        private string summaryText = "";
        public string SummaryText
        {
            get { return summaryText; }
            set { summaryText = value; }
        }

        /// <summary>
        /// Not filled by MJD_Field.RefreshMapLayerSummaries, which copies the other five strings.
        /// </summary>
        private string mapType = "";
        public string MapType
        {
            get { return mapType; }
            set { mapType = value; }
        }

        private string mapLayerName = "";
        public string MapLayerName
        {
            get { return mapLayerName; }
            set { mapLayerName = value; }
        }

        private string mapLayerValue = "";
        public string MapLayerValue
        {
            get { return mapLayerValue; }
            set { mapLayerValue = value; }
        }

        public BindingList<MJD_MapLayer> MapLayers { get; set; } = new BindingList<MJD_MapLayer>();

        public MJD_MapLayerSummary(JDConnectionInfo connectionInfo, string orgID)
        {
            this.connectionInfo = connectionInfo;
            OrgID = orgID;
        }

        /// <summary>
        /// Succeeds only with a non-null, error-free result that carries a Result. It then clears
        /// MapLayers before adding, so repeated calls replace the list. On any other outcome it
        /// returns false and leaves the existing layers in place.
        /// </summary>
        public async Task<bool> RefreshMapLayers()
        {
            bool retval = false;

            JohnDeere_GetMapLayers_Result result = await connectionInfo.Server.JohnDeereGetMapLayers(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, this.OrgID, this.mapLayerSummaryID);
            if (result != null)
            {
                if (!result.Errors)
                {
                    if (result.Result != null)
                    {
                        // Refresh collections, this will include updating bindings to a MasterDataSet if it exists.
                        this.MapLayers.Clear();

                        foreach (ServerSync_JohnDeere_GetMapLayers_MapLayer_Result_V1 mapLayerResult in result.Result.MapLayers)
                        {
                            // Layers get only connectionInfo, not the organization ID; the
                            // MapLayerID copied in is all their downloads need.
                            MJD_MapLayer mapLayer = new MJD_MapLayer(connectionInfo);
                            mapLayer.MapLayerTitle = mapLayerResult.MapLayerTitle;
                            mapLayer.SortName = mapLayerResult.SortName;
                            mapLayer.MapLayerID = mapLayerResult.MapLayerID;
                            mapLayer.MinimumLatitude = mapLayerResult.MinimumLatitude;
                            mapLayer.MaximumLatitude = mapLayerResult.MaximumLatitude;
                            mapLayer.MinimumLongitude = mapLayerResult.MinimumLongitude;
                            mapLayer.MaximumLongitude = mapLayerResult.MaximumLongitude;
                            
                            this.MapLayers.Add(mapLayer);
                        }

                        retval = true;
                    }
                }
            }

            return retval;
        }
    }
}
