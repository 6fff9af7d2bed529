/*
 * Sets up the weed observation page: loads its XAML, hides the loading popup, and styles two
 * controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using BelroVan.Services;
using NLog;
using BelroVan.ResX;
using System.Resources;
using Microsoft.Extensions.Logging;
using BelroVan.Models;
using SQLite;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeedObservation : ContentPage
    {
        public WeedObservation()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates these named elements.
            PopupLoadingView.IsVisible = false;
            // A dynamic resource follows later replacements of the BlueTextButton entry.
            AddPhotoButton.SetDynamicResource(StyleProperty, "BlueTextButton");
            checkBoxCutRows.SetDynamicResource(StyleProperty, "BlueTextButton");
        }
    }
}
