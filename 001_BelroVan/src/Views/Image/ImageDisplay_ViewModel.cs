/*
 * Supplies the image screen's bindable title and picture, and each setter raises a change
 * notification so bound controls refresh.
 */
using Xamarin.Forms.Xaml;


namespace BelroVan.Views.Image {
    public class ImageDisplay_ViewModel : ViewModel_Base {
        private string screenTitle;
        public string ScreenTitle {
            get { return screenTitle; }
            set {
                screenTitle = value;
                OnPropertyChanged("ScreenTitle");
            }
        }

        private Xamarin.Forms.ImageSource pictureSource;
        public Xamarin.Forms.ImageSource PictureSource {
            get { return pictureSource; }
            set {
                pictureSource = value;
                OnPropertyChanged("PictureSource");
            }
        }

        public ImageDisplay_ViewModel(NavigationState navigationState, string fileName, string screenTitle) : base(navigationState) {

            ScreenTitle = screenTitle;
            // Both values are set once from the constructor arguments, and the picture is loaded
            // from a local file path through ImageSource.FromFile.
            PictureSource = Xamarin.Forms.ImageSource.FromFile(fileName);
        }

    }
}
