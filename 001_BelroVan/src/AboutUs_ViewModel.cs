/*
 * Backs the about-us screen. RefreshData runs once from the constructor and reads the bundled
 * AboutUs.txt resource into AboutUsText, whose setter notifies the bound view.
 */
using Xamarin.Forms;

namespace BelroVan
{
    public class AboutUs_ViewModel : ViewModel_Base
    {
        private string aboutUsText;

        public string AboutUsText
        {
            get { return aboutUsText; }
            set
            {
                aboutUsText = value;
                OnPropertyChanged("AboutUsText");
            }
        }

        public AboutUs_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            RefreshData();
        }

        // we need to add a ScreenTitle here - so that GlobalFarmViewer can display the Title
        public string ScreenTitle
        {
            get
            {
                string title = "About Us";
                return title;
            }
        }

        public override void RefreshData()
        {
            // Exceptions from the read are swallowed, so AboutUsText keeps its earlier value,
            // which is null before any successful load.
            try
            {
                string _Filepath = "AboutUs.txt";
                AboutUsText = ResourceFileReader.ReadAllText(_Filepath);
            }
            catch { }
        }
    }


}
