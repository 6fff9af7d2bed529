using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    /// <summary>
    /// FertilizingUnit interface
    /// </summary>
    public interface IFertilizingUnit
    {
        /// <summary>
        /// Property ApplicatorType
        /// </summary>
        string ApplicatorType { get; set; }

        /// <summary>
        /// Property ApplicatorWidth
        /// </summary>
        double ApplicatorWidth { get; set; }

        /// <summary>
        /// Property ApplicatorWidthUnit
        /// </summary>
        string ApplicatorWidthUnit { get; set; }

        /// <summary>
        /// Property EquipmentID
        /// </summary>
        Guid EquipmentID { get; set; }

        /// <summary>
        /// Property FertilizerOperation
        /// </summary>
        string FertilizerOperation { get; set; }

        /// <summary>
        /// Property FertilizingUnitID
        /// </summary>
        Guid FertilizingUnitID { get; set; }

        /// <summary>
        /// Property FertilizingUnitTemplateFertilizerMeterID
        /// </summary>
        Guid FertilizingUnitTemplateFertilizerMeterID { get; set; }

        /// <summary>
        /// Property FertilizingUnitTemplateID
        /// </summary>
        Guid FertilizingUnitTemplateID { get; set; }

        /// <summary>
        /// Property MachineControllerName
        /// </summary>
        string MachineControllerName { get; set; }

        /// <summary>
        /// Property MachineControllerTypeID
        /// </summary>
        Guid MachineControllerTypeID { get; set; }

        /// <summary>
        /// Property Manufacturer
        /// </summary>
        string Manufacturer { get; set; }

        /// <summary>
        /// Property MeterBrand
        /// </summary>
        string MeterBrand { get; set; }

        /// <summary>
        /// Property MeterModel
        /// </summary>
        string MeterModel { get; set; }

        /// <summary>
        /// Property MeterType
        /// </summary>
        string MeterType { get; set; }

        /// <summary>
        /// Property Model
        /// </summary>
        string Model { get; set; }

        /// <summary>
        /// Property SectionalControl
        /// </summary>
        bool SectionalControl { get; set; }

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
        /// Gets FertilizingUnitConfig
        /// </summary>
        /// <returns></returns>
        List<IFertilizingUnitConfig> IFertilizingUnitConfigs();
    }

    /// <summary>
    /// FertilizingUnitConfig interface
    /// </summary>
    public interface IFertilizingUnitConfig
    {
        /// <summary>
        /// Property Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Property FertilizingUnitConfigID
        /// </summary>
        Guid FertilizingUnitConfigID { get; set; }

        /// <summary>
        /// Property FertilizingUnitID
        /// </summary>
        Guid FertilizingUnitID { get; set; }

        /// <summary>
        /// Property Tank1BlendID
        /// </summary>
        Guid Tank1BlendID { get; set; }

        /// <summary>
        /// Property Tank1FertilizerID
        /// </summary>
        Guid Tank1FertilizerID { get; set; }

        /// <summary>
        /// Property Tank1Max
        /// </summary>
        string Tank1Max { get; set; }

        /// <summary>
        /// Property Tank1Min
        /// </summary>
        string Tank1Min { get; set; }

        /// <summary>
        /// Property Tank1Product
        /// </summary>
        string Tank1Product { get; set; }

        /// <summary>
        /// Property Tank1ProductPct
        /// </summary>
        double Tank1ProductPct { get; set; }

        /// <summary>
        /// Property Tank2BlendID
        /// </summary>
        Guid Tank2BlendID { get; set; }

        /// <summary>
        /// Property Tank2FertilizerID
        /// </summary>
        Guid Tank2FertilizerID { get; set; }

        /// <summary>
        /// Property Tank2Max
        /// </summary>
        string Tank2Max { get; set; }

        /// <summary>
        /// Property Tank2Min
        /// </summary>
        string Tank2Min { get; set; }

        /// <summary>
        /// Property Tank2Product
        /// </summary>
        string Tank2Product { get; set; }

        /// <summary>
        /// Property Tank2ProductPct
        /// </summary>
        double Tank2ProductPct { get; set; }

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
    }
}
