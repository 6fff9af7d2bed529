/*
 * Code-behind for a XAML page compiled at build time; it only loads the markup layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations.BatchHarvest {
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class BatchHarvest : ContentPage {
      public BatchHarvest() {
         // Builds the controls declared in the XAML; without this call the page shows nothing.
         InitializeComponent();
      }
   }
}
