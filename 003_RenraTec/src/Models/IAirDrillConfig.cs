/*
 * Declares one configuration of an air drill: opener type and width with unit, fertilizer
 * placement, and packer.
 */
using System;

namespace RenraTec.Models
{
    public interface IAirDrillConfig
    {
        Guid AirDrillConfigID { get; set; }
        Guid AirDrillID { get; set; }
        string Description { get; set; }
        string FertPlacement { get; set; }
        string OpenerType { get; set; }
        double OpenerWidth { get; set; }
        string OpenerWidthUnit { get; set; }
        string Packer { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}
