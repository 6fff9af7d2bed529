/*
 * Shows the farms handed in through SetArgs as a toggle list, enables Submit while at least one is
 * selected, and on Submit builds one map entry per field of each selected farm, coloured by its
 * sampling-job status for the current season. It then opens the map field-picker screen. SetArgs
 * must run before Submit, since the preview pane and the navigation coordinator come from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using BelroVan;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace CyvaVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XF_FarmSelector : ContentPage
    {
        XamarinForms_FarmSelector_Args args;
        public ICommand TestValuesCommand { private set; get; }

        /// <summary>
        /// Bound from XAML through BindingContext = this; it stays empty until SetArgs fills it.
        /// </summary>
        public ObservableCollection<XamarinForms_FarmSelector_Farm> farmSelectList { set; get; } 
        XamarinForms_GoogleMaps_FieldPicker_Preview previewPane;

        NavigationState navigationState;

        public XF_FarmSelector()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            farmSelectList = new ObservableCollection<XamarinForms_FarmSelector_Farm>();
            BindingContext = this;
        }

        public void SetArgs(XamarinForms_FarmSelector_Args args , NavigationState _navigationState )
        {
            this.args = args;
            this.navigationState = _navigationState;

            // With no preview pane in args, a default one built on the coordinator is used.
            previewPane = args.PreviewPane != null ? args.PreviewPane : new XamarinForms_GoogleMaps_FieldPicker_Preview_Default( this.navigationState.navigationCoordinator );


            foreach (var farm in args.Farms)
            {
                farmSelectList.Add(farm);
            }
        }

        void OnToggled( object sender , EventArgs a )
        {
            // Recomputed on every toggle, so Submit is disabled once the last farm is deselected.
            SubmitBtn.IsEnabled =  farmSelectList.Where(f => f.Selected).Any();
        }
        void OnSubmit( object sender , EventArgs a )
        {


            var selectedFarms = farmSelectList.Where(f => f.Selected).Select(f => f.FarmDB).ToList();

    

            DateTime today = DateTime.Now;
            // Months 7–12 give "Fall" and 1–6 give "Spring" of the current year, so a June date
            // yields "Spring".
            var season = (today.Month > 6) ? $"Fall {today.Year}" : $"Spring {today.Year}";
            // cREATE .list XamarinForms_GoogleMaps_FieldPicker_FarmAndField

            List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField> farmAndFields = new List<XamarinForms_GoogleMaps_FieldPicker_FarmAndField>();
            foreach (FarmDB farm in selectedFarms)
            {
                List<FieldDB> fields = FarmDB_Manager.Fields(farm, Global.navigationState.userDatabase, true);
                // The database comes from Global.navigationState, not from the state passed to
                // SetArgs.
                Dictionary<FieldDB, SamplingJobStatus> fieldStatusMap = SamplingJobs_Manager.GetSamplingJobsStatusForFields(Global.navigationState.userDatabase, season, fields);
                foreach (FieldDB field in fields)
                {
                    // The indexer throws KeyNotFoundException if the status map lacks a field.
                    var status = fieldStatusMap[field];
                    farmAndFields.Add(new XamarinForms_GoogleMaps_FieldPicker_FarmAndField() { FarmDB = farm, FieldDB = field, FillColor = SamplingJobs_Manager.ToColor(status), StrokeColor = Color.Black });
                }
            }


            // The reloader gets the same season string used for the colours.
            var fieldPickerReloader = new XamarinForms_GoogleMaps_FieldPicker_Reloader_SoilSampling();
            fieldPickerReloader.Season = season;
            navigationState.navigationCoordinator.DisplayXamarinFormsGoogleMapsFieldPickerScreen(farmAndFields, previewPane, "Select Field", fieldPickerReloader);
        }
    }
}
