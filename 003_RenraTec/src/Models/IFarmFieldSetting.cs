/*
 * Holds per-farm settings for one field, an Active flag and whether water maps are generated
 * automatically, with bool-returning load, reload, save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmFieldSetting
    {
        Boolean Active { get; set; }
        Boolean AutoGenerateWaterMaps { get; set; }
        Guid FarmFieldSettingID { get; set; }
        Guid FarmID { get; set; }
        Guid FieldID { get; set; }

        bool Delete();
        bool Delete(Boolean AddRevision);
        bool Load(Guid FarmFieldSettingIDToLoad);
        bool Reload();
        Guid RowID();
        bool Save();
    }
}
