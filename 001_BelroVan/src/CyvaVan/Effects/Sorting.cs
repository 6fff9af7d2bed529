using Xamarin.Forms;

namespace CyvaVan.Effects
{
    /// <summary>
    /// IsSortable, set on a list view, says whether its rows may be dragged into a new order;
    /// the platform's sortable-list effect reads it.
    /// </summary>
    public static class Sorting
    {
        public static readonly BindableProperty IsSortableProperty =
            BindableProperty.CreateAttached("IsSortable", typeof(bool), typeof(Sorting), false);

        public static bool GetIsSortable(BindableObject view) => (bool)view.GetValue(IsSortableProperty);

        public static void SetIsSortable(BindableObject view, bool value) => view.SetValue(IsSortableProperty, value);
    }
}
