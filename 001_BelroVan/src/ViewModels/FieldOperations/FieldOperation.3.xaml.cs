using System.CodeDom.Compiler;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    public partial class FieldOperation : ContentPage
    {
        private DataTemplate CreateSeedRateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.EditFieldOperationSeedRateButtonPressed", source: _fieldOperation));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Tag"));
                layout.GestureRecognizers.Add(tap);

                var caption = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start
                };
                caption.SetBinding(Label.TextProperty, new Binding("label"));
                layout.Children.Add(caption);

                var arrow = new Label();
                arrow.SetDynamicResource(VisualElement.StyleProperty, "RightArrowStyle");
                layout.Children.Add(arrow);

                return layout;
            });
        }
    }
}
