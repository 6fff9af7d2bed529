/*
 * Shows crop acreage for one year as a section header with the year, then one row per crop with
 * its acres, and adds each crop's acres into TotalAcres. The year comes from CropSummary_Args, or
 * is the current UTC year when no args are given. RefreshData runs from the constructor and
 * fetches the per-crop totals through CropSummaryLogic. Pressing a row passes that row's
 * CropSummaryObject, stored as the cell tag, to the navigation coordinator to open the variety
 * summary for that crop.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using Xamarin.Forms.PlatformConfiguration;
using BelroVan;

namespace BelroVan
{
    public class CropSummary_ViewModel: ViewModel_Base
    {
        private string _cropYearString;
        public string cropYearString {
            get {
                return _cropYearString;
            }
            set{
                _cropYearString = value;
                OnPropertyChanged("_cropYearString");
            }
        }
        public List<CropSummaryObject> cropSummaryList = new List<CropSummaryObject>();
        private FarmDB _FarmDB;
        private double totalacres;
        public double TotalAcres
        {
            get
            {
                return this.totalacres;
            }

            set
            {
                this.totalacres = value;
                this.OnPropertyChanged("TotalAcres");
            }
        }
        /// <summary>
        /// Starts as the current UTC year, and RefreshData sets it again on every run from the args
        /// or the clock.
        /// </summary>
        private int _CropYear = DateTime.UtcNow.Year;
        
        private CropSummary_Args args;
        public string ScreenTitle
        {
            get
            {
                return "Crop Acreage";
            }
        }
        public CropSummary_ViewModel( NavigationState navigationState, CropSummary_Args _args) : base(navigationState)
        {
                args = _args;
                _FarmDB = navigationState.theFarm;
                this.RefreshData();
        }

        public override void RefreshData()
        {
            // Any exception while building rows is logged under ERR6849 and swallowed, so the
            // cells added before the failure stay in place.
            try
            {
                bool lineShaded = false;

                if (args != null)
                {
                    _CropYear = args.cropYear;
                }
                else
                {
                    _CropYear = DateTime.UtcNow.Year;
                }
                cropYearString = _CropYear.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // fetch from database
                cropSummaryList = CropSummaryLogic.fetchData(_FarmDB, "Crop", _CropYear);
                
                CRCell_SectionHeader AcreageHeader = new CRCell_SectionHeader();
                // The year string from above doubles as the header title, e.g. "2023".
                AcreageHeader.title = "" + cropYearString;
                _cells.Add(AcreageHeader);

                if (cropSummaryList != null)
                {
                    CRCell_SingleLabelAndValueButton AcreageCell = null;
                    foreach (CropSummaryObject cso in cropSummaryList)
                    {
                        AcreageCell = new CRCell_SingleLabelAndValueButton();
                        // A crop with an empty name is listed as "Other".
                        AcreageCell.label = (cso.cropName != "" ? cso.cropName : "Other");
                        // Invariant formatting makes 12.5 acres always appear as "12.5", with a
                        // period, whatever the device culture.
                        AcreageCell.value = cso.acres.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        AcreageCell.ShowAccessory = true;
                        AcreageCell.WrapLabel = true;

                        // Each addition goes through the setter and raises a TotalAcres change
                        // notice; for example, rows of 120.5 and 80 acres add 200.5.
                        TotalAcres += cso.acres;

                        AcreageCell.BGColor = ((lineShaded == true) ? CRCell_Color.Parent : CRCell_Color.Default);
                        // The whole summary object is the tag, so CellPressed can hand it straight
                        // to the variety screen without another lookup.
                        AcreageCell.Tag = cso;
                        AcreageCell.ShowSeparator = false;
                        _cells.Add(AcreageCell);
                        lineShaded = !lineShaded;
                    }
                }
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(string.Format("ERR6849 CropSummary_ViewModel RefreshData failed with exception = {0}", ex.ToString()));
            }

        }

        // on table cell pressed
        public ICommand CellPressed
        {
            get
            {
                // A new Command is built each time CellPressed is read; any tag that is not a
                // CropSummaryObject is ignored.
                return new Command<object>(delegate (object tag)
                {
                    CropSummaryObject cso = tag as CropSummaryObject;
                    if (cso != null)
                    {
                        navigationState.navigationCoordinator.DisplayVarietySummaryScreen(cso);
                    }

                });
            }
        }

    }
}
