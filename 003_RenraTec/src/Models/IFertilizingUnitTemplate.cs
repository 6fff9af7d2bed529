using System;

namespace RenraTec.Models
{
    /// <summary>
    /// FertilizingUnitTemplate interface
    /// </summary>
    public interface IFertilizingUnitTemplate
    {
        /// <summary>
        /// Property FertilizingUnitTemplateID
        /// </summary>
        Guid FertilizingUnitTemplateID { get; set; }

        /// <summary>
        /// Property Manufacturer
        /// </summary>
        string Manufacturer { get; set; }

        /// <summary>
        /// Property MeterType
        /// </summary>
        string MeterType { get; set; }

        /// <summary>
        /// Property Model
        /// </summary>
        string Model { get; set; }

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
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();
    }

    /// <summary>
    /// FertilizingUnitTemplateFertilizerMeter interface
    /// </summary>
    public interface IFertilizingUnitTemplateFertilizerMeter
    {
        /// <summary>
        /// Property Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Property FertilizerMeterID
        /// </summary>
        Guid FertilizerMeterID { get; set; }

        /// <summary>
        /// Property FertilizingUnitTemplateFertilizerMeterID
        /// </summary>
        Guid FertilizingUnitTemplateFertilizerMeterID { get; set; }

        /// <summary>
        /// Property FertilizingUnitTemplateID
        /// </summary>
        Guid FertilizingUnitTemplateID { get; set; }

        /// <summary>
        /// Property Obsolete
        /// </summary>
        bool Obsolete { get; set; }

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
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();
    }

    /// <summary>
    /// FertilizingUnitTemplateMachineController interface
    /// </summary>
    public interface IFertilizingUnitTemplateMachineController
    {
        /// <summary>
        /// Property Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Property FertilizingUnitTemplateID
        /// </summary>
        Guid FertilizingUnitTemplateID { get; set; }

        /// <summary>
        /// Property FertilizingUnitTemplateMachineControllerID
        /// </summary>
        Guid FertilizingUnitTemplateMachineControllerID { get; set; }

        /// <summary>
        /// Property MachineControllerTypeID
        /// </summary>
        Guid MachineControllerTypeID { get; set; }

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
        /// RowID
        /// </summary>
        Guid RowID();

        /// <summary>
        /// Save method
        /// </summary>
        void Save();
    }
}
