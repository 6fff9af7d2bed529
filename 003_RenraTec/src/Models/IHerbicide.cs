/*
 * Describes a herbicide product: name, manufacturer, country and product type, plus usage details
 * such as rain-fast hours, tank mixes, water volumes and recropping restrictions, all held as
 * strings.
 */
using System;
namespace RenraTec.Models
{
    public interface IHerbicide
    {
        bool Additive { get; set; }
        string Country { get; set; }
        bool DoNotFreeze { get; set; }
        /// <summary>
        /// This group is plain text here, while IHerbicideGroup keys its rows by Guid.
        /// </summary>
        string HerbicideGroup { get; set; }
        Guid HerbicideID { get; set; }
        string HoursRainFast { get; set; }
        string Manufacturer { get; set; }
        string Name { get; set; }
        bool Obsolete { get; set; }
        string ProductType { get; set; }
        string RecroppingRestrictions { get; set; }
        string Surfactant { get; set; }
        string TankMixes { get; set; }
        string WaterVolumes { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        Guid RowID();
        void Save();
    }
}
