/*
 * Declares a controller entry on an air cart template, with a controller type, an Obsolete flag
 * and a SortOrder.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirCartTemplateMachineController
    {
        Guid AirCartTemplateID { get; set; }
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
