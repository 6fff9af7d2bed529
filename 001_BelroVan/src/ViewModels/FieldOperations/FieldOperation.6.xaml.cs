/*
 * Builds a list item template where each item shows its "label" text and, when tapped, runs an
 * edit command with the item's Tag.
 */
using Xamarin.Forms;

namespace BelroVan.ViewModels.FieldOperations
{
	public partial class FieldOperation : ContentPage
	{
		private DataTemplate CreateYieldItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var label = new Label();
				label.SetBinding(Label.TextProperty, "label");

				var tap = new TapGestureRecognizer();
				// The command is looked up on _fieldOperation's BindingContext, because the
				// label's own context is the yield item.
				tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditYieldButtonPressed", source: _fieldOperation));
				// This path is relative to the item, so the tapped item's Tag is passed.
				tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Tag");
				label.GestureRecognizers.Add(tap);

				var layout = new StackLayout();
				layout.Children.Add(label);
				return layout;
			});
		}
	}
}
