/*
 * A Xamarin.Forms page and its view model for a list of station name strings. When the page
 * appears, it asks a bound view model of this type to refresh, which empties the list. Tapping a
 * cell passes that cell's string to DisplayQualeVexDravinixPage. The right header button passes
 * null instead. Both commands share the inherited CommandHandlerIsRunning flag, so taps made while
 * a navigation is awaited are dropped.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeatherStationsListPage : ContentPage
    {
        public WeatherStationsListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Any other BindingContext, including null, skips the refresh.
            if (BindingContext is WeatherStationsListPage_ViewModel vm)
            {
                vm.RefreshData();
            }
        }
    }

    public class WeatherStationsListPage_ViewModel : ViewModel_Base
    {
        private ObservableCollection<string> weatherStations;
        public ObservableCollection<string> WeatherStations
        {
            get { return weatherStations; }
            set
            {
                weatherStations = value;
                // Bindings learn here about a replaced collection; item changes notify through the
                // collection itself.
                OnPropertyChanged(nameof(WeatherStations));
            }
        }

        public WeatherStationsListPage_ViewModel(NavigationState _navigationState)
            : base(_navigationState)
        {
            WeatherStations = new ObservableCollection<string>();
            RightButtonVisible = true;
            RightButtonText = "Add Station";
        }

        public ICommand CellPressed
        {
            get
            {
                // Each read builds a new Command, so the re-entry guard depends on the shared
                // flag, not on the instance.
                return new Command<object>(async (tag) =>
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }
                    CommandHandlerIsRunning = true;

                    // A tag that is not a string, or is null, skips navigation but still clears
                    // the flag.
                    if (tag is string selectedStation)
                    {
                        await navigationState.navigationCoordinator.DisplayQualeVexDravinixPage(selectedStation);
                        CommandHandlerIsRunning = false;
                    }
                    else
                    {
                        CommandHandlerIsRunning = false;
                    }
                });
            }
        }

        public ICommand RightButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }
                    CommandHandlerIsRunning = true;

                    await navigationState.navigationCoordinator.DisplayQualeVexDravinixPage(null);

                    // The flag clears only after the awaited call returns normally.
                    CommandHandlerIsRunning = false;
                });
            }
        }

        public override void RefreshData()
        {
            WeatherStations.Clear();
        }
    }
}
