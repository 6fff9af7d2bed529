/*
 * Declares a template tank configuration with fixed Tank1Size to Tank5Size properties and one unit
 * string. Cart configurations hold their sizes in arrays instead.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirCartTemplateTankConfiguration
    {
        Guid AirCartTemplateID { get; set; }
        Guid AirCartTemplateTankConfigurationID { get; set; }
        string Description { get; set; }
        bool Obsolete { get; set; }
        double Tank1Size { get; set; }
        double Tank2Size { get; set; }
        double Tank3Size { get; set; }
        double Tank4Size { get; set; }
        double Tank5Size { get; set; }
        string TankSizeUnits { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}
