/*
 * Holds a MessagingClient by weak reference, together with its ID, so MessagingApp can list
 * clients and skip duplicates without keeping them alive.
 */
using RenraTec.Models.Messaging;
using System;

namespace BelroVan
{
    public class CRMessagingMessagingClient
    {
        public WeakReference<MessagingClient> MessagingClientReference;
        public Guid MessagingClientID = Guid.Empty;

        public CRMessagingMessagingClient(MessagingClient messagingClient)
        {
            MessagingClientID = messagingClient.MessagingClientID;
            MessagingClientReference = new WeakReference<MessagingClient>(messagingClient);
        }
    }
}
