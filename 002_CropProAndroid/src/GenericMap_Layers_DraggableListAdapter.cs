/*
 * Adapter that shows each GenericMap_File as a row with a drag handle, its file name and a
 * visibility check box. Touches on the handle go to DraggableListView_Cell_OnTouchListener. Check
 * box changes go to DraggableListView_Cell_OnCheckChangedListener, which updates the file and
 * calls RaiseChangedEvent. SwapItems reorders rows like DraggableListAdapter but also raises
 * DraggableListAdapterChanged, so subscribers hear of both reorders and visibility changes.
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
    public class GenericMap_Layers_DraggableListAdapter : BaseAdapter, IDraggableListAdapter
    {
        Activity context;
        public event DraggableListAdapterEvent DraggableListAdapterChanged;
        public List<GenericMap_File> Items {get;set;}
        public int PositionOfCellBeingMoved {get;set;}


        public delegate void DraggableListAdapterEvent(Object sender, DraggableListAdapterChangedEventArgs args);


        public GenericMap_Layers_DraggableListAdapter(Activity context, List<GenericMap_File> items)
        {
            Items = items;
            this.context = context;
            PositionOfCellBeingMoved = int.MinValue;
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the file name rather than the file object.
            return Items[position].FileName;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(
            int position, View convertView, ViewGroup parent)
        {
            View view = convertView; // re-use an existing view, if one is available
            if (view == null)
            { // otherwise create a new one
                view = context.LayoutInflater.Inflate(Resource.Layout.DraggableListView_Cell, parent, false);
                view.SetMinimumHeight(50);
                view.SetBackgroundColor(Android.Graphics.Color.White);

                var movableHandle = view.FindViewById(Resource.Id.image);
                // Attached once per inflated view. It stays correct when the view is recycled
                // because it reads the cell's current position, not a row index.
                movableHandle.SetOnTouchListener(new DraggableListView_Cell_OnTouchListener(parent, view));
            }


            var textView = view.FindViewById<TextView>(Resource.Id.tvName);
            if (textView != null)
            {
                textView.Text = Items[position].FileName;
            }


            var checkBox = view.FindViewById<CheckBox>(Resource.Id.chBox);
            if (checkBox != null)
            {
                // The old listener is removed first so that setting Checked on a recycled view
                // does not fire the previous row's listener and write this state into another
                // file.
                checkBox.SetOnCheckedChangeListener(null);
                checkBox.Checked = Items[position].Visible;
                // A fresh listener on each bind ties the check box to the file now shown at this
                // position.
                checkBox.SetOnCheckedChangeListener(new DraggableListView_Cell_OnCheckChangedListener(this, Items[position]));
            }


            view.Visibility = PositionOfCellBeingMoved == position ? ViewStates.Invisible : ViewStates.Visible;
            view.TranslationY = 0; // We need to reset the translation because of how Android reuses views
            return view;
        }

        public override int Count
        {
            get { return Items.Count; }
        }

        public void SwapItems(int indexOne, int indexTwo)
        {
            var temp = Items[indexOne];
            Items[indexOne] = Items[indexTwo];
            Items[indexTwo] = temp;
            PositionOfCellBeingMoved = indexTwo;
            NotifyDataSetChanged();
            RaiseChangedEvent();
        }


        public void RaiseChangedEvent()
        {
            // With no subscribers the event is null and nothing is raised.
            if (DraggableListAdapterChanged != null)
            {
                DraggableListAdapterChanged(this, new DraggableListAdapterChangedEventArgs());
            }
        }

    }
}
