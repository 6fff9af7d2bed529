/*
 * Base event data whose change verb defaults to Unknown and whose source screen defaults to
 * Guid.Empty.
 */
using System;

namespace BelroVan {
	public class CR_EventArgs : EventArgs {
		public CREventTypeVerb EventTypeVerb = CREventTypeVerb.Unknown;
		public Guid SourceScreen = Guid.Empty;
	}
}
