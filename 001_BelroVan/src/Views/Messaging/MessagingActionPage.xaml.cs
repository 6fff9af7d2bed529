/*
 * Callback signature carrying a list of selected users, a description string and a privacy flag.
 */
using System.Collections.Generic;
using MiveNex.Models;

namespace BelroVan.Views.Messaging
{
    public delegate void SelectedRecipientsChangedEvent(List<OtherUser> selectedIds, string description, bool isPrivate);
}
