using System;
using System.Collections.Generic;
using System.Data;

namespace RenraTec.Models
{
    /// <summary>
    /// Planned work on a field or field region, such as a spray, fertilizer or seed job. Each
    /// Is*WorkOrder flag marks one kind, and the flags are independent bools, so several may be set
    /// at once. Approved, cancelled and completed states are also separate bools. Open is read-only
    /// and derived by the implementation.
    /// </summary>
    public interface IFieldWorkOrder
    {
        #region Properties

        /// <summary>
        /// Property Acres
        /// </summary>
        double Acres { get; set; }

        /// <summary>
        /// Property ApprovedByConsultant
        /// </summary>
        bool ApprovedByConsultant { get; set; }

        /// <summary>
        /// Property ApprovedByFarmer
        /// </summary>
        bool ApprovedByFarmer { get; set; }

        /// <summary>
        /// Property CancelledByConsultant
        /// </summary>
        bool CancelledByConsultant { get; set; }

        /// <summary>
        /// Property CancelledByFarmer
        /// </summary>
        bool CancelledByFarmer { get; set; }

        /// <summary>
        /// Property CompanyID
        /// </summary>
        Guid CompanyID { get; set; }

        /// <summary>
        /// Property Completed
        /// </summary>
        bool Completed { get; set; }

        /// <summary>
        /// Property CompletedWithChanges
        /// </summary>
        bool CompletedWithChanges { get; set; }

        /// <summary>
        /// Property CropPlanting
        /// </summary>
        ICropPlanting ICropPlanting { get; set; }

        /// <summary>
        /// Property CropPlantingID
        /// </summary>
        Guid CropPlantingID { get; set; }

        /// <summary>
        /// Property Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Property FarmContact
        /// </summary>
        IFarmContact IFarmContact { get; set; }

        /// <summary>
        /// Property FarmContactID
        /// </summary>
        Guid FarmContactID { get; set; }

        /// <summary>
        /// Property FieldID
        /// </summary>
        Guid FieldID { get; set; }

        /// <summary>
        /// Property FieldRegionID
        /// </summary>
        Guid FieldRegionID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderPriority
        /// </summary>
        IFieldWorkOrderPriority IFieldWorkOrderPriority { get; }

        /// <summary>
        /// Property IsFertilizerWorkOrder
        /// </summary>
        bool IsFertilizerWorkOrder { get; set; }

        /// <summary>
        /// Property IsFieldWorkWorkOrder
        /// </summary>
        bool IsFieldWorkWorkOrder { get; set; }

        /// <summary>
        /// Property IsGroundTruthWorkOrder
        /// </summary>
        bool IsGroundTruthWorkOrder { get; set; }

        /// <summary>
        /// Property IsHarvestWorkOrder
        /// </summary>
        bool IsHarvestWorkOrder { get; set; }

        /// <summary>
        /// Property IsMappingWorkOrder
        /// </summary>
        bool IsMappingWorkOrder { get; set; }

        /// <summary>
        /// Property IsReportingWorkOrder
        /// </summary>
        bool IsReportingWorkOrder { get; set; }

        /// <summary>
        /// Property IsSeedWorkOrder
        /// </summary>
        bool IsSeedWorkOrder { get; set; }

        /// <summary>
        /// Property IsSoilTestWorkOrder
        /// </summary>
        bool IsSoilTestWorkOrder { get; set; }

        /// <summary>
        /// Property IsSprayWorkOrder
        /// </summary>
        bool IsSprayWorkOrder { get; set; }

        /// <summary>
        /// Property IsWelsaRexWorkOrder
        /// </summary>
        bool IsWelsaRexWorkOrder { get; set; }

        /// <summary>
        /// Property IsVariableRateWorkOrder
        /// </summary>
        bool IsVariableRateWorkOrder { get; set; }

        /// <summary>
        /// Property IsWeedObservationWorkOrder
        /// </summary>
        bool IsWeedObservationWorkOrder { get; set; }

        /// <summary>
        /// Property Notes
        /// </summary>
        string Notes { get; set; }

        /// <summary>
        /// Property Open
        /// </summary>
        bool Open { get; }

        /// <summary>
        /// Property PriorityString
        /// </summary>
        string PriorityString { get; set; }

        /// <summary>
        /// Property Season
        /// </summary>
        string Season { get; set; }

        /// <summary>
        /// Property Window
        /// </summary>
        string Window { get; set; }

        /// <summary>
        /// Property WindowEnd
        /// </summary>
        DateTime WindowEnd { get; set; }

        /// <summary>
        /// Property WindowStart
        /// </summary>
        DateTime WindowStart { get; set; }

        /// <summary>
        /// Property WindowText
        /// </summary>
        string WindowText { get; }

        /// <summary>
        /// Property WorkOrderDate
        /// </summary>
        DateTime WorkOrderDate { get; set; }

        /// <summary>
        /// Property WorkOrderDateLocal
        /// </summary>
        DateTime WorkOrderDateLocal { get; }

        /// <summary>
        /// Property WorkOrderSubType
        /// </summary>
        string WorkOrderSubType { get; set; }

        /// <summary>
        /// Property WorkOrderSubTypeID1
        /// </summary>
        Guid WorkOrderSubTypeID1 { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        void Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision, Guid SourceScreen);

        /// <summary>
        /// Delete that records the calling screen, without choosing whether to add a revision.
        /// </summary>
        void Delete(Guid sourceScreen);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldWorkOrderIDToLoad);

        /// <summary>
        /// Load from DataRow
        /// </summary>
        /// <returns></returns>
        bool LoadFromDataRow(DataRow dr1);

        /// <summary>
        /// Reload method
        /// </summary>
        /// <returns></returns>
        bool Reload();

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();

        /// <summary>
        /// Save that records the screen the change came from, alongside the plain Save.
        /// </summary>
        void Save(Guid sourceScreen);

        /// <summary>
        /// Returns the changes string list with each element being of the format [ChangeType]{Entry}Changes
        /// Where Entry will may be FieldName, Acres, SpecRate, Herbicide, Fertilizer, Window
        /// and ChangeType will be either {Added} or {Deleted}
        /// If there are no changes an empty list is returned
        /// </summary>
        List<string> IGetChangesList();

        /// <summary>
        /// Gets FieldOperation
        /// </summary>
        /// <returns></returns>
        List<IFieldOperation> IFieldOperations();

        /// <summary>
        /// Gets FieldWorkOrderProduct
        /// </summary>
        /// <returns></returns>
        List<IFieldWorkOrderProduct> IFieldWorkOrderProducts();

        /// <summary>
        /// Gets FieldWorkOrderFertilizer
        /// </summary>
        /// <returns></returns>
        List<IFieldWorkOrderFertilizer> IFieldWorkOrderFertilizers();

        /// <summary>
        /// Gets FieldWorkOrderFieldWork
        /// </summary>
        /// <returns></returns>
        List<IFieldWorkOrderFieldWork> IFieldWorkOrderFieldWork();

        #endregion
    }


    /// <summary>
    /// A fertilizer blend planned on a work order, ordered by SortOrder. TotalQuantityOfProduct is
    /// stored, not computed here.
    /// </summary>
    public interface IFieldWorkOrderBlend
    {
        #region Properties

        /// <summary>
        /// Property BlendID
        /// </summary>
        Guid BlendID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderBlendID
        /// </summary>
        Guid FieldWorkOrderBlendID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property Rate
        /// </summary>
        double Rate { get; set; }

        /// <summary>
        /// Property RateUnit
        /// </summary>
        string RateUnit { get; set; }

        /// <summary>
        /// Property SortOrder
        /// </summary>
        long SortOrder { get; set; }

        /// <summary>
        /// Property TotalQuantityOfProduct
        /// </summary>
        double TotalQuantityOfProduct { get; set; }

        /// <summary>
        /// Property TotalQuantityUnit
        /// </summary>
        string TotalQuantityUnit { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        void Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldWorkOrderBlendIDToLoad);

        /// <summary>
        /// Reload method
        /// </summary>
        /// <returns></returns>
        bool Reload();

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();

        #endregion
    }

    /// <summary>
    /// FieldWorkOrderFarmEquipment interface
    /// </summary>
    public interface IFieldWorkOrderFarmEquipment
    {
        #region Properties

        /// <summary>
        /// Property FarmEquipmentID
        /// </summary>
        Guid FarmEquipmentID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderFarmEquipmentID
        /// </summary>
        Guid FieldWorkOrderFarmEquipmentID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property Notes
        /// </summary>
        string Notes { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        bool Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        bool Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldWorkOrderFarmEquipmentIDToLoad);

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        bool Save();

        #endregion
    }

    /// <summary>
    /// FieldWorkOrderFertilizer interface
    /// </summary>
    public interface IFieldWorkOrderFertilizer
    {
        #region Properties

        /// <summary>
        /// Property FertilizerID
        /// </summary>
        Guid FertilizerID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderFertilizerID
        /// </summary>
        Guid FieldWorkOrderFertilizerID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property Rate
        /// </summary>
        double Rate { get; set; }

        /// <summary>
        /// Property RateUnit
        /// </summary>
        string RateUnit { get; set; }

        /// <summary>
        /// Property SortOrder
        /// </summary>
        long SortOrder { get; set; }

        /// <summary>
        /// Property TotalQuantityOfProduct
        /// </summary>
        double TotalQuantityOfProduct { get; set; }

        /// <summary>
        /// Property TotalQuantityUnit
        /// </summary>
        string TotalQuantityUnit { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        void Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldWorkOrderFertilizerIDToLoad);

        /// <summary>
        /// Reload method
        /// </summary>
        /// <returns></returns>
        bool Reload();

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();

        #endregion
    }

    /// <summary>
    /// FieldWorkOrderFieldWork interface
    /// </summary>
    public interface IFieldWorkOrderFieldWork
    {
        #region Properties

        /// <summary>
        /// Property Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Property FieldWorkOrderFieldWorkID
        /// </summary>
        Guid FieldWorkOrderFieldWorkID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property FieldWorkType
        /// </summary>
        string FieldWorkType { get; set; }

        /// <summary>
        /// Property Notes
        /// </summary>
        string Notes { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        void Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldWorkOrderFieldWorkIDToLoad);

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();

        #endregion
    }

    /// <summary>
    /// FieldWorkOrderPriority interface
    /// </summary>
    public interface IFieldWorkOrderPriority
    {
        #region Properties

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property Priority
        /// </summary>
        int Priority { get; set; }

        /// <summary>
        /// Property PriorityDescription
        /// </summary>
        string PriorityDescription { get; set; }

        /// <summary>
        /// Property PriorityString
        /// </summary>
        string PriorityString { get; set; }

        /// <summary>
        /// Property SortOrder
        /// </summary>
        long SortOrder { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        void Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldWorkOrderIDToLoad);

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();

        #endregion
    }

    /// <summary>
    /// FieldWorkOrderProduct interface
    /// </summary>
    public interface IFieldWorkOrderProduct
    {
        #region Properties

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderProductID
        /// </summary>
        Guid FieldWorkOrderProductID { get; set; }

        /// <summary>
        /// Property HerbicideGroup
        /// </summary>
        string HerbicideGroup { get; set; }

        /// <summary>
        /// Property HerbicideID
        /// </summary>
        Guid HerbicideID { get; set; }

        /// <summary>
        /// Property HerbicideName
        /// </summary>
        string HerbicideName { get; set; }

        /// <summary>
        /// Property HoursRainFast
        /// </summary>
        string HoursRainFast { get; set; }

        /// <summary>
        /// Property Notes
        /// </summary>
        string Notes { get; set; }

        /// <summary>
        /// Property Rate
        /// </summary>
        string Rate { get; set; }

        /// <summary>
        /// Property RateType
        /// </summary>
        string RateType { get; set; }

        /// <summary>
        /// Property SortOrder
        /// </summary>
        long SortOrder { get; set; }

        /// <summary>
        /// Property TotalQuantityOfProduct
        /// </summary>
        double TotalQuantityOfProduct { get; set; }

        /// <summary>
        /// Property TotalQuantityUnit
        /// </summary>
        string TotalQuantityUnit { get; set; }

        #endregion

        /// <summary>
        /// Recomputes TotalQuantityOfProduct and TotalQuantityUnit from Rate and the given acres.
        /// Rate is a string, so the rate must be parseable for a total to result. Call this again
        /// after Acres changes, or the stored totals go stale.
        /// </summary>
        void CalculateTotals(double acres);

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        void Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldWorkOrderProductIDToLoad);

        /// <summary>
        /// Reload method
        /// </summary>
        /// <returns></returns>
        bool Reload();

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();

        #endregion
    }

    /// <summary>
    /// FieldWorkOrderRole interface
    /// </summary>
    public interface IFieldWorkOrderRole
    {
        #region Properties

        /// <summary>
        /// Property FieldWorkOrderRoleID
        /// </summary>
        Guid FieldWorkOrderRoleID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property FarmContactID
        /// </summary>
        Guid FarmContactID { get; set; }

        /// <summary>
        /// Property Role
        /// </summary>
        string Role { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        void Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldWorkOrderIDToLoad);

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();

        #endregion
    }

    /// <summary>
    /// FieldWorkOrderSeedRate interface
    /// </summary>
    public interface IFieldWorkOrderSeedRate
    {
        #region Properties

        /// <summary>
        /// Property CropAndVarietyString
        /// </summary>
        string CropAndVarietyString { get; }

        /// <summary>
        /// Property CropPlantingVarietyID
        /// </summary>
        Guid CropPlantingVarietyID { get; set; }

        /// <summary>
        /// Property CropVarietyID
        /// </summary>
        Guid CropVarietyID { get; set; }

        /// <summary>
        /// Property CropVarietyName
        /// </summary>
        string CropVarietyName { get; set; }

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderSeedRateID
        /// </summary>
        Guid FieldWorkOrderSeedRateID { get; set; }

        /// <summary>
        /// Property Rate
        /// </summary>
        double Rate { get; set; }

        /// <summary>
        /// Property RateUnit
        /// </summary>
        string RateUnit { get; set; }

        /// <summary>
        /// Property TotalRequired
        /// </summary>
        double TotalRequired { get; set; }

        /// <summary>
        /// Property TotalRequiredUnit
        /// </summary>
        string TotalRequiredUnit { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Delete method
        /// </summary>
        /// <returns></returns>
        void Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        void Delete(bool AddRevision);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldWorkOrderSeedRateIDToLoad);

        /// <summary>
        /// Reload method
        /// </summary>
        /// <returns></returns>
        bool Reload();

        /// <summary>
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();

        #endregion
    }
}
