using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace CropPro_Android
{
    /// <summary>
    /// An adapter whose rows can be reordered by dragging: the row being moved is hidden while it
    /// moves, and each step swaps it with the row it is dragged over.
    /// </summary>
    public interface IDraggableListAdapter
    {
        int PositionOfCellBeingMoved { get; set; }
        void SwapItems(int indexOne, int indexTwo);
    }

    /// <summary>
    /// A list whose rows are dragged by their handle. The cells pass their handle's touches here
    /// through TouchEventExternal, in list coordinates.
    /// </summary>
    public class DraggableListView : ListView
    {
        int positionBeingMoved = InvalidPosition;

        public DraggableListView(Context context) : base(context)
        {
        }

        public DraggableListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>When false, a long press on a row does not start a drag; only the handle does.</summary>
        public bool EnableLongPress { get; set; } = true;

        public void TouchEventExternal(float x, float y, MotionEvent e)
        {
            var adapter = Adapter as IDraggableListAdapter;
            if (adapter == null)
            {
                return;
            }
            int position = PointToPosition((int)x, (int)y);
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    positionBeingMoved = position;
                    adapter.PositionOfCellBeingMoved = position;
                    break;
                case MotionEventActions.Move:
                    if (positionBeingMoved != InvalidPosition && position != InvalidPosition && position != positionBeingMoved)
                    {
                        adapter.SwapItems(positionBeingMoved, position);
                        positionBeingMoved = position;
                    }
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    positionBeingMoved = InvalidPosition;
                    adapter.PositionOfCellBeingMoved = int.MinValue;
                    (Adapter as BaseAdapter)?.NotifyDataSetChanged();
                    break;
            }
        }
    }
}
