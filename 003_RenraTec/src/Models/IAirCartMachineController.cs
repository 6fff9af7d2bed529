/*
 * Declares a controller entry on an air cart, linked both to the cart and to a template
 * controller. It carries an Obsolete flag and a SortOrder.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirCartMachineController
    {
        Guid AirCartID { get; set; }
        Guid AirCartMachineControllerID { get; set; }
        Guid AirCartTemplateMachineControllerID { get; set; }
        string Description { get; set; }
        Guid MachineControllerTypeID { get; set; }
        bool Obsolete { get; set; }
        long SortOrder { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}
