// Compiled out until Interfaces.cs (IOrderable) and the rest of the data layer are in the build
// (they wait for NavigationCoordinator); remove the #if then.
using System;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.ObjectModel;

namespace BelroVan
{
    /// <summary>
    /// A range collection whose order the user can change; OrderChanged tells the screen to redraw
    /// in the new order.
    /// </summary>
    public class ObservableListCollection<T> : ObservableRangeCollection<T>, IOrderable
    {
        public event EventHandler OrderChanged;

        public void ChangeOrdinal(int oldIndex, int newIndex)
        {
            Move(oldIndex, newIndex);
            OrderChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Replaces the items with the given ones, in their order.
        /// </summary>
        public void UpdateRange(IEnumerable<T> items)
        {
            ReplaceRange(items);
            OrderChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
