/*
 * Handles the field operation page's cancel button by clearing the page's binding context and then
 * removing the page from the navigation stack.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations;

public partial class FieldOperation : ContentPage
{
    /// <summary>
    /// Cancel button.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Parameters.</param>
    async void FieldServicesButtonCancel_OnClicked(object sender, EventArgs e)
    {
        // Cleared before popping, so the page's bindings detach from their data before the page
        // leaves the stack.
        BindingContext = null;
        await Navigation.PopAsync();
    }

}
