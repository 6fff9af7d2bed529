/*
 * Xamarin.Forms page with no logic of its own; its content comes from paired XAML.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.ReleaseNotes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReleaseNotes : ContentPage
    {
        public ReleaseNotes()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
