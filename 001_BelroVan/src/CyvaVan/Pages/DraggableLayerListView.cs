using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace CyvaVan.Pages
{
    /// <summary>
    /// A layer list the user can drag about: the platform calls DragStarted when a drag begins and
    /// sets RestorePositionCommand, which moves the list back where it was.
    /// </summary>
    public class DraggableLayerListView : ListView
    {
        public ICommand RestorePositionCommand { get; set; }

        public event EventHandler DragStart;

        public void DragStarted()
        {
            DragStart?.Invoke(this, EventArgs.Empty);
        }
    }
}
