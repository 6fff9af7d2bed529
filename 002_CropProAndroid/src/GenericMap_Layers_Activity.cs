/*
 * Lets the user toggle and reorder the layers of a generic map. The view model arrives through the
 * static AndroidGlobal.ActivityArg, and its files are copied into a separate items list that the
 * draggable adapter reorders. Visibility toggles, by contrast, change the shared GenericMap_File
 * objects at once. The new order is copied back into the view model only when the back button runs
 * CheckForChanges.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BelroVan;
using System.Collections.Generic;
using System;
using RenraTec;
using RenraTec.GIS;


namespace CropPro_Android
{
    [Activity(Label = "Loading...", WindowSoftInputMode = Android.Views.SoftInput.StateHidden | Android.Views.SoftInput.AdjustResize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class GenericMap_Layers_Activity : Activity
    {
        TextView headerTextview;
        ImageButton backButton;
        ImageButton homeButton;
        List<GenericMap_File> items = new List<GenericMap_File>();
        BelroVan.GenericMap_Layers_ViewModel_Args _args;
        BelroVan.GenericMap_ViewModel genericMapViewModel;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.GenericMap_Layers);

            headerTextview = this.FindViewById<TextView>(Resource.Id.headerTextview);
            headerTextview.Text = "Layers";

            backButton = this.FindViewById<ImageButton>(Resource.Id.backButton);
            backButton.Click += backButton_Click;
            homeButton = this.FindViewById<ImageButton>(Resource.Id.homeButton);
            homeButton.Visibility = Android.Views.ViewStates.Invisible;

            var draggableListView = FindViewById<DraggableListView>(Resource.Id.my_list);
            // EnableLongPress is turned off; dragging here goes through the handle touch listener
            // that the adapter sets up.
            draggableListView.EnableLongPress = false;
            if(AndroidGlobal.ActivityArg != null && AndroidGlobal.ActivityArg is BelroVan.GenericMap_Layers_ViewModel_Args){
                _args = AndroidGlobal.ActivityArg as BelroVan.GenericMap_Layers_ViewModel_Args;
            }
            if(_args != null){
                genericMapViewModel = _args.GenericMapViewModel;
                if(genericMapViewModel != null){
                    // Because the files are copied into a new list, the view model's order stays
                    // untouched until CheckForChanges runs.
                    foreach(GenericMap_File genMapFile in genericMapViewModel.files){
                        items.Add(genMapFile);
                    }
                }
            }

            draggableListView.Adapter = new GenericMap_Layers_DraggableListAdapter(this, items);
        }

        void backButton_Click(object sender, System.EventArgs e)
        {
            CheckForChanges();
            Finish();
        }

        /// <summary>
        /// Walks items in display order and moves each file to the same index in the view model's
        /// list. Example: files [A, B, C] and items [C, A, B]. C sits at 2, not 0, so it is removed
        /// and reinserted at 0, giving [C, A, B], and A and B then already match. Items are added
        /// only when genericMapViewModel is set, so with no view model the loop never runs.
        /// </summary>
        private void CheckForChanges(){
            int priority = 0;
            foreach (GenericMap_File genMapFile in items)
            {
                if(genericMapViewModel.files.Contains(genMapFile) && genericMapViewModel.files.IndexOf(genMapFile) != priority){
                    genericMapViewModel.files.Remove(genMapFile);
                    genericMapViewModel.files.Insert(priority, genMapFile);
                }
                priority++;
            }
        }
    }
}
