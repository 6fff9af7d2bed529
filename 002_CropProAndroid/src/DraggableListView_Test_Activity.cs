/*
 * Test screen that fills a DraggableListView with eight hard-coded strings, four names listed
 * twice, through a DraggableListAdapter. The back button only closes the activity, and nothing is
 * saved.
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
    public class DraggableListView_Test_Activity : Activity
    {
        List<string> items;
        TextView headerTextview;
        ImageButton backButton;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Android requires window features to be requested before content is set, so this call
            // comes before SetContentView.
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DraggableListView_Test);

            headerTextview = this.FindViewById<TextView>(Resource.Id.headerTextview);
            headerTextview.Text = "Drag Test";

            backButton = this.FindViewById<ImageButton>(Resource.Id.backButton);
            backButton.Click += backButton_Click;

            var draggableListView = FindViewById<DraggableListView>(Resource.Id.my_list);
            items = new List<string>();
            items.Add("Vegetables");
            items.Add("Fruits");
            items.Add("Flower Buds");
            items.Add("Legumes");
            // Duplicate names are allowed because the adapter tracks rows by index, not by text.
            items.Add("Vegetables");
            items.Add("Fruits");
            items.Add("Flower Buds");
            items.Add("Legumes");

            // The adapter holds this same list, so its swaps change items directly.
            draggableListView.Adapter = new DraggableListAdapter(this, items);
        }

        void backButton_Click(object sender, System.EventArgs e)
        {
            Finish();
        }

    }
}
