/*
 * Gives a screen a fixed title and the privacy text read from "PrivacyPolicy.txt" through
 * ResourceFileReader. The constructor loads the text once through RefreshData, and setting
 * PrivacyText raises a change notification so a bound view picks up the new value.
 */
namespace BelroVan
{
    public class PrivacyPolicy_ViewModel : ViewModel_Base
    {
        public string ScreenTitle
        {
            get
            {
                return "Privacy Policy";
            }
        }
                
        string privacyText;
        public string PrivacyText
        {
            get { return privacyText; }
            set { privacyText = value; OnPropertyChanged("PrivacyText"); }
        }

        public PrivacyPolicy_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            RefreshData();
        }
        
        public override void RefreshData()
        {
            PrivacyText = ResourceFileReader.ReadAllText("PrivacyPolicy.txt");
        }
    }

    
}
