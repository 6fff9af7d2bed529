/*
 * Backs a read-only about screen. The constructor calls RefreshData, which loads the bundled text
 * named by _FilePath through ResourceFileReader into AboutText, and that setter raises a property
 * change for the bound view.
 */
using Xamarin.Forms;

namespace BelroVan
{
    public class AboutCropRecordsSystem_ViewModel : ViewModel_Base
    {
        public string _FilePath = "AboutCropRecords.txt";

        private string aboutText;
        public AboutCropRecordsSystem_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            RefreshData();
        }

        // we need to add a ScreenTitle here - so that GlobalFarmViewer can display the Title
        public string ScreenTitle
        {
            get
            {
                string title = "About SYBEBEX Records";
                return title;
            }
        }

        public string AboutText
        {
            get { return aboutText; }
            set
            {
                aboutText = value;
                OnPropertyChanged("AboutText");
            }
        }

        public override void RefreshData()
        {
            // Any read failure is discarded, so AboutText keeps its earlier value (null on first
            // load) and the constructor does not throw.
            try
            {
                AboutText = ResourceFileReader.ReadAllText(_FilePath);
            }
            catch { }
        }

    }
}
