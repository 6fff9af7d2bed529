/*
 * Counts the work orders of each of eight types for the current farm, at construction, for display
 * as notification badges.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelroVan
{
    public class NotificationLogic
    {

        /// <summary>
        /// Each field holds the count from the constructor. The fields are not refreshed later, so
        /// a new instance is needed to pick up database changes.
        /// </summary>
        public int fertilizerJobs;
        public int fieldWorkJobs;
        public int harvestJobs;
        public int seedJobs;
        public int soilTestJobs;
        public int sprayJobs;
        public int variableRateJobs;
        public int weedObservationJobs;

        #region Constructors

        /// <summary>
        /// Every type is queried with the same flag arguments against
        /// Global.navigationState.theFarm. A null result from selectWorkOrders is counted as zero.
        /// </summary>
        public NotificationLogic()
        {
            List<FieldWorkOrderDB> workOrders;
            FarmDB farmDB = Global.navigationState.theFarm;

            workOrders = FarmDB_Manager.selectWorkOrders(Global.navigationState.userDatabase, WorkOrderTypes.fertilizer, true, false, false, true, farmDB);
            fertilizerJobs = (workOrders != null) ? workOrders.Count : 0;

            workOrders = FarmDB_Manager.selectWorkOrders(Global.navigationState.userDatabase, WorkOrderTypes.fieldWork, true, false, false, true, farmDB);
            fieldWorkJobs = (workOrders != null) ? workOrders.Count : 0;

            workOrders = FarmDB_Manager.selectWorkOrders(Global.navigationState.userDatabase, WorkOrderTypes.harvest, true, false, false, true, farmDB);
            harvestJobs = (workOrders != null) ? workOrders.Count : 0;

            workOrders = FarmDB_Manager.selectWorkOrders(Global.navigationState.userDatabase, WorkOrderTypes.seed, true, false, false, true, farmDB);
            seedJobs = (workOrders != null) ? workOrders.Count : 0;

            workOrders = FarmDB_Manager.selectWorkOrders(Global.navigationState.userDatabase, WorkOrderTypes.soilTest, true, false, false, true, farmDB);
            soilTestJobs = (workOrders != null) ? workOrders.Count : 0;

            workOrders = FarmDB_Manager.selectWorkOrders(Global.navigationState.userDatabase, WorkOrderTypes.spray, true, false, false, true, farmDB);
            sprayJobs = (workOrders != null) ? workOrders.Count : 0;

            workOrders = FarmDB_Manager.selectWorkOrders(Global.navigationState.userDatabase, WorkOrderTypes.variableRate, true, false, false, true, farmDB);
            variableRateJobs = (workOrders != null) ? workOrders.Count : 0;

            workOrders = FarmDB_Manager.selectWorkOrders(Global.navigationState.userDatabase, WorkOrderTypes.weedObservation, true, false, false, true, farmDB);
            weedObservationJobs = (workOrders != null) ? workOrders.Count : 0;

        }

        #endregion

    }
}
