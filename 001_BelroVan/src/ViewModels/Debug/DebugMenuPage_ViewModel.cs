/*
 * Builds the developer menu. The constructor sets the title and adds four entries, each pairing a
 * label with a command. Three commands only ask the navigation coordinator to show the debug,
 * debug-file or unit-test page. The color picker command instead pushes a modal page itself, waits
 * for its view model to finish, then pops the modal. It uses the inherited CommandHandlerIsRunning
 * flag to ignore repeat taps while a picker is open, and IsLoadingData to show the busy state.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using BelroVan.Views;
using BelroVan.Views.Menu;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Newtonsoft.Json;
using SlideOverKit;

namespace BelroVan.ViewModels.Debug
{
    public class DebugMenuPage_ViewModel : GenericMenu_ViewModel
    {

        public DebugMenuPage_ViewModel(NavigationState _navigationState) : base(_navigationState)
        {
            MenuTitle = "Developer";
            // Each command property getter creates a new Command, so every menu item keeps the
            // instance read here.
            MenuItems.Add(new MenuItemObject() { item = "Debug", command = ShowDebugPage });
            MenuItems.Add(new MenuItemObject() { item = "View Debug File", command = ViewDebugFilePage });
            MenuItems.Add(new MenuItemObject() { item = "Unit Testing", command = ViewUnitTestPage });
            MenuItems.Add(new MenuItemObject() { item = "Color Picker Test", command = ViewColorPickerTestPage });

        }

        public ICommand ShowDebugPage
        {
            get => new Command(async () =>
            {
                await this.NavigationState.navigationCoordinator.DisplayDebugPage();
            });
        }

        public ICommand ViewDebugFilePage
        {
            get => new Command(async () =>
            {
                await this.NavigationState.navigationCoordinator.ViewDebugFilePage();
            });
        }

        public ICommand ViewUnitTestPage
        {
            get => new Command(async () =>
            {
                await this.NavigationState.navigationCoordinator.DisplayUnitTestPage();
            });
        }


        public ICommand ViewColorPickerTestPage
        {
            get => new Command(async () =>
            {
                // A second tap while the picker is open returns at once, because the flag is
                // cleared only after the modal has been popped.
                if (CommandHandlerIsRunning)
                    return;
                CommandHandlerIsRunning = true;

                IsLoadingData = true;

                await Task.Delay(50);  // Give a chance to populate

                var vm = new JalmeDorColorPicker_ViewModel(this.NavigationState);
                var p = new JalmeDorColorPicker();
                p.BindingContext = vm;
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(p);

                // Waits here until the picker view model completes its result, so the modal is
                // popped only after the user has finished choosing.
                await vm.ColorSelectionCompletionResult;

                // Close modal
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();

                IsLoadingData = false;
                CommandHandlerIsRunning = false;
            });
        }

    }
}
