/*
 * Header component that picks one of two banner image files in its constructor, based on the app
 * theme reported at that moment, and exposes the choice through a property that raises change
 * notifications.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderView : ContentView
    {
        private ImageSource _bottomBannerImage;
        public ImageSource BottomBannerImage
        {
            get
            {
                return _bottomBannerImage;
            }
            set
            {
                _bottomBannerImage = value;
                // The image is assigned after InitializeComponent, so this notification is what
                // lets any binding to this property pick up the new value.
                OnPropertyChanged(nameof(BottomBannerImage));
            }
        }
        public HeaderView()
        {
            InitializeComponent();
            // The theme is read only here, so a theme switch while the view exists keeps the
            // earlier image.
            if (AppInfo.RequestedTheme == AppTheme.Dark)
            {
                BottomBannerImage = ImageSource.FromFile("JALMEDORBottomBannerwithwhite72ppi.png");
            }
            else
            {
                BottomBannerImage = ImageSource.FromFile("JALMEDORBottomBanner72ppi.png");
            }
        }
    }
}
