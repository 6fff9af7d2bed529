/*
 * Passes each notification to every registered MessagingApp that is still alive, under one lock
 * that also guards registration. Apps are held only weakly; entries whose app has been collected
 * are found during ProcessMessage and removed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    public class CRNotificationRouterObject
    {
        public List<CRNotificationRouterMessagingApp> MessagingApps = new List<CRNotificationRouterMessagingApp>();
        // Private lock
        private readonly Object _lock = new Object();

        public CRNotificationRouterObject() { }

        public void ProcessMessage(CRNotificationMessage notificationMessage)
        {
            lock (_lock)
            {
                // Dead entries are gathered here and removed after the loop, since removing from
                // MessagingApps while enumerating it would throw.
                List<CRNotificationRouterMessagingApp> removeList = new List<CRNotificationRouterMessagingApp>();
                foreach (var mApp in MessagingApps)
                {
                    MessagingApp messagingApp = null;
                    if (mApp.MessagingAppReference.TryGetTarget(out messagingApp))
                    {
                        messagingApp.RouteMessage(notificationMessage);
                    }
                    else
                    {
                        removeList.Add(mApp);
                    }
                    messagingApp = null;
                }
                foreach (var remove in removeList)
                {
                    MessagingApps.Remove(remove);
                }
            }
        }

        public void RegisterMessagingApp(MessagingApp messagingApp)
        {
            lock (_lock)
            {
                // Registering an app whose ID is already listed does nothing, so calling Setup
                // twice still leaves one entry.
                if (!MessagingApps.Any(t => t.MessagingAppID == messagingApp.MessagingAppID))
                {
                    MessagingApps.Add(new CRNotificationRouterMessagingApp(messagingApp));
                }
            }
        }
    }
}
