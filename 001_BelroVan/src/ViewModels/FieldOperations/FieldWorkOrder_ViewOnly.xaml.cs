/*
 * Holds three data templates for this page, each building a two-label StackLayout bound to
 * properties of the displayed item. The templates differ only in layout direction and in the
 * property names they bind.
 */
namespace BelroVan.ViewModels.FieldOperations
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using System.Timers;
	using Xamarin.Forms.PlatformConfiguration;
	using System.Runtime.CompilerServices;
	using MiveNex.Models;
	using CyvaVan;
	using Newtonsoft.Json;
	using BelroVan.ResX;
	using Xamarin.Essentials;
	

	public partial class FieldWorkOrder_ViewOnly : ContentPage
	{
		/// <summary>
		/// Stacks the name above the value. Its binding paths are lowercase "label" and "value",
		/// unlike the other templates, and bindings are case-sensitive.
		/// </summary>
		private readonly DataTemplate LabelTemplate = new DataTemplate(() =>
		{
			var stackLayout = new StackLayout();
			// The style is looked up each time the template creates a view, so a missing
			// GeneralLabelStyle resource throws then, not when the page is built.
			var label = new Label(); { label.SetBinding(Label.TextProperty, "label"); label.Style = (Style)Application.Current.Resources["GeneralLabelStyle"]; };
			stackLayout.Children.Add(label);
			var labelExtended = new Label(); { labelExtended.SetBinding(Label.TextProperty, "value"); };
			stackLayout.Children.Add(labelExtended);
			return stackLayout;
		});

		private readonly DataTemplate GridDataTemplate = new DataTemplate(() =>
		{
			var stackLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
			var label = new Label(); { label.SetBinding(Label.TextProperty, "Label"); };
			stackLayout.Children.Add(label);

			// EndAndExpand lets this label take the row's spare width and sit at its right edge,
			// opposite its label.
			var value = new Label(); { value.SetBinding(Label.TextProperty, "Value"); value.HorizontalOptions = LayoutOptions.EndAndExpand; };
			stackLayout.Children.Add(value);
			return stackLayout;
		});

		/// <summary>
		/// Builds the same view as GridDataTemplate, binding the same capitalized Label and Value
		/// paths.
		/// </summary>
		private readonly DataTemplate GridDataTemplateTwo = new DataTemplate(() =>
		{
			var stackLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
			var label = new Label(); { label.SetBinding(Label.TextProperty, "Label"); };
			stackLayout.Children.Add(label);

			var value = new Label(); { value.SetBinding(Label.TextProperty, "Value"); value.HorizontalOptions = LayoutOptions.EndAndExpand; };
			stackLayout.Children.Add(value);
			return stackLayout;
		});
	}

}
