/*
 * Shows a page that waits for a "Sync" message from Sync2_ViewModel, then on the main thread
 * alerts that sync is complete and pops itself off the navigation stack. The back button is
 * blocked, and the subscription ends when the page disappears.
 */
using System;
using BelroVan.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncPage : ContentPage
    {
        public SyncPage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<Sync2_ViewModel>(this, "Sync", async (sender) =>
            {
                try
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Awaiting the alert makes the pop wait until the user dismisses it.
                        await DisplayAlert("Sync", "Sync complete.", "OK");
                        await Navigation.PopAsync();
                    });
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            });

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the user cannot leave until the message
            // arrives.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops later "Sync" messages from reaching this page once it is off screen.
            MessagingCenter.Unsubscribe<Sync2_ViewModel>(this, "Sync");
        }
    }
}
