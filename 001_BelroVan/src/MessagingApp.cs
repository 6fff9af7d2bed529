/*
 * Receives routed notifications and asks each live registered MessagingClient to fetch updates for
 * the conversation named in the message. Setup registers the app with the shared router, which
 * holds it only weakly, so the app must be kept alive elsewhere to keep receiving messages.
 * Clients are also held weakly; dead ones are pruned during routing, and one lock guards both
 * routing and client registration.
 */
using RenraTec.Models.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelroVan
{
    public class MessagingApp : IMessagingApp
    {
        public Guid MessagingAppID { get; private set; }

        public List<CRMessagingMessagingClient> MessagingClients = new List<CRMessagingMessagingClient>();

        // Private lock
        private readonly Object _lock = new Object();

        public MessagingApp()
        {
            MessagingAppID = Guid.NewGuid();
        }

        public void NotifyApp()
        {

        }

        public void Setup()
        {
            CRNotificationRouter.Router.RegisterMessagingApp(this);
        }

        public void RouteMessage(CRNotificationMessage notificationMessage)
        {
            lock (_lock)
            {
                try
                {
                    // A message carrying the empty-Guid string does nothing; a malformed ID throws
                    // in new Guid, and the catch below swallows it.
                    if (notificationMessage.ConversationID != Guid.Empty.ToString())
                    {
                        Guid conversationID = new Guid(notificationMessage.ConversationID);
                        if (conversationID != Guid.Empty)
                        {
                            // Dead clients are removed after the loop, since the list cannot
                            // change while it is enumerated; an exception from any client ends the
                            // loop before this pruning.
                            List<CRMessagingMessagingClient> removeList = new List<CRMessagingMessagingClient>();
                            foreach (var mClient in MessagingClients)
                            {
                                MessagingClient messagingClient = null;
                                if (mClient.MessagingClientReference.TryGetTarget(out messagingClient))
                                {
                                    messagingClient.GetUpdatesForConversation(conversationID);
                                }
                                else
                                {
                                    removeList.Add(mClient);
                                }
                                messagingClient = null;
                            }
                            foreach (var remove in removeList)
                            {
                                MessagingClients.Remove(remove);
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }


        public void RegisterMessagingClient(MessagingClient messagingClient)
        {
            lock (_lock)
            {
                // Duplicate IDs are ignored, so a client is registered at most once.
                if (!MessagingClients.Any(t => t.MessagingClientID == messagingClient.MessagingClientID))
                {
                    MessagingClients.Add(new CRMessagingMessagingClient(messagingClient));
                }
            }
        }
    }
}
