/*
 * Xamarin.Forms content page whose layout comes from its XAML, compiled ahead of time.
 */
using BelroVan.Controls;
using BelroVan.ResX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldOperation : ContentPage
    {
        public FieldOperation()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
