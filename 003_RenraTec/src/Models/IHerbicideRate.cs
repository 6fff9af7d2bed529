/*
 * Holds one application rate of a herbicide, linked by HerbicideID, with a numeric rate, a unit
 * string, a formulation and a description.
 */
using System;
namespace RenraTec.Models
{
    public interface IHerbicideRate
    {
        string Description { get; set; }
        string Formulation { get; set; }
        Guid HerbicideID { get; set; }
        Guid HerbicideRateID { get; set; }
        string HerbicideRateUnit { get; set; }
        double Rate { get; set; }

        void Delete();
        void Delete(bool AddRevision);
        bool Load(Guid HerbicideRateIDToLoad);
        Guid RowID();
        void Save();
    }
}
