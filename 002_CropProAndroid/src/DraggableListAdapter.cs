/*
 * Feeds a list of strings to a drag-sortable list view, one plain text row per item. SwapItems is
 * the reordering step: it swaps two entries, records the destination index as the cell being
 * moved, and triggers a redraw in which GetView hides that row.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using System.Collections.Generic;
using BelroVan;
using Android.Gms.Maps.Model;
using RenraTec.GIS;

namespace CropPro_Android
{
    public class DraggableListAdapter : BaseAdapter, IDraggableListAdapter
    {
        Activity context;
        public List<string> Items {get;set;}
        public int PositionOfCellBeingMoved {get;set;}


        public DraggableListAdapter(Activity context, List<string> items)
        {
            Items = items;
            this.context = context;
            // int.MinValue matches no row index, so no cell starts hidden.
            PositionOfCellBeingMoved = int.MinValue;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return Items[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(
            int position, View convertView, ViewGroup parent)
        {
            var view = convertView; // re-use an existing view, if one is available
            if (view == null)
            { // otherwise create a new one
                // Views are inflated only here, and recycled views keep the 150 minimum height and
                // white background set below.
                view = context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItem1, parent, false);
                view.SetMinimumHeight(150);
                view.SetBackgroundColor(Android.Graphics.Color.White);
            }

            var textView = view.FindViewById<TextView>(Android.Resource.Id.Text1);
            if (textView != null)
            {
                textView.Text = Items[position].ToString();
            }
            view.Visibility = PositionOfCellBeingMoved == position ? ViewStates.Invisible : ViewStates.Visible;
            view.TranslationY = 0; // We need to reset the translation because of how Android reuses views
            return view;
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// Example: with items [A, B, C, D], SwapItems(2, 3) gives [A, B, D, C] and hides row 3 on
        /// the next redraw. An index outside the list makes the List indexer throw.
        /// </summary>
        public void SwapItems(int indexOne, int indexTwo)
        {
            var temp = Items[indexOne];
            Items[indexOne] = Items[indexTwo];
            Items[indexTwo] = temp;
            PositionOfCellBeingMoved = indexTwo;
            NotifyDataSetChanged();
        }
    }
}
