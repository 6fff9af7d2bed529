/*
 * Forwards touches on a row's drag handle to the enclosing DraggableListView. The position it
 * passes is the cell's offset within the list plus the handle's offset within the cell.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using RenraTec;

namespace CropPro_Android
{
    class DraggableListView_Cell_OnTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        ViewGroup parent;
        View cell;

        public DraggableListView_Cell_OnTouchListener(ViewGroup parent, View cell)
        {
            this.parent = parent;
            this.cell = cell;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            float x = cell.GetX() + v.GetX();
            float y = cell.GetY() + v.GetY();

            if (parent is DraggableListView)
            {
                (parent as DraggableListView).TouchEventExternal(x, y, e);
            }

            // Returning true consumes the touch, even when the parent is not a DraggableListView.
            return true;
        }
    }
}
