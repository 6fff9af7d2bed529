/*
 * Group-header view that exposes a LabelText bindable property and mirrors it into its inner label
 * through a binding set up in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListGroupHeader : ContentView
    {
        /// <summary>
        /// Registered with no default value or callbacks, so LabelText stays null until set.
        /// </summary>
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create
            (nameof(LabelText), typeof(string), typeof(ListGroupHeader));
        public string LabelText
        {
            get
            {
                return (string)GetValue(LabelTextProperty);
            }
            set
            {
                SetValue(LabelTextProperty, value);
                
            }
        }
        public ListGroupHeader()
        {
            InitializeComponent();
            // Using this view as the source keeps the label independent of BindingContext;
            // innerLabel exists only after InitializeComponent.
            innerLabel.SetBinding(Label.TextProperty, new Binding(nameof(LabelText), source: this));
        }
    }
}
