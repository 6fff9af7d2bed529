using System;

namespace BelroVan
{
    /// <summary>
    /// Specialized header for messaging
    /// </summary>
    public class CRHeader_Messaging : CRHeader
    {
        /// <summary>
        /// Weak reference, so the header model does not extend the lifetime of the view that
        /// implements it.
        /// </summary>
        private WeakReference<CRHeader_Messaging_Implementation> HeaderImplementation;

        /// <summary>
        /// Line 1 text
        /// </summary>
        /// <returns></returns>
        public string Line1 { get; set; } = "";

        /// <summary>
        /// Line 2 text
        /// </summary>
        /// <returns></returns>
        public string Line2 { get; set; } = "";

        public CRHeader_Messaging() :base()
        {
        }

        /// <summary>
        /// Called when the user requests to edit the cell
        /// </summary>
        public event CRHeader_Messaging_Edit_Event onEdit;
        private void RaiseEditEvent()
        {
            onEdit?.Invoke();
        }

        /// <summary>
        /// The user has requested to edit the header
        /// </summary>
        public void Edit()
        {
            RaiseEditEvent();
        }

        /// <summary>
        /// Does nothing when nothing is registered or the target has been collected.
        /// </summary>
        public void Refresh()
        {
            CRHeader_Messaging_Implementation implemenation;
            if (HeaderImplementation != null && HeaderImplementation.TryGetTarget(out implemenation))
            {
                implemenation.Refresh();
            }
        }

        /// <summary>
        /// Each call replaces any previous registration.
        /// </summary>
        public void RegisterImplementation(CRHeader_Messaging_Implementation implementation)
        {
            HeaderImplementation = new WeakReference<CRHeader_Messaging_Implementation>(implementation);
        }

    }

}
