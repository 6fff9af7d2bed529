/*
 * Declares an air cart record linked to a template, equipment and a machine controller type. It
 * has a file prefix and two child lists.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IAirCart
    {
        Guid AirCartID { get; set; }
        Guid AirCartTemplateID { get; set; }
        string Description { get; set; }
        Guid EquipmentID { get; set; }
        string FilePrefix { get; set; }
        Guid MachineControllerTypeID { get; set; }
        string Manufacturer { get; set; }
        string Model { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();

        /// <summary>
        /// The includeObsolete flag chooses whether obsolete controllers are returned; the tank
        /// configuration list takes no such flag.
        /// </summary>
        List<IAirCartMachineController> IAirCartMachineControllers(bool includeObsolete);

        List<IAirCartTankConfiguration> IAirCartTankConfigurations();
    }
}
