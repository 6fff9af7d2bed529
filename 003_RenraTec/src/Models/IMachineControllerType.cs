/*
 * Describes a machine controller type: name, manufacturer, version and description, a polygons
 * string and a prescription template. It also has two flags about characters in names and in field
 * or crop text, and an obsolete flag. Delete and Save return bool.
 */
using System;

namespace RenraTec.Models
{
    public interface IMachineControllerType
    {
        string ControllerVersion { get; set; }
        string Description { get; set; }
        string MachineControllerName { get; set; }
        Guid MachineControllerTypeID { get; set; }
        string Manufacturer { get; set; }
        bool NoCharsInFieldOrCrop { get; set; }
        bool NoCharsInName { get; set; }
        bool Obsolete { get; set; }
        string Polygons { get; set; }
        string PrescriptionTemplate { get; set; }

        bool Delete();
        bool Delete(bool AddRevision);
        bool Load(Guid MachineControllerTypeIDToLoad);
        Guid RowID();
        bool Save();
    }
}
