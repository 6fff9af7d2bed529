/*
 * Declares a tank setup for an air cart and one of its controllers, linked to a template
 * configuration.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirCartTankConfiguration
    {
        Guid AirCartID { get; set; }
        Guid AirCartMachineControllerID { get; set; }
        Guid AirCartTankConfigurationID { get; set; }
        Guid AirCartTemplateTankConfigurationID { get; set; }
        string ConfigurationType { get; set; }
        string Description { get; set; }
        /// <summary>
        /// These arrays are get-only, so the array itself cannot be replaced through the interface,
        /// but its elements can still be written.
        /// </summary>
        string[] TankFertPlacements { get; }
        string[] TankOperations { get; }
        double[] TankPcts { get; }
        string[] TankProducts { get; }
        double[] TankRates { get; }
        double[] TankSizes { get; }
        string TankSizeUnits { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}
