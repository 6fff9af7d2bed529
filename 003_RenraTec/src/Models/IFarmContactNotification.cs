/*
 * Records a notification for a farm contact, with type, priority, date, description and a Viewed
 * flag, plus Guids for the editing contact and RefRowID; load returns bool, while save and delete
 * return void.
 */
using System;

namespace RenraTec.Models
{
    public interface IFarmContactNotification
    {
        string Description { get; set; }
        Guid EditedByFarmContactID { get; set; }
        Guid FarmContactID { get; set; }
        Guid FarmContactNotificationID { get; set; }
        DateTime NotificationDate { get; set; }
        string NotificationPriority { get; set; }
        string NotificationType { get; set; }
        Guid RefRowID { get; set; }
        Boolean Viewed { get; set; }

        void Delete();
        void Delete(Boolean AddRevision);
        bool Load(Guid FarmContactNotificationIDToLoad);
        Guid RowID();
        void Save();
    }
}
