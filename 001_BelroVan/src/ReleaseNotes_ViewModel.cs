/*
 * Gives a screen a fixed title and the release notes read from "ReleaseNotes.txt" through
 * ResourceFileReader. The text is loaded in the constructor through RefreshData, and the
 * ReleaseNotes setter raises a change notification so a bound view refreshes.
 */
using Xamarin.Forms;

namespace BelroVan
{
    public class ReleaseNotes_ViewModel : ViewModel_Base
    {
        string _releaseNotes;
        public string ReleaseNotes
        {
            get { return _releaseNotes; }
            set { _releaseNotes = value; OnPropertyChanged("ReleaseNotes"); }
        }

        public string ScreenTitle
        {
            get
            {
                return "Release Notes";
            }
        }

        public ReleaseNotes_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            RefreshData();
        }

        public override void RefreshData()
        {
            ReleaseNotes = ResourceFileReader.ReadAllText("ReleaseNotes.txt");
        }
    }
}
