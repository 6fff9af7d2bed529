/*
 * Builds the list of one farm's fertility plans and handles a tap on a plan. The constructor sets
 * the title from the farm name and fills FertilityPlans once, newest first. CellPressed then
 * either opens the plan page, when the screen was reached from farm management, or renders the
 * plan as an A4 PDF report and shows that file. A busy flag from the base class stops overlapping
 * taps.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using BelroVan.ViewModels;
using Xamarin.Essentials;

namespace BelroVan.ViewModels
{
    public class FertilityPlanListPage_ViewModel : ViewModel_Base
    {
        private FarmDB _farmDB = null;
        private bool _fromFarmManagement = false;

        public string ScreenTitle { get { return _screenTitle; } set { _screenTitle = value; OnPropertyChanged("ScreenTitle"); } }
        string _screenTitle = "";
        public ObservableCollection<FertilityPlanListElement> FertilityPlans { get; set; } = new ObservableCollection<FertilityPlanListElement>();

        public FertilityPlanListPage_ViewModel(NavigationState navigationState, FarmDB farm, bool fromFarmManagement) : base(navigationState)
        {
            _farmDB = farm;
            _fromFarmManagement = fromFarmManagement;
            ScreenTitle = String.Format(ResX.AppResources.Format_FertilityPlan, _farmDB.farmName);

            LoadData();
        }

        void LoadData()
        {
            // Plans are sorted by dateCreated, newest first. LoadData only appends, so calling it
            // twice would list every plan twice.
            foreach (FertilityPlanDB plan in FertilityPlanDB_Manager.FertilityPlans(_farmDB.farmID).OrderByDescending(x => x.dateCreated).ToList())
            {
                // The crop year is shown as a season span, e.g. cropYear 2024 becomes "2023-2024".
                FertilityPlans.Add(new FertilityPlanListElement
                {
                    FertilityReportTitle = plan.fertilityPlanTitle,
                    ReportDate = (plan.cropYear - 1).ToString() + "-" + plan.cropYear.ToString(),
                    fertilityPlanDB = plan
                });
            }
        }

        public ICommand CellPressed
        {
            get
            {
                return new Command<Object>(
                   async (object tag) =>
                   {
                       // Later taps are ignored while an earlier handler is still awaiting
                       // navigation or PDF creation.
                       if (CommandHandlerIsRunning)
                           return;

                       CommandHandlerIsRunning = true;

                       // Only a FertilityPlanDB tag acts; any other tag just resets the busy flag.
                       FertilityPlanDB fertilityPlanDB = tag as FertilityPlanDB;
                       if (fertilityPlanDB != null)
                       {
                           if (_fromFarmManagement == true)
                               await navigationState.navigationCoordinator.DisplayFertilityPlanPage(fertilityPlanDB);
                           else
                           {
                               var report = new global::RenraTec.Models.CropFertilityPlanReportXML();

                               // The report must be loaded, then laid out as XSL at A4, before
                               // PrintPDF can write the file whose path is shown.
                               report.LoadCropFertilityPlanReport(navigationState.DataContext, new BelroVan.CoreModels.FertilityPlan(navigationState.DataContext, fertilityPlanDB), new Contact(navigationState.DataContext), Guid.Empty);
                               report.GenerateXSL(global::RenraTec.Reports.XSLFO_PageSize.A4);

                               var pdfPath = global::RenraTec.Reports.GenericReport_Manager.PrintPDF(report);
                               await navigationState.navigationCoordinator.DisplayPDFScreen(pdfPath);
                           }

                       }
                       CommandHandlerIsRunning = false;
                   });
            }
        }
    }

    /// <summary>
    /// One row of the list: two display strings plus the source plan record.
    /// </summary>
    public class FertilityPlanListElement
    {
        public string ReportDate { get; set; }
        public string FertilityReportTitle { get; set; }
        public FertilityPlanDB fertilityPlanDB { get; set; }
    }
}
