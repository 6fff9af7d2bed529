/*
 * Raises change notifications for conversations and for their posts, shares, tags and users. Each
 * method builds a fresh event-args object from its parameters and the change verb. It then passes
 * that object, this source and a fixed event-name string to WeakEventManager.HandleEvent. The name
 * string is the only thing that tells the five kinds apart at that call. No state is kept between
 * calls.
 */
using System;

namespace BelroVan {
	public class CREventSource {
		public void ConversationPost_Changed(Guid ConversationPostID, Guid ConversationID, CREventTypeVerb crEventTypeVerb) {
			ConversationPost_EventArgs e = new ConversationPost_EventArgs();
			e.ConversationPostID = ConversationPostID;
			e.ConversationID = ConversationID;
			e.EventTypeVerb = crEventTypeVerb;
			// Each method passes its own name literal, so editing one of these strings changes the
			// name under which that kind of change is raised.
			WeakEventManager.HandleEvent(this, e, "ConversationPost_Event");
		}
		/// <summary>
		/// Deleted travels alongside the verb, so a share, tag or user event carries both the kind
		/// of change and a separate removal flag.
		/// </summary>
		public void ConversationShare_Changed(Guid CompanyID, Guid ConversationID, bool deleted, CREventTypeVerb crEventTypeVerb) {
			ConversationShare_EventArgs e = new ConversationShare_EventArgs();
			e.CompanyID = CompanyID;
			e.ConversationID = ConversationID;
			e.EventTypeVerb = crEventTypeVerb;
			e.Deleted = deleted;

			WeakEventManager.HandleEvent(this, e, "ConversationShare_Event");
		}

		public void ConversationTag_Changed(Guid RowID, Guid ConversationID, bool deleted, CREventTypeVerb crEventTypeVerb) {
			ConversationTag_EventArgs e = new ConversationTag_EventArgs();
			e.RowID = RowID;
			e.ConversationID = ConversationID;
			e.EventTypeVerb = crEventTypeVerb;
			e.Deleted = deleted;
			WeakEventManager.HandleEvent(this, e, "ConversationTag_Event");
		}

		public void ConversationUser_Changed(Guid contactID, Guid ConversationID, bool deleted, CREventTypeVerb crEventTypeVerb) {
			ConversationUser_EventArgs e = new ConversationUser_EventArgs();
			e.ContactID = contactID;
			e.ConversationID = ConversationID;
			e.EventTypeVerb = crEventTypeVerb;
			e.Deleted = deleted;
			WeakEventManager.HandleEvent(this, e, "ConversationUser_Event");
		}

		/// <summary>
		/// Unlike the other methods there is no Deleted flag here; the description text is carried
		/// instead.
		/// </summary>
		public void Conversation_Changed(Guid ConversationID, string Description, CREventTypeVerb crEventTypeVerb) {
			Conversation_EventArgs e = new Conversation_EventArgs();
			e.ConversationID = ConversationID;
			e.Description = Description;
			e.EventTypeVerb = crEventTypeVerb;
			WeakEventManager.HandleEvent(this, e, "Conversation_Event");
		}
	}
}
