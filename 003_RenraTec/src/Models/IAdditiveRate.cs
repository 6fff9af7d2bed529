/*
 * Declares a stored additive rate, linked by AdditiveID, with a numeric Rate, a unit and
 * formulation text. Load returns a bool, while Save and Delete return nothing.
 */
using System;

namespace RenraTec.Models
{
    public interface IAdditiveRate
    {
        Guid AdditiveID { get; set; }
        Guid AdditiveRateID { get; set; }
        string Description { get; set; }
        string Formulation { get; set; }
        string HerbicideRateUnit { get; set; }
        double Rate { get; set; }

        void Delete();
        void Delete(bool AddRevision);

        bool Load(Guid AdditiveRateIDToLoad);
        Guid RowID();

        void Save();
    }
}
