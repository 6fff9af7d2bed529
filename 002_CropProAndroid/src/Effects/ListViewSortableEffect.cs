/*
 * Makes a Forms ListView sortable on Android by putting a DragListAdapter in front of the native
 * list. In OnAttached the adapter becomes the list's adapter, drag listener and item long-click
 * listener. OnDetached puts back the adapter exposed as WrappedAdapter. Changes to the
 * Sorting.IsSortable attached property turn drag and drop on or off at run time.
 */
using CyvaVan.Effects;
using System.ComponentModel;
using Android.Widget;
using Android.Graphics;

using Android.Views;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;

[assembly: ResolutionGroupName("CyvaVan")]
[assembly: ExportEffect(typeof(CropPro_Android.Effects.ListViewSortableEffect), nameof(CropPro_Android.Effects.ListViewSortableEffect))]

namespace CropPro_Android.Effects
{
    public class ListViewSortableEffect : PlatformEffect
    {
        DragListAdapter _dragListAdapter;

        protected override void OnAttached()
        {
            var listView = Element as Xamarin.Forms.ListView;
            var listViewAndroid = Control as Android.Widget.ListView;

            if (listViewAndroid != null)
            {
                _dragListAdapter = new DragListAdapter(listViewAndroid, listView);

                listViewAndroid.Adapter = _dragListAdapter;

                listViewAndroid.SetOnDragListener(_dragListAdapter);

                listViewAndroid.OnItemLongClickListener = _dragListAdapter;
            }
        }

        protected override void OnDetached()
        {
            var listView = Control as Android.Widget.ListView;

            if (listView != null)
            {
                listView.Adapter = _dragListAdapter.WrappedAdapter;
            }
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            if (args.PropertyName == Sorting.IsSortableProperty.PropertyName)
            {
                // Reads the attached value from the element rather than from args, so the adapter
                // always matches the element's current setting.
                _dragListAdapter.DragDropEnabled = Sorting.GetIsSortable(Element as Xamarin.Forms.ListView);
            }
        }
    }
}
