/*
 * Sits between an Android ListView and the adapter it already had, passing counts, items and views
 * through unchanged. A long press records the row, starts a platform drag and redraws so that row
 * is hidden. The drop point picks the target row, and Move reorders the Forms ItemsSource. The end
 * of the drag clears the record and redraws again.
 */
using System.Collections;
using Android.Content;
using Android.Views;
using Android.Widget;
using BelroVan;

namespace CropPro_Android.Effects
{
    /// <summary>
    /// Wraps a list's adapter so its rows can be dragged into a new order: a long press lifts the
    /// row (hidden while it moves), and dropping it over another row moves the item there in the
    /// Xamarin.Forms list's items, through IOrderable when the items keep their own order.
    /// </summary>
    public class DragListAdapter : BaseAdapter, View.IOnDragListener, AdapterView.IOnItemLongClickListener
    {
        readonly ListView listView;
        readonly Xamarin.Forms.ListView element;
        int positionBeingDragged = AdapterView.InvalidPosition;

        public DragListAdapter(ListView listView, Xamarin.Forms.ListView element)
        {
            this.listView = listView;
            this.element = element;
            // The adapter set on the list at construction time is the one wrapped.
            WrappedAdapter = listView.Adapter;
        }

        public IListAdapter WrappedAdapter { get; }

        public bool DragDropEnabled { get; set; } = true;

        public override int Count
        {
            get { return WrappedAdapter.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return WrappedAdapter.GetItem(position);
        }

        public override long GetItemId(int position)
        {
            return WrappedAdapter.GetItemId(position);
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = WrappedAdapter.GetView(position, convertView, parent);
            // Views are recycled, so visibility is set both ways on every call; otherwise a
            // recycled hidden view would stay hidden at another row.
            view.Visibility = position == positionBeingDragged ? ViewStates.Invisible : ViewStates.Visible;
            return view;
        }

        public bool OnItemLongClick(AdapterView parent, View view, int position, long id)
        {
            if (!DragDropEnabled)
            {
                // Returning false leaves the long press unconsumed, for other handling.
                return false;
            }
            positionBeingDragged = position;
            view.StartDrag(ClipData.NewPlainText("List", position.ToString()), new LayerListDragShadowBuilder(view), null, 0);
            NotifyDataSetChanged();
            return true;
        }

        public bool OnDrag(View v, DragEvent e)
        {
            switch (e.Action)
            {
                case DragAction.Drop:
                    int target = listView.PointToPosition((int)e.GetX(), (int)e.GetY());
                    if (positionBeingDragged != AdapterView.InvalidPosition && target != AdapterView.InvalidPosition && target != positionBeingDragged)
                    {
                        Move(positionBeingDragged, target);
                    }
                    break;
                case DragAction.Ended:
                    positionBeingDragged = AdapterView.InvalidPosition;
                    NotifyDataSetChanged();
                    break;
            }
            // Returning true for every action, including the drag start, keeps this listener
            // receiving the later drop and end events.
            return true;
        }

        void Move(int from, int to)
        {
            if (element.ItemsSource is IOrderable orderable)
            {
                orderable.ChangeOrdinal(from, to);
            }
            else if (element.ItemsSource is IList items)
            {
                object item = items[from];
                // Removes, then inserts: moving from 1 to 3 in a,b,c,d,e gives a,c,d,b,e. An
                // ItemsSource that is neither type is left as it is.
                items.RemoveAt(from);
                items.Insert(to, item);
            }
        }
    }
}
