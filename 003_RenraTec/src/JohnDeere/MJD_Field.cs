/*
 * Represents one field inside a farm and loads three child lists from the server: map layer
 * summaries, field operations and field boundaries. Each refresh sends the credentials and company
 * from connectionInfo, together with the organization and field IDs held here. On success it
 * replaces its list with new child objects that share the same connectionInfo and organization ID.
 * The three refreshes are independent and can run in any order, but JDFieldID must be set
 * beforehand, as MJD_Farm.RefreshFields does.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;

using RenraTec.Sync;
using RenraTec.Models;

namespace RenraTec.JohnDeere
{
    public class MJD_Field
    {
        /// <summary>
        /// Handed to every child object the refresh methods create, so they all reach the same
        /// server with the same credentials.
        /// </summary>
        private JDConnectionInfo connectionInfo;
        /// <summary>
        /// Back-reference to the farm that created this field, set once in the constructor.
        /// </summary>
        private MJD_Farm farm;

        private string jdOrgID = "";
        /// <summary>
        /// Sent as the field key in all three refresh calls, with the organization ID above sent
        /// alongside it.
        /// </summary>
        private string jdFieldID = "";

        public string JDFieldID
        {
            get { return jdFieldID; }
            set { jdFieldID = value; }
        }

        private string jdFieldName = "";
        public string JDFieldName
        {
            get { return jdFieldName; }
            set { jdFieldName = value; }
        }

        /// <summary>
        /// Farms and Boundaries have no initializer and stay null until assigned from outside; the
        /// other collections start empty.
        /// </summary>
        public List<MJD_Farm> Farms { get; set; }

        public BindingList<MJD_MapLayerSummary> MapLayerSummaries { get; set; } = new BindingList<MJD_MapLayerSummary>();

        public BindingList<MJD_FieldOperation> FieldOperations { get; set; } = new BindingList<MJD_FieldOperation>();

        public List<MJD_Client> Clients = new List<MJD_Client>();

        public List<MJD_Boundary> Boundaries { get; set; }

        public BindingList<MJD_FieldBoundary> FieldBoundaries { get; set; } = new BindingList<MJD_FieldBoundary>();

        public MJD_Field(JDConnectionInfo connectionInfo, string orgID, MJD_Farm farm)
        {
            this.connectionInfo = connectionInfo;
            this.jdOrgID = orgID;
            this.farm = farm;
        }

        /// <summary>
        /// Returns true only if the result is non-null, reports no errors and has a Result.
        /// Otherwise it returns false without touching MapLayerSummaries, so earlier items remain.
        /// On success the list is cleared first, so a second call replaces the items rather than
        /// appending to them.
        /// </summary>
        public async Task<bool> RefreshMapLayerSummaries()
        {
            bool retval = false;

            JohnDeere_GetMapLayerSummaries_Result result = await connectionInfo.Server.JohnDeereGetMapLayerSummaries(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, this.jdOrgID, this.jdFieldID);
            if (result != null)
            {
                if (!result.Errors)
                {
                    if (result.Result != null)
                    {
                        // Refresh collections, this will include updating bindings to a MasterDataSet if it exists.
                        this.MapLayerSummaries.Clear();

                        foreach (ServerSync_JohnDeere_GetMapLayerSummaries_MapLayerSummary_Result_V1 mapLayerSummaryResult in result.Result.MapLayerSummaries)
                        {
                            // Summaries receive only the organization ID. Their own
                            // MapLayerSummaryID, copied below, is what
                            // MJD_MapLayerSummary.RefreshMapLayers later sends.
                            MJD_MapLayerSummary mapLayerSummary = new MJD_MapLayerSummary(connectionInfo, this.jdOrgID);
                            mapLayerSummary.MapLayerName = mapLayerSummaryResult.MapLayerName;
                            mapLayerSummary.MapLayerSummaryID = mapLayerSummaryResult.MapLayerSummaryID;
                            mapLayerSummary.MapLayerValue = mapLayerSummaryResult.MapLayerValue;
                            mapLayerSummary.Title = mapLayerSummaryResult.Title;
                            mapLayerSummary.SummaryText = mapLayerSummaryResult.SummaryText;

                            this.MapLayerSummaries.Add(mapLayerSummary);
                        }

                        retval = true;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Uses the same success rule as RefreshMapLayerSummaries. Each operation keeps the four
        /// strings and three dates returned, and it loads its measurement types later through its
        /// own refresh.
        /// </summary>
        public async Task<bool> RefreshFieldOperations()
        {
            bool retval = false;

            JohnDeere_GetFieldOperations_Result result = await connectionInfo.Server.JohnDeereGetFieldOperations(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, this.jdOrgID, this.jdFieldID);
            if (result != null)
            {
                if (!result.Errors)
                {
                    if (result.Result != null)
                    {
                        // Refresh collections, this will include updating bindings to a MasterDataSet if it exists.
                        this.FieldOperations.Clear();

                        foreach (ServerSync_JohnDeere_GetFieldOperations_FieldOperation_Result_V1 fieldOperationsResult in result.Result.FieldOperations)
                        {
                            MJD_FieldOperation fieldOperation = new MJD_FieldOperation(connectionInfo, jdOrgID);
                            fieldOperation.FieldOperationID = fieldOperationsResult.FieldOperationID;
                            fieldOperation.FieldOperationType = fieldOperationsResult.FieldOperationType;
                            fieldOperation.AdaptMachineType = fieldOperationsResult.AdaptMachineType;
                            fieldOperation.CropSeason = fieldOperationsResult.CropSeason;
                            fieldOperation.ModifiedTime = fieldOperationsResult.ModifiedTime;
                            fieldOperation.StartDate = fieldOperationsResult.StartDate;
                            fieldOperation.EndDate = fieldOperationsResult.EndDate;

                            this.FieldOperations.Add(fieldOperation);
                        }

                        retval = true;
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Uses the same success rule and replace-on-success behavior as the other refreshes. Each
        /// boundary gets its ID, name and WKT text, and that BoundaryID is what a later shapefile
        /// download sends.
        /// </summary>
        public async Task<bool> RefreshFieldBoundaries()
        {
            bool retval = false;

            JohnDeere_GetFieldBoundaries_Result result = await connectionInfo.Server.JohnDeereGetFieldBoundaries(connectionInfo.UserID, connectionInfo.PasswordHash, connectionInfo.CompanyID, this.jdOrgID, this.jdFieldID);
            if (result != null)
            {
                if (!result.Errors)
                {
                    if (result.Result != null)
                    {
                        // Refresh collections, this will include updating bindings to a MasterDataSet if it exists.
                        this.FieldBoundaries.Clear();

                        foreach (ServerSync_JohnDeere_GetFieldOperations_FieldBoundary_Result_V1 fieldBoundaryResult in result.Result.FieldBoundaries)
                        {
                            MJD_FieldBoundary fieldBoundary = new MJD_FieldBoundary(connectionInfo, jdOrgID);
                            fieldBoundary.BoundaryID = fieldBoundaryResult.BoundaryID;
                            fieldBoundary.BoundaryName = fieldBoundaryResult.BoundaryName;
                            fieldBoundary.BoundaryWKT = fieldBoundaryResult.BoundaryWKT;
 
                            this.FieldBoundaries.Add(fieldBoundary);
                        }

                        retval = true;
                    }
                }
            }

            return retval;
        }
    }
}
