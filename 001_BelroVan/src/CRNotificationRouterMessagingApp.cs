/*
 * Wraps a MessagingApp in a weak reference with its ID, so the router can drop apps that have been
 * collected and skip duplicates.
 */
using System;

namespace BelroVan
{
    public class CRNotificationRouterMessagingApp
    {
        public WeakReference<MessagingApp> MessagingAppReference;
        public Guid MessagingAppID = Guid.Empty;

        public CRNotificationRouterMessagingApp(MessagingApp messagingApp)
        {
            MessagingAppID = messagingApp.MessagingAppID;
            MessagingAppReference = new WeakReference<MessagingApp>(messagingApp);
        }
    }
}
