/*
 * Links a client device to a farm, recording whether edits are allowed and whether the link has
 * been initialized, with load, save and delete.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmSubscriber
    {
        bool AllowEdits { get; set; }
        Guid ClientDeviceID { get; set; }
        Guid FarmID { get; set; }
        Guid FarmSubscriberID { get; set; }
        bool Initialized { get; set; }

        void Delete();

        void Delete(Boolean AddRevision);

        bool Load(Guid FarmSubscriberIDToLoad);
        Guid RowID();
        void Save();
    }
}
