/*
 * Declares an air drill record built from a template and linked to equipment. It holds width and
 * drill type as strings, plus a numeric row spacing with its unit.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IAirDrill
    {
        Guid AirDrillID { get; set; }
        Guid AirDrillTemplateID { get; set; }
        string AirDrillWidth { get; set; }
        string Description { get; set; }
        string DrillType { get; set; }
        Guid EquipmentID { get; set; }
        string Manufacturer { get; set; }
        string Model { get; set; }
        double RowSpacing { get; set; }
        string RowSpacingUnit { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();

        /// <summary>
        /// Unlike the air cart's controller list, this config list takes no includeObsolete flag.
        /// </summary>
        List<IAirDrillConfig> IAirDrillConfigs();
    }
}
