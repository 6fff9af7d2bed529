using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelroVan.State;
using System.Timers;
using BelroVan.Models.LocalModels;
using BelroVan.Services;
using BelroVan.Constants;
using BelroVan.Models.Singleton;
using BelroVan.Util;
using NLog;
using BelroVan.ViewModels.Locations.LocationPickers;
using Xamarin.CommunityToolkit.Helpers;
using BelroVan.ResX;
using System.Resources;
using Microsoft.Extensions.Logging;
using BelroVan.ViewModels.AppSettings;
using BelroVan.Service;
using BelroVan.Util.Messaging;
using BelroVan.ViewModels.Solution;
using BelroVan.Models;
using SQLite;
using BelroVan.Models.Api.Setup;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeedObservation : ContentPage
    {
        public WeedObservation()
        {
            // InitializeComponent must run first, since the named elements below are null until
            // the XAML is loaded.
            InitializeComponent();
            // The page opens with the loading overlay hidden.
            PopupLoadingView.IsVisible = false;
            // A dynamic resource rather than a static one, so the style follows any runtime
            // replacement of the resource.
            AddPhotoButton.SetDynamicResource(StyleProperty, "BlueTextButton");
            checkBoxCutRows.SetDynamicResource(StyleProperty, "BlueTextButton");
        }
    }
}
