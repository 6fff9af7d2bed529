/*
 * Code-behind for a Xamarin.Forms page whose content is declared entirely in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.UserSettings
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class UserSettingsFieldOperationOptions : ContentPage
  {
    public UserSettingsFieldOperationOptions()
    {
      // Builds the XAML-declared controls and bindings for this page.
      InitializeComponent();
    }
  }
}
