using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// FieldOperation interface
    /// </summary>
    public interface IFieldOperation
    {
        #region Properties

        /// <summary>
        /// Property Acres
        /// </summary>
        double Acres { get; set; }

        /// <summary>
        /// Property CropPlanting
        /// </summary>
        ICropPlanting ICropPlanting { get; set; }

        /// <summary>
        /// Property CropPlantingID
        /// </summary>
        Guid CropPlantingID { get; set; }

        /// <summary>
        /// Property EndTimeStamp
        /// </summary>
        DateTime EndTimeStamp { get; set; }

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
        /// Property FieldOperationID
        /// </summary>
        Guid FieldOperationID { get; set; }

        /// <summary>
        /// Property FieldOperationSubType
        /// </summary>
        string FieldOperationSubType { get; set; }

        /// <summary>
        /// Property FieldRegionID
        /// </summary>
        Guid FieldRegionID { get; set; }

        /// <summary>
        /// Property FieldWorkOrder
        /// </summary>
        IFieldWorkOrder IFieldWorkOrder { get; set; }

        /// <summary>
        /// Property FieldWorkOrderID
        /// </summary>
        Guid FieldWorkOrderID { get; set; }

        /// <summary>
        /// Property Notes
        /// </summary>
        string Notes { get; set; }

        /// <summary>
        /// Property StartTimeStamp
        /// </summary>
        DateTime StartTimeStamp { get; set; }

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
        void Delete(bool AddRevision, Guid sourceScreen);

        /// <summary>
        /// Delete that records the calling screen, without choosing whether to add a revision.
        /// </summary>
        void Delete(Guid sourceScreen);

        /// <summary>
        /// Load method
        /// </summary>
        /// <returns></returns>
        bool Load(Guid FieldOperationIDToLoad);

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
        /// Gets FieldOperationProduct
        /// </summary>
        /// <returns></returns>
        List<IFieldOperationProduct> IFieldOperationProducts();

        #endregion
    }

    /// <summary>
    /// FieldOperationBlend interface
    /// </summary>
    public interface IFieldOperationBlend
    {
        #region Properties

        /// <summary>
        /// Property BlendID
        /// </summary>
        Guid BlendID { get; set; }

        /// <summary>
        /// Property FieldOperationBlendID
        /// </summary>
        Guid FieldOperationBlendID { get; set; }

        /// <summary>
        /// Property FieldOperationID
        /// </summary>
        Guid FieldOperationID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderBlendID
        /// </summary>
        Guid FieldWorkOrderBlendID { get; set; }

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
        bool Load(Guid FieldOperationBlendIDToLoad);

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
    /// FieldOperationFertilizer interface
    /// </summary>
    public interface IFieldOperationFertilizer
    {
        #region Properties

        /// <summary>
        /// Property FertilizerID
        /// </summary>
        Guid FertilizerID { get; set; }

        /// <summary>
        /// Property FieldOperationFertilizerID
        /// </summary>
        Guid FieldOperationFertilizerID { get; set; }

        /// <summary>
        /// Property FieldOperationID
        /// </summary>
        Guid FieldOperationID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderFertilizerID
        /// </summary>
        Guid FieldWorkOrderFertilizerID { get; set; }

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
        bool Load(Guid FieldOperationFertilizerIDToLoad);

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
    /// FieldOperationFieldWork interface
    /// </summary>
    public interface IFieldOperationFieldWork
    {
        #region Properties

        /// <summary>
        /// Property FieldOperationFieldWorkID
        /// </summary>
        Guid FieldOperationFieldWorkID { get; set; }

        /// <summary>
        /// Property FieldOperationID
        /// </summary>
        Guid FieldOperationID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderFieldWorkID
        /// </summary>
        Guid FieldWorkOrderFieldWorkID { get; set; }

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
        bool Load(Guid FieldOperationFieldWorkIDToLoad);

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
    /// FieldOperationProduct interface
    /// </summary>
    public interface IFieldOperationProduct
    {
        #region Properties

        /// <summary>
        /// Property FieldOperationID
        /// </summary>
        Guid FieldOperationID { get; set; }

        /// <summary>
        /// Property FieldOperationProductID
        /// </summary>
        Guid FieldOperationProductID { get; set; }

        /// <summary>
        /// Property FieldWorkOrderProduct
        /// </summary>
        IFieldWorkOrderProduct IFieldWorkOrderProduct { get; set; }

        /// <summary>
        /// Property FieldWorkOrderProductID
        /// </summary>
        Guid FieldWorkOrderProductID { get; set; }

        /// <summary>
        /// Property Herbicide
        /// </summary>
        IHerbicide IHerbicide { get; set; }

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
        bool Load(Guid FieldOperationProductIDToLoad);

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
    /// FieldOperationSeedRate interface
    /// </summary>
    public interface IFieldOperationSeedRate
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
        /// Property FieldOperationID
        /// </summary>
        Guid FieldOperationID { get; set; }

        /// <summary>
        /// Property FieldOperationSeedRateID
        /// </summary>
        Guid FieldOperationSeedRateID { get; set; }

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
        bool Load(Guid FieldOperationSeedRateIDToLoad);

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
