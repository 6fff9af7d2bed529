using System;
using System.Collections.Generic;

namespace BelroVan
{
    /// <summary>
    /// Specialized footer for messaging
    /// </summary>
    public class CRFooter_Messaging : CRFooter
    {
        /// <summary>
        /// Held weakly so that this model does not keep the platform view alive. Once that view is
        /// collected, Refresh quietly does nothing.
        /// </summary>
        private WeakReference<CRFooter_Messaging_Implementation> FooterImplementation;

        /// <summary>
        /// Bool - is currently editing a tag
        /// </summary>
        /// <returns></returns>
        public bool EditingCell { get; set; }

        /// <summary>
        /// List of autocomplete items
        /// </summary>
        public List<string> AutoCompleteItems { get; set; } = new List<string>();

        /// <summary>
        /// Message text
        /// </summary>
        public string Text { get; set; } = "";

        /// <summary>
        /// Word currently being edited
        /// </summary>
        public string EditingCellWord { get; set;} = "";

        public CRFooter_Messaging() :base()
        {
        }

        /// <summary>
        /// Called when the list of autocomplete items changes
        /// </summary>
        public event CRCell_AutoCompleteItemsChanged_Event onAutoCompleteItemsChanged;
        private void RaiseAutoCompleteItemsChangedEvent()
        {
            // The null-conditional call skips raising when there are no subscribers.
            onAutoCompleteItemsChanged?.Invoke(AutoCompleteItems);
        }

        /// <summary>
        /// Replaces the list reference rather than copying it, so later changes the caller makes to
        /// its list are visible here without an event. Passing null is stored and passed to
        /// handlers as given.
        /// </summary>
        public void SetAutoCompleteItems(List<string> autoCompleteItems)
        {
            this.AutoCompleteItems = autoCompleteItems;
            RaiseAutoCompleteItemsChangedEvent();
        }

        /// <summary>
        /// Called when a new user message needs to be sent
        /// </summary>
        public event CRFooter_Messaging_Send_Event onSend;
        private void RaiseSendEvent()
        {
            onSend?.Invoke();
        }

        /// <summary>
        /// Send newly entered message to followers
        /// </summary>
        public void Send()
        {
            RaiseSendEvent();
        }


        /// <summary>
        /// Notify cell text has changed
        /// </summary>
        public event CRFooter_Messaging_TextChanged_ClickedEvent onTextChanged;
        /// <summary>
        /// Passes only Text; the footer carries no Tag.
        /// </summary>
        private void RaiseTextChangedEvent()
        {
            if (onTextChanged != null)
            {
                onTextChanged(Text);
            }
        }

        /// <summary>
        /// Notify cell text has changed
        /// </summary>
        public void TextChanged()
        {
            RaiseTextChangedEvent();
        }

        /// <summary>
        /// No-op if no implementation was registered or it has been garbage-collected.
        /// </summary>
        public void Refresh()
        {
            CRFooter_Messaging_Implementation implemenation;
            if (FooterImplementation != null && FooterImplementation.TryGetTarget(out implemenation))
            {
                implemenation.Refresh();
            }
        }

        /// <summary>
        /// A later call replaces the earlier registration. Only the latest implementation is
        /// refreshed.
        /// </summary>
        public void RegisterImplementation(CRFooter_Messaging_Implementation implementation)
        {
            FooterImplementation = new WeakReference<CRFooter_Messaging_Implementation>(implementation);
        }

    }
}
