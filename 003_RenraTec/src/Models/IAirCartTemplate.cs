/*
 * Declares an air cart template with manufacturer, model, controller type and an Obsolete flag.
 * Reload takes no ID.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirCartTemplate
    {
        Guid AirCartTemplateID { get; set; }
        string Description { get; set; }
        Guid MachineControllerTypeID { get; set; }
        string Manufacturer { get; set; }
        string Model { get; set; }
        bool Obsolete { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        bool Reload();

        Guid RowID();

        void Save();
    }
}
