/*
 * Code-behind for a XAML-compiled Xamarin.Forms page that only loads its declared content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.UserSettings
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class UserSettingsFileStorage : ContentPage
  {
    public UserSettingsFileStorage()
    {
      InitializeComponent();
    }
  }
}
