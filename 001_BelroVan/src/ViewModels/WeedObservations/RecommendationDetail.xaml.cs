/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using BelroVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelroVan.Services;
using Microsoft.Extensions.Logging;
using System.Resources;
using BelroVan.Views;
using BelroVan.Helper;
using BelroVan.ResX;
using SkiaSharp;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeedObservationComments : ContentPage
    {
        public WeedObservationComments()
        {
            // Builds the XAML-declared controls; without this call the page renders empty.
            InitializeComponent();
        }
    }
}
