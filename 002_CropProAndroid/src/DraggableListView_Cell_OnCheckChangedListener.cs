/*
 * Writes a row's check box state into its GenericMap_File's Visible flag. Only when that flag
 * actually changes does it raise the adapter's changed event, so listeners learn of the change.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using RenraTec;
using BelroVan;

namespace CropPro_Android
{
    class DraggableListView_Cell_OnCheckChangedListener : Java.Lang.Object, Android.Widget.CompoundButton.IOnCheckedChangeListener
    {
        GenericMap_File genericMapFile;
        GenericMap_Layers_DraggableListAdapter adapter;

        public DraggableListView_Cell_OnCheckChangedListener(GenericMap_Layers_DraggableListAdapter adapter, GenericMap_File genericMapFile)
        {
            this.adapter = adapter;
            this.genericMapFile = genericMapFile;
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            // When the values are equal the method does nothing, so setting Checked to the value
            // already stored raises no event.
            if(genericMapFile.Visible != isChecked)
            {
                genericMapFile.Visible = isChecked;
                adapter.RaiseChangedEvent();
            }
        }
    }
}
