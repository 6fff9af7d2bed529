/*
 * Builds a Xamarin.Forms page whose constructors load the XAML layout and then create an item
 * template for observation rows. Each row shows text bound to the item's "label" property, with
 * Edit and Delete links on the right. Tapping a link runs a command taken from the BindingContext
 * of _weedObservation and passes the item's Tag as the command parameter.
 */
using BelroVan.ResX;
using BelroVan.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeedObservation : ContentPage
    {
        public WeedObservation()
        {
            InitializeComponent();
            AddButtons();
        }

        public WeedObservation(Models.WeedObservation weedObservation)
        {
            InitializeComponent();
            AddButtons();
        }

        public void AddButtons()
        {
            // The lambda runs each time the template is instantiated, so every row gets its own
            // labels and tap recognizers.
            var bindedbutton = new DataTemplate(() =>
            {
                var button = new StackLayout();
                button.Orientation = StackOrientation.Horizontal;
                var buttonlabel = new Label();
                buttonlabel.SetBinding(Label.TextProperty, new Binding("label"));
                buttonlabel.HorizontalOptions = LayoutOptions.Start;
                buttonlabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                button.Children.Add(buttonlabel);
                // EndAndExpand pushes this column to the right of the row, and the default
                // vertical orientation stacks Edit above Delete.
                var line2 = new StackLayout() { HorizontalOptions = LayoutOptions.EndAndExpand, WidthRequest = 50 };
                var editLabel = new Label();
                editLabel.Text = AppResources.ButtonText_Edit;
                // The "LinkTextColor" resource must exist and hold a Color, or creating a row
                // throws.
                editLabel.TextColor = (Color)Application.Current.Resources["LinkTextColor"];
                editLabel.GestureRecognizers.Add(
                    new TapGestureRecognizer()
                    {
                        Command = new Binding("BindingContext.EditCropHealthObservationDetailPressed", source: _weedObservation),
                        CommandParameter = new Binding("Tag")
                    });

                line2.Children.Add(editLabel);
                var deleteLabel = new Label();
                deleteLabel.Text = AppResources.ButtonText_Delete;
                deleteLabel.TextColor = (Color)Application.Current.Resources["LinkTextColor"];
                deleteLabel.GestureRecognizers.Add(
                    new TapGestureRecognizer()
                    {
                        Command = new Binding("BindingContext.DeleteCropHealthObservationDetailPressed", source: _weedObservation),
                        CommandParameter = new Binding("Tag")
                    });
                line2.Children.Add(deleteLabel);
                button.Children.Add(line2);
                return button;
            });
        }
    }
}
