/*
 * Records one disease seen in an observation, with its name, distribution, severity and creation
 * date.
 */
using System;

namespace RenraTec.Models
{
    public interface IDiseaseObservationDetail
    {
        DateTime DateCreated { get; set; }
        string DiseaseName { get; set; }
        Guid DiseaseObservationDetailID { get; set; }
        string Distribution { get; set; }
        string Severity { get; set; }
        Guid WeedObservationID { get; set; }

        /// <summary>
        /// Delete and Save return void, while Load and Reload return Boolean.
        /// </summary>
        void Delete();
        void Delete(Boolean AddRevision);
        Boolean Load(Guid DiseaseObservationDetailIDToLoad);
        Boolean Reload();

        Guid RowID();
        void Save();
    }
}
