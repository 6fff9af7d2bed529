/*
 * Declares an air drill template. It lists drill widths and row spacings as strings with their
 * units, and an Obsolete flag.
 */
using System;
using System.Collections.Generic;

namespace RenraTec.Models
{
    public interface IAirDrillTemplate
    {
        Guid AirDrillTemplateID { get; set; }
        string DrillType { get; set; }
        string DrillWidths { get; set; }
        string DrillWidthUnit { get; set; }
        string Manufacturer { get; set; }
        string Model { get; set; }
        bool Obsolete { get; set; }
        /// <summary>
        /// Packer types appear three ways: a get-only string, a settable JSON string and a settable
        /// list. Nothing here states how they stay in agreement.
        /// </summary>
        string PackerTypes { get; }
        string PackerTypesJSON { get; set; }
        List<string> PackerTypesList { get; set; }
        string RowSpacings { get; set; }
        string RowSpacingUnit { get; set; }

        void Delete();

        void Delete(bool AddRevision);

        Guid RowID();

        void Save();
    }
}
